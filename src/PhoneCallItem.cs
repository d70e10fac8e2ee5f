using TMPro;
using UnityEngine;

public class PhoneCallItem: MonoBehaviour
{
    private PhoneManager _phoneManager;
    private PhoneCall _call;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    [SerializeField] private TMP_Text _text;
    /// <summary>
    /// The call must be non-null; its description is read at once.
    /// </summary>
    public void SetPhoneCall(PhoneCall call)
    {
        _call = call;
        _text.text = call.GetDescription();
    }

    public void SetPhoneManager(PhoneManager manager)
    {
        _phoneManager = manager;
    }

    /// <summary>
    /// SetPhoneManager must have been called before the item can be clicked.
    /// </summary>
    public void OnPhoneCallItemClicked()
    {
        _phoneManager.RequestCall(_call);
    }
}
