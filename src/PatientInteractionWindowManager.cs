/*
 * Drives a patient interaction canvas made of a start panel, bed rest panels and five body-part
 * panels, of which at most one shows after a category click. UI buttons pass strings that are
 * parsed into enums. Each chosen action goes to the EventManager singleton as a start at once
 * followed by an end of the matching GameEvent, and then the canvas hides. As an observer it also
 * reacts to one event, which switches off the first bed rest option panel.
 */
using System;
using UnityEngine;

public class PatientInteractionWindowManager : MonoBehaviour,IEventObserver
{
    public GameObject _canvasObject;
    public GameObject _startPanel;
    public GameObject _bedRestPanel;
    public GameObject _bedRestPanel_a;

    public ScenarioManager _scenarioManager;

    public GameObject _panelHand;
    public GameObject _panelMouth;
    public GameObject _panelLegs;
    public GameObject _panelArm;
    public GameObject _panelChest;

    public void Awake()
    {
        // Registering in Awake, before any Start runs, lets events started from other objects'
        // Start methods reach this observer.
        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Body-part panels begin hidden whatever their state in the scene; the start panel and
        // canvas keep theirs.
        HideAllSegments();
    }

    public void Hide()
    {
        _canvasObject.SetActive(false);
    }

    /// <summary>
    /// Touches only the five body-part panels; the start and bed rest panels keep their state.
    /// </summary>
    public void HideAllSegments()
    {
        _panelHand.SetActive(false);
        _panelArm.SetActive(false);
        _panelChest.SetActive(false);
        _panelLegs.SetActive(false);
        _panelMouth.SetActive(false);
    }

    public void Show()
    {
        // Clears any body-part panel left open from an earlier visit before the canvas turns on.
        HideAllSegments();
        _startPanel.SetActive(true);
        _canvasObject.SetActive(true);
    }

    public void ShowSubmenuChangeBedRest()
    {
        // The start panel is not hidden here, so it and the bed rest panel can show together.
        HideAllSegments();
        _bedRestPanel.SetActive(true);
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Matching is case-sensitive; "head" opens the mouth panel, and an unknown string leaves every
    /// body-part panel hidden.
    /// </summary>
    public void OnCategoryClick(string type)
    {
        HideAllSegments();
        if (type == "hand")
        {
           _panelHand.SetActive(true);
        } else if (type == "head")
        {
            _panelMouth.SetActive(true);
        } else if (type == "legs")
        {
            _panelLegs.SetActive(true);
        } else if (type == "chest")
        {
            _panelChest.SetActive(true);
        } else if (type == "arm")
        {
            _panelArm.SetActive(true);
        }
    }

    public void CallEvent(string evStr)
    {
        // Parsing ignores case but throws on a name that is no GameEvent, so "WashHands" gives
        // GameEvent.washHands.
        var ev = (GameEvent)Enum.Parse(typeof(GameEvent), evStr, true);
        // Start and end come in the same call, so observers see the event begin and finish at
        // once.
        Singleton<EventManager>.Instance.StartEvent(ev);
        Singleton<EventManager>.Instance.EndEvent(ev);
    }

    public void OnButtonClick(string type)
    {
        // This parse also ignores case, and it throws on an unknown name before any panel changes.
        var actionType = (PatientInteractionButtonType)Enum.Parse(typeof(PatientInteractionButtonType), type, true);
        
        // CLOSE BUTTON
        if (actionType == PatientInteractionButtonType.close)
        {
            // Returning early means close raises no event.
            Hide();
            return;
        }
        
        if (actionType == PatientInteractionButtonType.holdHands)
        {
            Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_holdHands);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_holdHands);
        }
        else if (actionType == PatientInteractionButtonType.bedRestA)
        {
            Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_changeBedRestA);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_changeBedRestA);
        } 
        else if (actionType == PatientInteractionButtonType.bedRestB)
        {
            Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_changeBedRestB);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_changeBedRestB);
        } 
        else if (actionType == PatientInteractionButtonType.bedRestC)
        {
            Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_changeBedRestC);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_changeBedRestC);
        }
        else if (actionType == PatientInteractionButtonType.checkPulse)
        {
            Debug.Log("Check Pulse Button clicked");
            Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_checkPulse);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_checkPulse);
        }
        else if(actionType == PatientInteractionButtonType.checkRespirationRate)
        {
            Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_checkRespirationRate);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_checkRespirationRate);
        }
        else if (actionType == PatientInteractionButtonType.feelHands) 
        {
            Debug.Log("Feel Hands Button clicked");
            Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_feelHands);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_feelHands);
        }
        else if (actionType == PatientInteractionButtonType.talk)
        {
            Debug.Log("Talk Button clicked");
             Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInterface_talk);
             Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInterface_talk);
        }
        else if (actionType == PatientInteractionButtonType.washHands) {
            Debug.Log("Wash Hands Button clicked");
            // Unlike the other buttons, this one raises the general washHands event rather than a
            // patientInterface one.
            Singleton<EventManager>.Instance.StartEvent(GameEvent.washHands);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.washHands);
        }
        
        
        // Every type other than close reaches this line, including any that no branch handles, so
        // the canvas closes after each such click.
        Hide();
    }

    public void EventStarted(GameEvent startedEvent)
    {
        // Only this event is acted on, and EventEnded ignores every event.
        if (startedEvent == GameEvent.disable_patientInterface_changeBedRestA)
        {
            _bedRestPanel_a.SetActive(false);
        }
    }

    public void EventEnded(GameEvent endedEvent)
    {
        
    }
}
