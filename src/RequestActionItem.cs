using UnityEngine;
using UnityEngine.UI;

public class RequestActionItem : MonoBehaviour
{
    public bool _done;

    public Button _button;
    public GameObject _doneObject;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// _done, button interactability and the done marker are always set together.
    /// </summary>
    public void SetIsDone(bool done)
    {
        _done = done;
        if (_done){
            _button.interactable = true;
            _doneObject.SetActive(true);
        }
        else
        {
            _button.interactable = false;
            _doneObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
