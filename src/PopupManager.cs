using UnityEngine;

public class PopupManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowSimplePopup(string text)
    {

    }
}
