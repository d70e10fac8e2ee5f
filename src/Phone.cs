/*
 * Puts one phone in front of a shared PhoneManager. Each physics step it mirrors whether the
 * manager has incoming calls: it swaps the accept-call button for the use-phone button and keeps
 * the ring playing while calls wait. Opening a phone or accepting a call makes this phone the
 * manager's current one, and closing it clears that. The getters hand out this phone's audio
 * sources and anchors.
 */
using UnityEngine;

public class Phone : MonoBehaviour
{
    public GameObject _anchor;
    public GameObject _anchorDialogue;
    public PhoneManager _phoneManager;
    public GameObject _actionCanvas;
    public GameObject _objectButtonAcceptCall;
    public GameObject _objectButtonUsePhone;
    
    public AudioSource _audioCall;
    public AudioSource _audioBusy;
    public AudioSource _audioIncomingCall;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    public void FixedUpdate()
    {
        // With no accept button assigned, the whole check is skipped, so the incoming-call sound
        // never starts here either.
        if (_objectButtonAcceptCall != null)
        {
            if (_phoneManager.HasIncomingCalls())
            {
                // Buttons are toggled only when the state changes, not on every step.
                if (!_objectButtonAcceptCall.activeSelf)
                {
                    _objectButtonAcceptCall.SetActive(true);
                    if (_objectButtonUsePhone != null)
                    {
                        _objectButtonUsePhone.SetActive(false);
                    }
                }

                // Calling Play again only after the clip stops makes the ring repeat while calls
                // are pending.
                if (_audioIncomingCall != null && !_audioIncomingCall.isPlaying)
                {
                    _audioIncomingCall.Play();
                }

                    
            }
            else
            {
                if (_objectButtonAcceptCall.activeSelf)
                {
                    _objectButtonAcceptCall.SetActive(false);
                    if (_objectButtonUsePhone != null)
                    {
                        _objectButtonUsePhone.SetActive(true);
                    }
                }
        
                // Once no calls remain, a ring that is still playing is cut off.
                if (_audioIncomingCall != null && _audioIncomingCall.isPlaying)
                {
                    _audioIncomingCall.Stop(); 
                }
            }
        }
    }

    public void AcceptIncomingCall()
    {
        // This phone is set as current first, so the manager's accept step has it to work with.
        _phoneManager.SetCurrentPhone(this);
        _phoneManager.AcceptIncomingCall();
    }

    public AudioSource GetAudioCall()
    {
        return _audioCall;
    }

    public AudioSource GetAudioBusy()
    {
        return _audioBusy;
    }

    public AudioSource GetAudioIncomingCall()
    {
        return _audioIncomingCall;
    }

    public GameObject GetAnchor()
    {
        return _anchor;
    }

    public GameObject GetDialogueAnchor()
    {
        return _anchorDialogue;
    }

    public void EnableActionCanvas()
    {
        _actionCanvas.SetActive(true);
    }

    public void DisableActionCanvas()
    {
        _actionCanvas.SetActive(false);
    }

    public void ClosePhone()
    {
        _phoneManager.ResetCurrentPhone();
    }

    public void OpenPhone()
    {
        _phoneManager.SetCurrentPhone(this);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
