/*
 * Runs the phone interface: it keeps a list of outgoing calls the player can choose from and a
 * queue of incoming calls. SetCurrentPhone ties the interface to one Phone, moves the interface to
 * that phone's anchor and hides the phone's own action canvas, and ResetCurrentPhone undoes this.
 * RequestCall and AcceptIncomingCall place sounds and dialogue at the current phone's anchors, so
 * a phone must be set before either is called. Each accepted AddPhoneCall rebuilds the whole
 * button list from _availablePhoneCalls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhoneManager : MonoBehaviour
{
    public GameObject _phoneInterface;

    /// <summary>
    /// Outgoing calls on offer; RefreshItems creates one PhoneCallItem per entry, in list order.
    /// </summary>
    private List<PhoneCall> _availablePhoneCalls = new List<PhoneCall>();
    /// <summary>
    /// Used as a first-in first-out queue: AcceptIncomingCall always takes the entry at index 0.
    /// </summary>
    private List<PhoneCall> _incomingCalls = new List<PhoneCall>();

    [SerializeField]
    private RectTransform _phoneCallItemsParentTransform;    

    /// <summary>
    /// Button objects built by RefreshItems; they are destroyed whenever the list is rebuilt or
    /// cleared.
    /// </summary>
    private List<PhoneCallItem> _generatedItems = new List<PhoneCallItem>();

    private Phone _currentPhone = null;

    public GameObject _soundObjectCall;
    public GameObject _soundObjectBusy;

    [SerializeField]
    private ScenarioManager _scenarioManager;

    public void AddIncomingPhoneCall(PhoneCall call)
    {
        _incomingCalls.Add(call);
    }

    public void ClearAvailableCalls()
    {
        // The item objects are destroyed before the lists are cleared, so no buttons stay in the
        // scene for calls that are no longer held.
        foreach (var item in _generatedItems)
        {
            Destroy(item.gameObject);
        }
        _generatedItems.Clear();
        _availablePhoneCalls.Clear();
        Debug.Log("Clearing Available Calls");
    }

    public void SetCurrentPhone(Phone phone)
    {
        // Switching straight from one phone to another first restores the old phone's action
        // canvas.
        if(_currentPhone != null)
        {
            ResetCurrentPhone();
        }
        _currentPhone = phone;
        _phoneInterface.SetActive(true);
        _currentPhone.DisableActionCanvas();
        _phoneInterface.transform.position = _currentPhone.GetAnchor().transform.position;
    }

    public void ResetCurrentPhone()
    {
        if(_currentPhone != null)
        {
            _currentPhone.EnableActionCanvas();
            _currentPhone = null;            
        }        
        _phoneInterface.SetActive(false);
    }

    /// <summary>
    /// With an empty dialogue, the phone's own busy AudioSource plays if it has one, otherwise a
    /// busy sound prefab is spawned at the anchor, and the interface stays open. Any other dialogue
    /// spawns the call sound, starts the dialogue at the phone's dialogue anchor and then releases
    /// the phone.
    /// </summary>
    public void RequestCall(PhoneCall call)
    {
        if(call.GetDialogue() == "") {
            if(_currentPhone.GetAudioBusy() != null)
            {
                _currentPhone.GetAudioBusy().Play();
            } else
            {
                var sound = Instantiate(_soundObjectBusy);
                sound.transform.position = _currentPhone.GetAnchor().transform.position;
            }
        } else
        {
            var sound = Instantiate(_soundObjectCall);
            sound.transform.position = _currentPhone.GetAnchor().transform.position;
            _currentPhone.EnableActionCanvas();
            _phoneInterface.SetActive(false);
            _scenarioManager.StartDialogue(call.GetDialogue(), _currentPhone.GetDialogueAnchor().transform, 2);
            // Clearing _currentPhone here means the next SetCurrentPhone will not reset this phone
            // a second time.
            ResetCurrentPhone();
        }
    }

    /// <summary>
    /// Rebuilds rather than diffs: all old items are destroyed, then one new item per available
    /// call is made from the "PhoneCallItem" prefab in Resources and given this manager and its
    /// call.
    /// </summary>
    public void RefreshItems()
    {
        foreach (var item in _generatedItems)
        {
            Destroy(item.gameObject);
        }
        _generatedItems.Clear();
        foreach (var call in _availablePhoneCalls)
        {
            var item = Instantiate(Resources.Load<GameObject>("PhoneCallItem"));
            var phoneItem = item.GetComponent<PhoneCallItem>();
            phoneItem.SetPhoneManager(this);
            phoneItem.SetPhoneCall(call);
            // SetParent keeps the world transform by default, so scale and rotation are reset
            // afterwards and local z is set to zero to lay the item flat in the list.
            item.transform.SetParent(_phoneCallItemsParentTransform);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.transform.localEulerAngles = new Vector3(0, 0, 0);
            item.transform.localPosition = new Vector3(item.transform.position.x, item.transform.position.y, 0);
            Debug.Log("Generated Phone Call " + call.GetDialogue());
            _generatedItems.Add(phoneItem);
        }
    }

    /// <summary>
    /// Calls are deduplicated by key; a repeat is ignored and causes no rebuild. Calls with the
    /// empty key (nobody answers) are all kept.
    /// </summary>
    public void AddPhoneCall(PhoneCall call)
    {
        // Linear scan. Each call that is accepted triggers a full RefreshItems, so adding three
        // new calls rebuilds the list three times.
        foreach (var existingCall in _availablePhoneCalls)
        {
            if(call.GetKey() != "" && call.GetKey() == existingCall.GetKey())
            {
                return;
            }
        }
        _availablePhoneCalls.Add(call);
        Debug.Log("Added Phone Call");
        RefreshItems();
    }

    public void RemoveIncomingCall(PhoneCall call)
    {
    }

    public bool HasIncomingCalls()
    {
        return _incomingCalls.Count != 0;
    }

    /// <summary>
    /// Does nothing when the queue is empty. The oldest call's dialogue starts at the phone's main
    /// anchor. Unlike RequestCall, the current phone is not released.
    /// </summary>
    public void AcceptIncomingCall()
    {
        if(_incomingCalls.Count > 0)
        {
            var call = _incomingCalls[0];
            if(call.GetDialogue() == "")
            {
                var sound = Instantiate(_soundObjectBusy);
                sound.transform.position = _currentPhone.GetAnchor().transform.position;
            }
            _currentPhone.EnableActionCanvas();
            _phoneInterface.gameObject.SetActive(false);
            _scenarioManager.StartDialogue(call.GetDialogue(), _currentPhone.GetAnchor().transform, 0);
            // The call is removed only after its dialogue has been started.
            _incomingCalls.Remove(call);
        }
    }

    public void ClearIncomingCalls()
    {
        _incomingCalls.Clear();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
