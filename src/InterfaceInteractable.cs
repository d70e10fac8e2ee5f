using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A world-space interface element the controller's pointer line can select
/// (TestViewController). Clicking it does what a click on the Button of the same object does.
/// </summary>
public class InterfaceInteractable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// A button that is not interactable ignores the click, as with a pointer click in Unity UI.
    /// </summary>
    public void Click()
    {
        Button button = GetComponent<Button>();
        if (button == null)
        {
            Debug.Log("InterfaceInteractable::Click " + gameObject.name + " has no button");
            return;
        }

        Debug.Log("InterfaceInteractable::Click " + gameObject.name);
        if (button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
