/*
 * Drives one run of the training scenario. It keeps an in-game clock that advances with frame time
 * and can be pushed forward by AddMinutes, and it forwards dialogue, teleport, item and
 * information requests to the serialized UI and view components. On Awake it activates the chosen
 * scenario object and registers with the event manager, whose EventStarted callback closes any
 * open dialogue when the player changes rooms. Items given to the patient become paired start and
 * end game events, and CheckState reads the scenario_state counter to show a matching end screen.
 * Update also handles keys for returning to the title scene and switching language.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Valve.VR.InteractionSystem;

public class ScenarioManager : MonoBehaviour, IEventObserver
{
    /// <summary>
    /// Clock hour, kept within 0 to 23 once Update or AddMinutes wraps it; Start sets it to 13
    /// again after reading the scenario's start values.
    /// </summary>
    private int _currentHour = 13;
    
    [SerializeField] private DialogueWindowManager u_dialogueWndwMgr;
    [SerializeField] private PatientInteractionWindowManager _patientInteractionWindowManager;
    [SerializeField] private DialogueViewController _dialogueViewController;
    [SerializeField] private Transform _markerNursingRoom;
    [SerializeField] private Transform _markerMrJonesRoom;
    
    [SerializeField] private AssessmentInterface _assessmentInterface;
    [SerializeField] private GameObject _endObject;
    [SerializeField] private UnityEngine.UI.Text _textEndTitle;
    [SerializeField] private UnityEngine.UI.Text _textEndText;
    
    [SerializeField] private AssessmentInformationOverlay _assessmentInformationOverlay;
    
    public SceneManager _sceneManager;
    public Camera _eventCamera;
    [SerializeField] private MainTabletInterface _tabletInterface;
    [SerializeField] private InformationInterfaceController _informationInterfaceController;
    public GameObject _playerObject; 
    [SerializeField] private PhoneManager _phoneManager;

    public Scenario _scenario1;
    public Scenario _scenario2;
    public Scenario _scenario3;
    public Scenario _scenario4;
    public Scenario _scenario5;
    
    /// <summary>
    /// The scenario actually run: Awake activates its game object and Start reads its start time
    /// from it, so it must be assigned in the inspector. The numbered fields are reached through
    /// the typed getters.
    /// </summary>
    public Scenario _scenario;
    
    private int _currentMinute;
    /// <summary>
    /// Fractional seconds accumulated from Time.deltaTime, kept as a float so that sub-second frame
    /// time is not lost.
    /// </summary>
    private float _currentSecond;
    public bool _debug;
    
    [SerializeField] private DialogueHighlighter _dialogueHighlighter;
    
    public int GetHour()
    {
        return _currentHour;
    }

    /// <summary>
    /// minutes / 60 is integer division, so RoundToInt already receives a whole number. For
    /// example, AddMinutes(135) adds 2 hours and then 15 minutes; if the minute was 50 it becomes
    /// 65, wraps to 5 and adds one more hour, and the hour then wraps modulo 24. Seconds are left
    /// as they are.
    /// </summary>
    public void AddMinutes(int minutes)
    {
        _currentHour += Mathf.RoundToInt(minutes / 60);
        _currentMinute += (minutes % 60);

        if (_currentMinute >= 60)
        {
            _currentMinute -= 60;
            _currentHour++;
        }
        _currentHour %= 24;
    }
    
    public int GetMinute()
    {
        return _currentMinute;
    }

    public int GetSecond()
    {
        // Rounds the float accumulator to the nearest whole second, so 12.6 gives 13.
        return Mathf.RoundToInt(_currentSecond);
    }
    
    public PhoneManager GetPhoneManager()
    {
        return _phoneManager;
    }
    
    /// <summary>
    /// Keys of dialogues already shown. Adding a key again stores a duplicate, and Contains scans
    /// the whole list.
    /// </summary>
    private List<string> _alreadyPlayedDialogues = new List<string>();

    public List<SimulationCondition> _conditions = new List<SimulationCondition>();
    public List<PatientItem> _items = new List<PatientItem>();

    public void AddPlayedDialogue(string key)
    {
        _alreadyPlayedDialogues.Add(key);
    }
    
    public bool ContainsPlayedDialogue(string key)
    {
        return _alreadyPlayedDialogues.Contains(key);
    }
    
    public AssessmentInterface GetAssessmentInterface()
    {
        return _assessmentInterface;
    }
    
    public AssessmentInformationOverlay GetAssessmentInformationOverlay()
    {
        return _assessmentInformationOverlay;
    }

    #region Typed scenario getters

    public Camera GetEventCamera()
    {
        return _eventCamera;
    }
    
    public bool IsDebug()
    {
        return _debug;
    }
    
    /// <summary>
    /// The typed getters cast the matching numbered field directly. A field holding a different
    /// Scenario subtype throws InvalidCastException, and an unset field yields null.
    /// </summary>
    public Scenario2 GetScenario2()
    {
        return (Scenario2)_scenario2;
    }
    
    public Scenario4 GetScenario4()
    {
        return (Scenario4)_scenario4;
    }
    

    #endregion

    public bool IsInDialogue()
    {
        return _dialogueViewController.HasDialogue();
    }

    public string GetFormattedTime()
    {
        // Hour and minute are padded to two digits. The float second is formatted with "00", which
        // rounds it, so 7.6 seconds shows as 08.
        return _currentHour.ToString("00") + ":" + _currentMinute.ToString("00") + ":" + _currentSecond.ToString("00");
    }

    private void Awake()
    {
        // Registering with the EventManager singleton is what routes started and ended game events
        // to EventStarted and EventEnded below.
        _scenario.gameObject.SetActive(true);
        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    public MainTabletInterface GetTabletInterface()
    {
        return _tabletInterface;
    }
    
    public Scenario GetCurrentScenario()
    {
        return _scenario;
    }

    public Scenario3 GetScenario3()
    {
        return (Scenario3) _scenario3;
    }

    // Use this for initialization
    void Start()
    {
        // Second and minute come from the scenario's configured start. The hour read here is then
        // replaced by 13, whatever GetStartHour returned.
        _currentSecond = _scenario.GetStartSecond();
        _currentHour = _scenario.GetStartHour();
        _currentMinute = _scenario.GetStartMinute();
        
        _currentHour = 13;
    }

    public void CheckState()
    {

        // Each scenario_state value from 20 to 28 selects one end screen: 20 to 22 are positive,
        // 23 and 24 neutral, 25 to 28 negative. The first match activates the end object, fills in
        // the title and text, and returns. Any other value leaves the screen unchanged. The
        // counter is read again for each comparison.
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 20)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Positive End";
            _textEndText.text = "Mr. Jones has now normal colored skin, dry skin and normal facial expression. However, he remains restless in the bed";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 21)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Positive End";
            _textEndText.text = "Mr. Jones scores 2 on NRS, He smiles relieved, Normal skin color";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 22)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Positive End";
            _textEndText.text = "Mr. Jones is now lying still in the bed but he is still pale, has clammy skin and wrinkled eyebrows";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 23)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Neutral End";
            _textEndText.text = "Mr. Jones wakes up. He opens his eyes. He looks tired.";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 24)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Neutral End";
            _textEndText.text = "Mr. Jones is in pain: lying restlessly in the bed, lying flat in the bed, pale, clammy skin, wrinkled eyebrows, moans";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 25)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Negative End";
            _textEndText.text = "Mr. Jones is still lying still in the bed and says nothing";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 26)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Negative End";
            _textEndText.text = "Mr. Jones is still in pain but now he moans loudly and he sweats profusely.";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 27)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Negative End";
            _textEndText.text = "Mr. Jones is now twisting in this new position. He tries to remove the pillow between his legs. He is still in pain but now he moans loudly and he sweats profusely";
            return;
        }
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 28)
        {
            _endObject.SetActive(true);
            _textEndTitle.text = "Negative End";
            _textEndText.text = "Untreated morphine poisoning, The patient goes into respiratory arrest.";
        }

    }
    
    public void Exit()
    {
        // Application.Quit has no effect while running inside the Unity editor.
        Application.Quit();
    }
    
    public void TeleportPlayerToNursingRoom()
    {
        // Copies the marker's world position but its local Euler angles. The player's facing
        // matches the marker's world rotation only when the marker's parent is unrotated.
        _playerObject.transform.position = _markerNursingRoom.position;
        _playerObject.transform.localEulerAngles = _markerNursingRoom.localEulerAngles;
    }

    public void TeleportPlayerToMrJonesRoom()
    {
        _playerObject.transform.position = _markerMrJonesRoom.position;
        _playerObject.transform.localEulerAngles = _markerMrJonesRoom.localEulerAngles;
    }
    
    /// <summary>
    /// Works like the room teleports but takes any object as the target, so obj must not be null.
    /// </summary>
    public void TeleportPlayerToGameObject(GameObject obj)
    {
        _playerObject.transform.position = obj.transform.position;
        _playerObject.transform.localEulerAngles = obj.transform.localEulerAngles;
    }

    /// <summary>
    /// The key goes to the view controller first and is then highlighted. delayBeforeShow defaults
    /// to 0 and is passed through unchanged.
    /// </summary>
    public void StartDialogue(string key, Transform anchor, int delayBeforeShow = 0)
    {
        Debug.Log("Start Dialoguee from Scenario Manager");
        _dialogueViewController.StartDialogue(key, anchor, delayBeforeShow);
        _dialogueHighlighter.HighlightForDialogue(key);
    }
    
    /// <summary>
    /// Same highlight step as StartDialogue, but it calls the controller's ForceStartDialogue and
    /// takes no delay argument.
    /// </summary>
    public void ForceStartDialogue(string key, Transform anchor)
    {
        _dialogueViewController.ForceStartDialogue(key, anchor);
        _dialogueHighlighter.HighlightForDialogue(key);
    }

    public void DisplayPatientInterface()
    {
        _patientInteractionWindowManager.Show();
    }
    

    // Update is called once per frame
    void Update()
    {
        // Advances the clock by real frame time, carrying at most one minute per frame. For
        // example, 59.9 plus 0.2 gives 60.1, which wraps to 0.1 and increments the minute. The
        // minute and hour then wrap in turn at 60 and 24.
        _currentSecond += Time.deltaTime;
        
        if (_currentSecond >= 60)
        {
            _currentSecond = _currentSecond - 60;
            _currentMinute++;

            if (_currentMinute >= 60)
            {
                _currentMinute = _currentMinute - 60;
                _currentHour++;

                if (_currentHour >= 24)
                {
                    _currentHour = _currentHour - 24;
                }
            }
        }

        // E leaves the run by loading the scene named title. The language keys form an else-if
        // chain, so if several are pressed in one frame, 1 wins over 2 and 2 over 3, passing the
        // codes en, de or da.
        if (Input.GetKeyDown(KeyCode.E))
        {
            SceneManager.LoadScene("title");
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Singleton<LanguageManager>.Instance.SetLanguage("en", true);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Singleton<LanguageManager>.Instance.SetLanguage("de", true);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Singleton<LanguageManager>.Instance.SetLanguage("da", true);
        }
       
    }

    public void DisplayInformation(string info)
    {
        _informationInterfaceController.ShowInfo(info);
    }
    

    public void GiveItemToPatient(PatientItem item)
    {
        // Each listed item type raises its own game event, started and ended back to back so that
        // observers receive a complete event in one call. The scenario2IllnessBag item raises the
        // scenario3 sickness-bag event, and unlisted types are only logged.
        switch (item.GetPatientItemType()) {
            case PatientItemType.morphine10mg:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInteraction_morphine10mg);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInteraction_morphine10mg);
                break;
            
            case PatientItemType.morphine20mg:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInteraction_morphine20mg);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInteraction_morphine20mg);
                break;
            
            case PatientItemType.bloodMeasurementDevice:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInteraction_bloodMeasurementDevice);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInteraction_bloodMeasurementDevice);
                break;

            case PatientItemType.paracetamol:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInteraction_paracetamol);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInteraction_paracetamol);
                break;

            case PatientItemType.thermometer:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInteraction_thermometer);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInteraction_thermometer);
                break;

            case PatientItemType.naloxon:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInteraction_naloxon);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInteraction_naloxon);
                break;
            
            case PatientItemType.glucometer:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.patientInteraction_glucoseMeter);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.patientInteraction_glucoseMeter);
                break;
            
            case PatientItemType.scenario2IllnessBag:
                Singleton<EventManager>.Instance.StartEvent(GameEvent.scenario3_gavePatientSicknessBag);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.scenario3_gavePatientSicknessBag);
                break;
            
            default:
                Debug.Log("ScenarioManager::GiveItemToPatient called with unknown item type: " + item.GetPatientItemType());
                break;
        }
    }

    #region EventObserver

    public void EventStarted(GameEvent startedEvent)
    {
        // Moving between the nurse room and the patient room, whether by command or by door
        // interaction, ends any open dialogue.
        if (startedEvent == GameEvent.goToNurseRoom ||
            startedEvent == GameEvent.goToPatientRoom ||
            startedEvent == GameEvent.interaction_doorNursingRoom ||
            startedEvent == GameEvent.interaction_doorPatientRoom)
        {
            _dialogueViewController.EndDialogue();
        }
    }

    public void EventEnded(GameEvent endedEvent)
    {
        
    }

    #endregion
}
