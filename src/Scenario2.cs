/*
 * Runs a staged patient-care training scenario in Unity. Start resets the shared counters, fills
 * the phone and tablet, and hides later-stage buttons. EventStarted then reacts to each GameEvent
 * the player raises. Progress is kept in the GameStateVariableManager counter scenario_state: 0
 * until the patient room is first entered, then 1 through 8. Event branches write that counter
 * directly or through ChangeScenarioState and CheckState8Conditions. FixedUpdate notices each
 * change, copies it into _lastScenarioState and calls RefreshScenarioState to reload vitals, phone
 * calls and animations. FixedUpdate also runs seconds-based timers that pause during dialogue, and
 * public methods such as HandleCPAP, HandleNIV, DoctorComes and the After* methods apply the later
 * steps' visible effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start registers this scenario as an EventManager observer, and EventStarted handles the started
/// events by comparing them one by one. The public and SerializeField members are filled in the
/// Unity Inspector. Many of the bool fields are progress flags that the handlers set while the
/// scenario runs, and they can be watched there.
/// </summary>
public class Scenario2 : Scenario
{
    [SerializeField] public GameObject _nursingRoomPhone;
    [SerializeField] public AudioSource _nursingRoomPhoneRingingSource;
    [SerializeField] public GameObject _interactableDoorNursingRoom;
    [SerializeField] public GameObject _objectCharacterPatient;
    [SerializeField] public GameObject _objectCharacterRelative;
    [SerializeField] public GameObject _objectLocationRelativePhone;
    [SerializeField] public RequestActionItem _requestActionEKG, _requestActionBCT, _requestActionABG;
    [SerializeField] public Animator _animatorMargrethe;
    [SerializeField] public Animator _animatorHenrik, _animatorBed;
    /// <summary>
    /// Latch for the relative-call situation. FixedUpdate sets it the first time its conditions
    /// hold and raises scenario2_relativeCallStart at that moment, so the event is raised at most
    /// once per run.
    /// </summary>
    [SerializeField] public bool _hadRelativeCallSituation;
    /// <summary>
    /// HandleNIV and HandleCPAP check this dropzone. If it holds an item, they release and reset
    /// the item and hide the throwable oxyblender, so the equipment swap begins with nothing left
    /// in the dropzone.
    /// </summary>
    [SerializeField] public ThrowableDropzone _dropzoneAirOxyblender;

    [Space()]
    [Header("Henrik States")]
    [SerializeField] public GameObject _objectChairStart;
    [SerializeField] public GameObject _objectChairSitting;
    [SerializeField] public GameObject _objectAnchorHenrikSitting;

    [Header("Henrik Talk Dialogue States")]
    [SerializeField] public GameObject _objectNIVEquipment;
    [SerializeField] public GameObject _objectCPAPEquipment;
    [SerializeField] public GameObject _objectNIVMaskOnPatient;
    [SerializeField] public GameObject _objectCPAPOnPatient;
    [SerializeField] public GameObject _objectCPAPMask;
    [SerializeField] public GameObject _patientRoomPhoneAnchor;

    [Header("Sputum")]
    [SerializeField] public GameObject _objectAluminiumCupContent;
    [SerializeField] public GameObject _objectAluminiumCup;

    [Header("General Action Stuff")]
    [SerializeField] public AssessmentInterface _assessmentInterface;
    /// <summary>
    /// Set to true by the assessment and talk branches of EventStarted and never cleared by this
    /// class.
    /// </summary>
    [SerializeField] public bool _patientHasBeenExamined;
    /// <summary>
    /// Countdown in seconds, and nothing shown here refills it. FixedUpdate subtracts the step time
    /// and fires the relative's opening dialogue once the value reaches zero or below. For example,
    /// at a 0.02 s fixed step, 15 s takes 750 FixedUpdate calls spent outside dialogue.
    /// </summary>
    public float _timerSurprise1 = 15f;
    [SerializeField] public bool _timerSurprise1Enabled;
    [SerializeField] public bool _timerSurpriseBenedikteEnabled;
    [SerializeField] public float _timerSurpriseBenedikte;
    [SerializeField] public GameObject _objectPatientRoomTeleporter;
    [SerializeField] public GameObject _objectThrowableAirOxyblender;
    [SerializeField] public GameObject _objectBedUpCollider;
    /// <summary>
    /// Once true, the inactivity complaint in FixedUpdate never fires again in this run, although
    /// _timerNoAction keeps counting.
    /// </summary>
    [SerializeField] public bool _complained;
    [SerializeField] public MaskManager _maskManager;
    /// <summary>
    /// Seconds of player inactivity, counted only while the complaint setting is on. Most
    /// EventStarted branches zero it, and so does ResetNoActionTimer, so any such action restarts
    /// the 60 s window.
    /// </summary>
    [SerializeField] private bool _timerNoActionEnabled;
    [SerializeField] private float _timerNoAction;
    /// <summary>
    /// Enabled by RefreshScenarioState when state 8 is entered. After 20 s spent outside dialogue,
    /// FixedUpdate clears the flag and queues the doctor-comes fade.
    /// </summary>
    [SerializeField] private bool _timerDoctorComesEnabled;
    [SerializeField] private float _timerDoctorComes;
    [SerializeField] private bool _timerPhysiotherapistComesEnabled;
    [SerializeField] private float _timerPhysiotherapist;

    /// <summary>
    /// Enabled by HandleCPAP. After 15 s spent outside dialogue, FixedUpdate zeroes the count,
    /// clears the flag and queues the CPAP-end fade. FinishCPAP clears only the flag.
    /// </summary>
    [SerializeField] private bool _timerHandleCPAPEnabled;
    [SerializeField] private float _timerHandleCPAP;
    
    /// <summary>
    /// Enabled by HandleNIV. After 10 s spent outside dialogue, FixedUpdate zeroes the count and
    /// queues the second end timelapse with its caption.
    /// </summary>
    [SerializeField] private bool _timerHandleNIVEnabled;
    [SerializeField] private float _timerHandleNIV;
    /// <summary>
    /// Local copy of the shared scenario_state counter, updated only in FixedUpdate. Branches that
    /// read this field instead of the counter see the previous state until the next FixedUpdate has
    /// synced. For example, right after ChangeScenarioState(1) this field still reads 0.
    /// </summary>
    [SerializeField] private int _lastScenarioState;


    [Header("RelativeCall UI Element")]
    [SerializeField] public GameObject _objectRelativeCallCoordinator;
    [SerializeField] public GameObject _objectRelativeCallCoordinatorDialogueAnchor;

    [Header("Endstate Objects")]
    [SerializeField] public GameObject _objectDoctorNursingRoom;
    [SerializeField] public GameObject _doctorNursingRoomAnchor;

    [Header("Mask Managing")]
    [SerializeField] public GameObject _objectMargretheHudsonMask;
    [SerializeField] public GameObject _pillowBedUp;
    [SerializeField] public GameObject _pillowBedDown;
    
    [Header("Characters in Patient Room")]
    [SerializeField] public GameObject _objectDoctor;
    [SerializeField] public GameObject _objectRespiratoryPhysiotherapist;

    [Header("Action Button Items")]
    [SerializeField] public GameObject _objectButtonStartNivCure;
    [SerializeField] public GameObject _objectButtonCalmDown;
    [SerializeField] public GameObject _objectButtonSetProperBedrest;
    [SerializeField] public GameObject _objectButtonUrinaryCatheter;
    [SerializeField] public GameObject _objectButtonMakePatientCough;
    [SerializeField] public GameObject _objectButtonSetUpOxygenHumidifer;
    [SerializeField] public GameObject _objectButtonAirOxyblenderAirflow;
    [SerializeField] public GameObject _objectButtonSetUpAirOxyblender;
    [SerializeField] public GameObject _objectButtonRemoveBlanket;
    [SerializeField] public GameObject _objectButtonPerformActions;
    [SerializeField] public GameObject _objectButtonTeleportToPatientRoom;
    [SerializeField] public Button _buttonTabletShowBloodtestResults;

    [Header("Action Objects")]
    [SerializeField] public GameObject _objectOxygenHumidifer;
    [SerializeField] public GameObject _objectCatheter;
    
    
    [Space()]
    [Header("Temp Debug")]

    [SerializeField] public bool _didProperBedrest;

    [SerializeField] public bool _patientCoughed;
    [SerializeField] public bool _catheterDeployed;

    [SerializeField] public bool _oxygenHumidifierDeployed;
    [SerializeField] public bool _setUpHeatedHumidifier;

    /// <summary>
    /// Swapped by the heated-humidifier event: every object in the "without" list is deactivated
    /// and every object in the "with" list is activated.
    /// </summary>
    [SerializeField] public List<GameObject> _objectsWithHumidifier = new List<GameObject>();
    [SerializeField] public List<GameObject> _objectsWithoutHumidifier = new List<GameObject>();

    /// <summary>
    /// Swapped in the same event: renderers in the "with" list are enabled and renderers in the
    /// "without" list are disabled. The objects stay active; only their drawing changes.
    /// </summary>
    [SerializeField] public List<MeshRenderer> _renderersWithHumidifier = new List<MeshRenderer>();
    [SerializeField] public List<MeshRenderer> _rendererWithoutHumidifier = new List<MeshRenderer>();

    /// <summary>
    /// Set by the three medication branches of EventStarted. All three, plus _patientCoughed and
    /// _setUpHeatedHumidifier, make up the first condition in CheckState8Conditions.
    /// </summary>
    [SerializeField] public bool _gaveMorphine_2_5mg, _gaveParacetamol, _gavePipercillin;
    [SerializeField] public bool _henrikTalkedWithPlayer;
    [SerializeField] public bool _hadState8Dialogue;
    /// <summary>
    /// Not serialized. Set by scenario2_finishedCalmDown, and it lets the oxygen-humidifier event
    /// move state 3 to 5. The calm-down branch checks the humidifier flag the other way round, so
    /// the two steps reach state 5 in either order.
    /// </summary>
    bool _state3CalmedDown;

    [SerializeField] public PhoneManager _phoneManager;
    /// <summary>
    /// Guards UnlockDoctorActions so it runs only once. RefreshScenarioState also reads it to
    /// decide whether states 3 to 5 offer the physiotherapist call.
    /// </summary>
    [SerializeField] public bool _doctorActionsUnlocked;
    [SerializeField] public List<GameObject> _objectsToEnableForDoctorActions = new List<GameObject>();

    [SerializeField] public GameObject _objectTablet;
    [SerializeField] public Transform _anchorDialogue_Scenario2Relative, _anchorDialogue_patient;
    /// <summary>
    /// Filled by Start with three entries, which UnlockDoctorActions reads by index 0, 1 and 2.
    /// Entries assigned in the Inspector would come first and shift those indices.
    /// </summary>
    [SerializeField] public List<RemoteAction> _remoteActions = new List<RemoteAction>();
    [SerializeField] public bool _gotBriefing;
    [SerializeField] public bool _situationBenedikteStarted;
    [SerializeField] public GameObject _objectBlanketCollider;
    [SerializeField] public Scenario2RopeManager _ropeManager;
    
    [SerializeField] public GameObject _startSpawn;

    /// <summary>
    /// Sets up the scenario before any event arrives. The counters are reset first, the player is
    /// teleported, buttons are hidden, tablet remote actions are built, and only then is the class
    /// registered as an event observer.
    /// </summary>
    public void Start()
    {
        // Resets both shared counters on the singleton manager, so a run starts at scenario state
        // 0 and relative state 0 whatever the manager held before.
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 0);
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario2_relativeState, 0);

        // The first call, offered as an incoming call. A further call is added only when the
        // telephone is used while still in state 0.
        _phoneManager.AddIncomingPhoneCall(new PhoneCall("margrethe_1", "margrethe_1", "Accept incoming call"));

        // Lists the assessment types the tablet offers. The matching EventStarted branches record
        // their values through _assessmentInterface.PutAvailableForType.
        _tabletController.AddAssessmentType(AssessmentType.pulse);
        _tabletController.AddAssessmentType(AssessmentType.temperature);
        _tabletController.AddAssessmentType(AssessmentType.bloodGlucose);
        _tabletController.AddAssessmentType(AssessmentType.bloodPressure);
        _tabletController.AddAssessmentType(AssessmentType.oxygenSaturation);
        _tabletController.AddAssessmentType(AssessmentType.respirationRate);
        _tabletController.AddAssessmentType(AssessmentType.painScale);

        _scenarioManager.TeleportPlayerToGameObject(_startSpawn);
        _objectCharacterRelative.SetActive(true);
        _objectTablet.SetActive(true);
        _ropeManager.GenerateNormalMask();
        // Hides buttons that belong to later stages. UnlockDoctorActions re-shows the catheter
        // button, DoctorComes and UnlockMoreDoctorActions re-show the airflow button,
        // AfterTimelapse1 re-shows the NIV button, and the telephone event re-shows the teleport
        // button.
        _objectButtonSetUpAirOxyblender.SetActive(false);
        _objectButtonAirOxyblenderAirflow.SetActive(false);
        _objectButtonMakePatientCough.SetActive(false);
        _objectButtonUrinaryCatheter.SetActive(false);
        _objectButtonStartNivCure.SetActive(false);
        _objectButtonPerformActions.SetActive(true);
        _objectButtonTeleportToPatientRoom.SetActive(false);
        // The order of these three Add calls fixes the indices that UnlockDoctorActions uses, so
        // keep them in this order.
        _remoteActions.Add(new RemoteAction("Request EKG", new List<GameEvent>() { GameEvent.scenario2_tablet_requestEKG }));
        _remoteActions.Add(new RemoteAction("Request BCT", new List<GameEvent>() { GameEvent.scenario2_tablet_requestBCT }));
        _remoteActions.Add(new RemoteAction("Request ABG", new List<GameEvent>() { GameEvent.scenario2_tablet_requestABG }));
        // Sets the scenario clock's starting fields to 13:00. AddMinutes later moves that clock
        // forward, by 45 minutes for the airflow step and 120 minutes for NIV.
        _startHour = 13;
        _startMinute = 0;
        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    /// <summary>
    /// Moves the scenario to state 8 when either condition holds. The first requires that the
    /// cough, heated-humidifier and all three medication flags are set and that the synced state is
    /// below 8. The second requires the heated humidifier while the shared counter is 6. It returns
    /// false in every case, so callers always go on to their own fallback transitions. Those
    /// fallbacks re-read the counter, and once it is 8 none of them match.
    /// </summary>
    public bool CheckState8Conditions()
    {
        // Example: the patient has coughed, the heated humidifier is set up and all three drugs
        // are given, with _lastScenarioState at 5. The first condition holds and the counter goes
        // to 8. If the counter were 1 or 2, the chain below would leave it unchanged.
        if ((_patientCoughed && _setUpHeatedHumidifier && _gaveMorphine_2_5mg && _gaveParacetamol && _gavePipercillin && _lastScenarioState < 8) ||
            (_setUpHeatedHumidifier && Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6))
        {
            // Only states 3, 4, 5, 6 and 7 are moved to 8. A counter of 0, 1 or 2, or one already
            // at 8, is left alone even when a condition is met.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 8);
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5){
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 8);
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7){
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 8);
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3){
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 8);
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6){
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 8);
            }

        }
        // This constant false makes every caller's !CheckState8Conditions() test true.
        return false;
    }

    /// <summary>
    /// Gives other code access to the rope manager that builds and removes the tubing visuals for
    /// masks, CPAP, NIV, catheter and oxyblender.
    /// </summary>
    public Scenario2RopeManager GetRopeManager()
    {
        return _ropeManager;
    }

    /// <summary>
    /// Moves the relative to the sitting anchor, swaps the chair objects and sets the animator's
    /// sitting flag. localPosition is copied across, so the relative lands on the anchor only if
    /// both objects share the same parent space.
    /// </summary>
    public void MakeHenrikSit()
    {
        _objectCharacterRelative.transform.localPosition = _objectAnchorHenrikSitting.transform.localPosition;
        _objectChairStart.SetActive(false);
        _objectChairSitting.SetActive(true);
        _animatorHenrik.SetBool("isSitting", true);
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Henrik sits down");
    }

    /// <summary>
    /// Applies the settings of the state now held in _lastScenarioState. It sets the vital-sign
    /// fields read by the pain check, adds that state's phone calls, sets timers and animator
    /// triggers, and then announces scenarioStateChanged.
    /// </summary>
    public void RefreshScenarioState()
    {
        // The call list is rebuilt from scratch on every state change. States 6 and 8 add no
        // calls, so after them the phone offers none. State 0 matches no case, so a refresh in
        // state 0 leaves the list empty.
        _phoneManager.ClearAvailableCalls();
        
        switch (_lastScenarioState)
        {
            // States 1 and 2 set the same values, except that state 2 leaves _bloodPressure at
            // whatever it held before. Both enable the inactivity timer.
            case 1: {
                _temperature = 39.6f;
                _pulse = 120;
                _phoneManager.AddPhoneCall(new PhoneCall("margrethe_12", "margrethe_12", "Call Doctor"));
                _timerNoActionEnabled = true;
                _oxygenSaturation = "83%";
                _bloodGlucose = "8mmol/L";
                _bloodPressure = "165/80";
                _painScale = "Not possible to measure";
                break;
            } case 2: {
                _temperature = 39.6f;
                _pulse = 120;
                _phoneManager.AddPhoneCall(new PhoneCall("margrethe_12", "margrethe_12", "Call Doctor"));
                _timerNoActionEnabled = true;
                _oxygenSaturation = "83%";
                _bloodGlucose = "8mmol/L";
                _painScale = "Not possible to measure";
                break;
            }
            // State 3 raises the pulse to 124, enables _timerSurpriseBenedikteEnabled, and offers
            // the physiotherapist call only if doctor actions are already unlocked.
            case 3: {
                _temperature = 39.6f;
                _pulse = 124;
                _oxygenSaturation = "83%";
                _bloodGlucose = "8mmol/L";
                _timerSurpriseBenedikteEnabled = true;
                _painScale = "Not possible to measure";
                _phoneManager.AddPhoneCall(new PhoneCall("margrethe_06", "margrethe_06", "Call Doctor"));
                if(_doctorActionsUnlocked) 
                    _phoneManager.AddPhoneCall(new PhoneCall("margrethe_08", "margrethe_08", "Call Respiratory Physiotherapist"));
                _timerNoActionEnabled = true;
                break;
            }
            case 4: {
                _temperature = 39.6f;
                _pulse = 124;
                _oxygenSaturation = "85%";
                _bloodPressure = "165/80";
                _painScale = "Not possible to measure";
                _phoneManager.AddPhoneCall(new PhoneCall("margrethe_13", "margrethe_13", "Call Doctor"));
                if(_doctorActionsUnlocked) 
                    _phoneManager.AddPhoneCall(new PhoneCall("margrethe_08", "margrethe_08", "Call Respiratory Physiotherapist"));
                _timerNoActionEnabled = true;
                break;
            }
            // State 5 is the only case that sets _respirationRate, and it fires the "state5"
            // trigger on the patient animator. A trigger stays set until the animator consumes it.
            case 5: {
                _temperature = 39.6f;
                _pulse = 124;
                _oxygenSaturation = "86%";
                _bloodGlucose = "8mmol/L";
                _respirationRate = "26 breaths/min";
                _painScale = "Not possible to measure";
                _phoneManager.AddPhoneCall(new PhoneCall("margrethe_14", "margrethe_14", "Call Doctor"));
                if(_doctorActionsUnlocked) 
                    _phoneManager.AddPhoneCall(new PhoneCall("margrethe_08", "margrethe_08", "Call Respiratory Physiotherapist"));
                _timerNoActionEnabled = true;
                _animatorMargrethe.SetTrigger("state5");
                break;
            }
            // State 6, set by HandleCPAP, only updates vitals and the inactivity timer. Because it
            // adds no calls, the phone is empty during CPAP.
            case 6: {
                _temperature = 39.6f;
                _pulse = 124;
                _oxygenSaturation = "86%";
                _painScale = "Not possible to measure";
                _timerNoActionEnabled = true;
                break;
            }
            // Unlike states 3 to 5, state 7 always offers the physiotherapist call, unlocked or
            // not.
            case 7: {
                _temperature = 39.6f;
                _pulse = 124;
                _oxygenSaturation = "86%";
                _painScale = "Not possible to measure";
                _phoneManager.AddPhoneCall(new PhoneCall("margrethe_08", "margrethe_08", "Call Respiratory Physiotherapist"));
                _timerNoActionEnabled = true;
                _animatorMargrethe.SetTrigger("state7");
                break;
            }
            // Entering state 8 starts a patient dialogue and the 20 s doctor timer. That timer
            // counts only once the dialogue has closed, because FixedUpdate skips timers while a
            // dialogue is active.
            case 8: {
                _temperature = 39.6f;
                _pulse = 124;
                _oxygenSaturation = "84%";
                _painScale = "Not possible to measure";
                _scenarioManager.StartDialogue("margrethe_17", _anchorDialogue_patient, 0);
                _timerDoctorComesEnabled = true;
                _timerNoActionEnabled = true;
                break;
            }

        }

        // Announces the change as an immediate start/end pair on the EventManager. EventStarted in
        // this class has no branch for scenarioStateChanged, so here it only matters to other
        // observers.
        Singleton<EventManager>.Instance.StartEvent(GameEvent.scenarioStateChanged);
        Singleton<EventManager>.Instance.EndEvent(GameEvent.scenarioStateChanged);
    }

    /// <summary>
    /// Shows the doctor in the patient room, starts the doctor's dialogue, shows the
    /// airflow-increase button and hides the two set-up buttons so the earlier equipment steps can
    /// no longer be chosen.
    /// </summary>
    public void DoctorComes()
    {
        _objectDoctor.SetActive(true);
        _scenarioManager.StartDialogue("margrethe_18", _anchorDialogue_patient, 0);
        _objectButtonAirOxyblenderAirflow.SetActive(true);
        _objectButtonSetUpAirOxyblender.SetActive(false);
        _objectButtonSetUpOxygenHumidifer.SetActive(false);
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Doctor comes to patient room and explains situation");
    }

    /// <summary>
    /// In Unity, Time.deltaTime inside FixedUpdate returns the fixed timestep, so every timer here
    /// advances in real seconds regardless of frame rate.
    /// </summary>
    public void FixedUpdate()
    {
        // State sync runs before the dialogue check, so a state change is picked up and refreshed
        // even while a dialogue is open.
        if (_lastScenarioState != Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state))
        {
            _lastScenarioState = Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state);
            // Shows the new state number to the player as information text on every change.
            _scenarioManager.DisplayInformation("Debug: Change to state " + _lastScenarioState.ToString());
            RefreshScenarioState();
        }

        // All the timers below are frozen while a dialogue is running, so their limits count only
        // time outside dialogues.
        if (!_scenarioManager.IsInDialogue())
        {
            // The opening remark from the relative fires only while the relative state is 0.
            // Setting that state to 1 makes the remark fire once and also enables the relative
            // dialogue in EventStarted, which accepts states 1 and 2.
            if (_timerSurprise1Enabled && Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario2_relativeState) == 0)
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so this and the other
                // settings-gated features stay off unless the setting has been stored as 1.
                if (PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikTalksAtBeginning.ToString()) == 1)
                {
                    _timerSurprise1 -= Time.deltaTime;
                    if (_timerSurprise1 <= 0)
                    {
                        _timerSurprise1Enabled = false;
                        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario2_relativeState, 1);
                        _scenarioManager.StartDialogue("margrethe_04", _anchorDialogue_Scenario2Relative, 0);
                    }
                }
            }

            if (_timerNoActionEnabled)
            {
                if (PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikComplains.ToString()) == 1)
                {
                    // Example: with no action for 60 s outside dialogue, the value passes 60, the
                    // complaint dialogue starts and the timer returns to 0. After that,
                    // _complained blocks any further complaint while the timer keeps counting.
                    _timerNoAction += Time.deltaTime;
                    if (_timerNoAction > 60 && !_complained) 
                    {
                        _scenarioManager.StartDialogue("margrethe_15", _anchorDialogue_patient, 0);
                        _timerNoAction = 0;
                        _complained = true;
                    }
                }

            }

            // Raises the relative-call event once, when the daughter-call setting is 1, the oxygen
            // humidifier is deployed and proper bed rest is done. These are checked every step
            // until they all hold.
            if (!_hadRelativeCallSituation)
            {
                if (PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikDaughterCall.ToString()) == 1 && _oxygenHumidifierDeployed && _didProperBedrest)
                {
                    _hadRelativeCallSituation = true;
                    Singleton<EventManager>.Instance.StartEvent(GameEvent.scenario2_relativeCallStart);
                }

            }

            if (_timerDoctorComesEnabled)
            {
                _timerDoctorComes += Time.deltaTime;
                // Fires after 20 s outside dialogue. It clears its own flag, so the fade is queued
                // only once per entry into state 8.
                if (_timerDoctorComes > 20)
                {
                    _timerDoctorComes = 0;
                    _timerDoctorComesEnabled = false;
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_doctorComes);
                }
            }

            if (_timerHandleCPAPEnabled)
            {
                _timerHandleCPAP += Time.deltaTime;
                // A 15 s CPAP session, timed from HandleCPAP and counted only outside dialogue.
                if (_timerHandleCPAP > 15)
                {
                    _timerHandleCPAP = 0;
                    _timerHandleCPAPEnabled = false;
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_cpapEnd);
                }
            }

            if (_timerHandleNIVEnabled)
            {
                _timerHandleNIV += Time.deltaTime;
                // A 10 s NIV wait, after which the end timelapse fade is queued with a caption.
                if (_timerHandleNIV > 10)
                {
                    _timerHandleNIV = 0;
                    _timerHandleNIVEnabled = false;
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_endTimelapse2, "The NIV treatment has been started...");
                }
            }
        }
    }

    /// <summary>
    /// Writes the shared counter and records a tracking entry. The state refresh happens later,
    /// when FixedUpdate sees the new value. Branches that set the counter directly through
    /// GameStateVariableManager skip the tracking entry.
    /// </summary>
    public override void ChangeScenarioState(int state)
    {
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, state);
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Scenario state changed to " + state.ToString());
    }

    /// <summary>
    /// Runs its body only once, guarded by _doctorActionsUnlocked. It adds the three drugs and the
    /// three remote requests to the tablet and shows equipment. It also adds the physiotherapist
    /// call, which lasts only until the next state refresh clears the list.
    /// </summary>
    public void UnlockDoctorActions()
    {
        if (!_doctorActionsUnlocked)
        {
            _doctorActionsUnlocked = true;
            _tabletController.AddMedItemIfNotAvailable(MedType.morphineIV_2_5mg);
            _tabletController.AddMedItemIfNotAvailable(MedType.paracetamol_iv_1g);
            _tabletController.AddMedItemIfNotAvailable(MedType.piperacillin);
            // Relies on Start having filled _remoteActions. If fewer than three entries exist, the
            // indexer throws ArgumentOutOfRangeException.
            _tabletController.AddRemoteActionItem(_remoteActions[0]);
            _tabletController.AddRemoteActionItem(_remoteActions[1]);
            _tabletController.AddRemoteActionItem(_remoteActions[2]);
            _objectThrowableAirOxyblender.SetActive(true);
            _objectButtonUrinaryCatheter.SetActive(true);
            _objectAluminiumCup.SetActive(true);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Advanced actions are now available to the nurse.");
            // Activates every object configured in the Inspector for this stage and logs each
            // name.
            foreach (GameObject obj in _objectsToEnableForDoctorActions)
            {
                   obj.SetActive(true);
                    Debug.Log("Activating " + obj.name);
            }
            _scenarioManager.GetPhoneManager().AddPhoneCall(new PhoneCall("margrethe_08", "margrethe_08", "Call respiratory physiotherapist"));
        }
    }

    /// <summary>
    /// Shows only the airflow button and has no guard, so calling it repeatedly has the same
    /// effect.
    /// </summary>
    public void UnlockMoreDoctorActions()
    {
        _objectButtonAirOxyblenderAirflow.SetActive(true);
    }


    /// <summary>
    /// Handles each started GameEvent through one branch in an if/else chain. Events that match no
    /// branch, including scenarioStateChanged, are ignored. Most branches log through
    /// TrackingManager, stamped with the scenario clock, and zero the inactivity timer.
    /// </summary>
    public override void EventStarted(GameEvent startedEvent)
    {
        // Every state from 1 to 8 shows the same text. In state 0 nothing is shown, but the
        // patient is still marked examined and the inactivity timer still resets.
        if (startedEvent == GameEvent.patientInterface_feelHands)
        {
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            }
            _patientHasBeenExamined = true;
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.patientInterface_holdHands)
        {
            _scenarioManager.DisplayInformation("You're holding the patient's hand");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Held the patient's hands");
        }
        else if (startedEvent == GameEvent.checkPulse)
        {
            // Pulse depends on the shared counter: 100 in state 1, 110 in state 2, 124 from 3 to
            // 8. In state 0 the current _pulse is kept. These values override the 120 that
            // RefreshScenarioState sets for states 1 and 2.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _pulse = 100;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                _pulse = 110;
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _pulse = 124;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                _pulse = 124;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _pulse = 124;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _pulse = 124;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _pulse = 124;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
            {
                _pulse = 124;
            }
            _patientHasBeenExamined = true;
            _assessmentInterface.PutAvailableForType(AssessmentType.pulse, _pulse.ToString());
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.pulse, _pulse.ToString());
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Pulse - " + _pulse.ToString());
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.patientInterface_checkRespirationRate)
        {
            // Respiration is 28 breaths/min in states 1 to 4 and 8, and 26 in states 5 to 7. State
            // 0 keeps the previous string.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _respirationRate = "28 breaths/min";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                _respirationRate = "28 breaths/min";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _respirationRate = "28 breaths/min";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                _respirationRate = "28 breaths/min";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _respirationRate = "26 breaths/min";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _respirationRate = "26 breaths/min";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _respirationRate = "26 breaths/min";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
            {
                _respirationRate = "28 breaths/min";
            }
            _patientHasBeenExamined = true;
            _assessmentInterface.PutAvailableForType(AssessmentType.respirationRate, _respirationRate);
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.respirationRate, _respirationRate);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Respiration Rate - " + _respirationRate);
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.patientInteraction_glucoseMeter)
        {
            // A reading needs a prior pen event (insulinPenUsed or useGlucosePen) to set
            // _hasGlucoseStitch. The flag is consumed here, so each pen use allows exactly one
            // glucometer reading. Without it the branch returns early and the inactivity timer is
            // not reset.
            if (!_hasGlucoseStitch)
            {
                _scenarioManager.DisplayInformation("Make sure to use the injection pen first.");
                return;
            }
            _hasGlucoseStitch = false;
            _bloodGlucose = "8 mmol/L";
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            _assessmentInterface.PutAvailableForType(AssessmentType.bloodGlucose, _bloodGlucose);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Blood Glucose - " + _bloodGlucose);
            _patientHasBeenExamined = true;
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.patientInteraction_bloodMeasurementDevice)
        {
            // States 1 and 2 report only the systolic "165", and states 3 to 8 report "165/80". In
            // state 0 the field keeps its previous value.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _bloodPressure = "165";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                _bloodPressure = "165";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _bloodPressure = "165/80";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                _bloodPressure = "165/80";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _bloodPressure = "165/80";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _bloodPressure = "165/80";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _bloodPressure = "165/80";
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
            {
                _bloodPressure = "165/80";
            }
            _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, _bloodPressure);
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.bloodPressure, _bloodPressure);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Blood Pressure - " + _bloodPressure);
            _patientHasBeenExamined = true;
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.patientInteraction_thermometer)
        {
            // Temperature is 39.6 in every state from 1 to 8. The unit suffix is appended as text
            // to the float's ToString output, which uses the current culture's decimal separator.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _temperature = 39.6f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                _temperature = 39.6f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _temperature = 39.6f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                _temperature = 39.6f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _temperature = 39.6f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _temperature = 39.6f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _temperature = 39.6f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
            {
                _temperature = 39.6f;
            }
            _assessmentInterface.PutAvailableForType(AssessmentType.temperature, _temperature.ToString() + "°C");
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.temperature, _temperature.ToString() + "°C");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Temperature - " + _temperature.ToString() + "°C");
            _patientHasBeenExamined = true;
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.patientInterface_talk)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Initiated conversation with patient");
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _scenarioManager.StartDialogue("margrethe_03", _anchorDialogue_patient, 0);

            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {

                _scenarioManager.StartDialogue("margrethe_03", _anchorDialogue_patient, 0);
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {

                _scenarioManager.StartDialogue("margrethe_05", _anchorDialogue_patient, 0);
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {

                _scenarioManager.StartDialogue("margrethe_05", _anchorDialogue_patient, 0);
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {

                _scenarioManager.StartDialogue("margrethe_05", _anchorDialogue_patient, 0);
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {

                _scenarioManager.StartDialogue("margrethe_16", _anchorDialogue_patient, 0);
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {

                _scenarioManager.StartDialogue("margrethe_05", _anchorDialogue_patient, 0);
            }
            _patientHasBeenExamined = true;
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.scenario3_checkPain)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Pain scale - " + _painScale);
            _scenarioManager.DisplayInformation("Pain Scale: " + _painScale);
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.painScale, _painScale);
        }
        else if (startedEvent == GameEvent.scenario2_relativeInteraction)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Started talking to Henrik");
            Debug.Log("Talking to Relative");
            // GameObject.Find returns null when no active object has this name, and reading
            // .transform would then throw. The dialogue anchor must therefore be active in the
            // scene.
            Transform anchorDialoguePatient = GameObject.Find("AnchorDialoguePatient").transform;
            // The relative's dialogue starts only in relative state 1 or 2. In state 0, before the
            // opening remark has fired, the interaction is logged and the timer reset, but nothing
            // is said.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario2_relativeState) == 1
                || Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario2_relativeState) == 2)
            {
                _scenarioManager.StartDialogue("scenario2_relative1", anchorDialoguePatient, 0);
            }
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.interaction_doorNursingRoom || startedEvent == GameEvent.goToNurseRoom)
        {
            // Like the other door sounds, this needs an active object named SoundDoor that carries
            // an AudioSource.
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _playerLocationType = PlayerLocationType.station;
            _scenarioManager.TeleportPlayerToNursingRoom();
        }
        else if (startedEvent == GameEvent.interaction_doorPatientRoom || startedEvent == GameEvent.goToPatientRoom)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Moved to patient room");
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _playerLocationType = PlayerLocationType.patient;
            _scenarioManager.TeleportPlayerToMrJonesRoom();
            // The first entry to the patient room starts the scenario. If the relative state is
            // still 0, it arms the opening-remark timer. It sets state 1 if the scenario was at 0.
            // _startedScenario makes later entries skip this block.
            if (!_startedScenario)
            {
                Debug.Log("Starting Scenario");
                if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario2_relativeState) == 0)
                {
                    _timerSurprise1Enabled = true;
                }

                if (_lastScenarioState == 0)
                {
                    ChangeScenarioState(1);
                }
                _startedScenario = true;
                // At this point _lastScenarioState is still 0, so this refresh only clears the
                // calls and announces. The next FixedUpdate sees the counter at 1, syncs it, and
                // refreshes again with the state-1 settings.
                RefreshScenarioState();
            }
        }
        else if (startedEvent == GameEvent.scenario2_calmPatientDown)
        {
            _scenarioManager.StartDialogue("margrethe_05", _anchorDialogue_patient, 0);
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.scenario2_finishedCalmDown)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Margrethe has been calmed down.");
            _state3CalmedDown = true;
            // Uses the synced _lastScenarioState, so the move from 3 to 5 needs the oxygen
            // humidifier to be deployed already. The humidifier branch handles the opposite order.
            if (_oxygenHumidifierDeployed && _lastScenarioState == 3)
            {
                ChangeScenarioState(5);
            }
        } else if (startedEvent == GameEvent.scenario2_offerHighEnergyFood)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Food has been offered to Margrethe. Margrethe does not seem to want food.");
            _scenarioManager.DisplayInformation("Margrethe does not seem to want food.");
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.scenario2_setUpOxygenHumidifier)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Oxygen humidifier has been set up");
            _oxygenHumidifierDeployed = true;
            _ropeManager.DeleteNormalMask();
            _ropeManager.GenerateHumidifierMask();
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 4);
            } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3
                && _state3CalmedDown)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);
            }
            _timerNoAction = 0;
            _objectButtonSetUpOxygenHumidifer.SetActive(false);
            
        }
        else if (startedEvent == GameEvent.scenario2_properBedrest)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Proper bedrest has been set");
            _didProperBedrest = true;
            if (!CheckState8Conditions())
            {
                if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 3);
                    _animatorMargrethe.SetTrigger("sit");
                    _pillowBedDown.SetActive(false);
                    _pillowBedUp.SetActive(true);
                    _objectBedUpCollider.SetActive(true);
                    _bedAnimator.SetTrigger("bedMargrethe");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);
                    _animatorMargrethe.SetTrigger("sit");
                    _pillowBedDown.SetActive(false);
                    _pillowBedUp.SetActive(true);
                    _objectBedUpCollider.SetActive(true);
                    _bedAnimator.SetTrigger("bedMargrethe");
                }
            }
            _timerNoAction = 0;
            _objectButtonSetProperBedrest.SetActive(false);
        } else if (startedEvent == GameEvent.scenario2_giveMedicineMorphine_2_5mg)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Morphine 2,5mg has been given to the patient.");
            _tabletController.DisableMedItem(MedType.morphineIV_2_5mg);
            _gaveMorphine_2_5mg = true;
            if (!CheckState8Conditions()) 
            {
                if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);
                }
            }
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.scenario2_giveParacetamol_1g)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Paracetamol 1g has been given to the patient.");
            _tabletController.DisableMedItem(MedType.paracetamol_iv_1g);
            _gaveParacetamol = true;
            if (!CheckState8Conditions()) 
            {
                if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 7);
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 7);
                } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 7);
                }
            }
            _timerNoAction = 0;
        } else if (startedEvent == GameEvent.scenario2_givePipercallin)
        {
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Pipercillin has been given to the patient.");
            _tabletController.DisableMedItem(MedType.piperacillin);
            _gavePipercillin = true;
            if (!CheckState8Conditions()) 
            {
                if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 4);
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);
                } else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
                {
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 3);
                }
            }
            _timerNoAction = 0;
        } else if (startedEvent == GameEvent.scenario2_makePatientCough)
        {
            _scenarioManager.StartDialogue("margrethe_07", _anchorDialogue_patient, 0);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Tried to make the patient cough.");
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.backToTitle)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.backToTitle);
        } 
        else if (startedEvent == GameEvent.scenario2_makePatientCoughFinished)
        {
            _objectButtonMakePatientCough.SetActive(false);
            _patientCoughed = true;
            _objectAluminiumCupContent.SetActive(true);
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_cough);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "The patient's sputum has been collected.");
        }
        else if (startedEvent == GameEvent.scenario2_insertUrinaryCatheter)
        {
            _objectButtonUrinaryCatheter.SetActive(false);
            _catheterDeployed = true;
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_insertUrinaryCatheter);
            _timerNoAction = 0;
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "The urinary catheter has been installed");
        }
        else if (startedEvent == GameEvent.scenario2_urinaryCatheterDialogue)
        {
            _scenarioManager.StartDialogue("margrethe_09", _anchorDialogue_patient, 0);
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.removeBlanket)
        {
            _blanketObject.gameObject.SetActive(false);
            _blanketRemoved = true;
            _objectButtonRemoveBlanket.SetActive(false);
            _objectBlanketCollider.SetActive(false);
            _timerNoAction = 0;
        } else if (startedEvent == GameEvent.interaction_telephone)
        {
            if (_lastScenarioState == 0)
            {
                _phoneManager.AddPhoneCall(new PhoneCall("margrethe_02", "margrethe_02", "Call Doctor"));
                _objectButtonTeleportToPatientRoom.SetActive(true);
            }
        } else if (startedEvent == GameEvent.scenario2_unlockDoctorActions || startedEvent == GameEvent.scenario2_doctorCallEnableActions)
        {
            if (!_doctorActionsUnlocked)
                UnlockDoctorActions();
        } else if (startedEvent == GameEvent.scenario2_setUpHeatedHumidifierwithAirOxyblender_2l_min)
        {
            _setUpHeatedHumidifier = true;
            foreach(GameObject obj in _objectsWithoutHumidifier)
            {
                    obj.SetActive(false);
            }
            foreach(GameObject obj in _objectsWithHumidifier)
            {
                    obj.SetActive(true);
            }
            foreach (MeshRenderer mr in _renderersWithHumidifier)
            {
                    mr.enabled = true;
            }
            foreach (MeshRenderer mr in _rendererWithoutHumidifier)
            {
                    mr.enabled = false;
            }
            _objectButtonSetUpAirOxyblender.SetActive(false);
            if (_lastScenarioState == 6)
            {
                _ropeManager.DeleteCPAP();
                _objectCPAPEquipment.SetActive(false);
                _objectCPAPMask.SetActive(false);
                _objectMargretheHudsonMask.SetActive(true);
                ChangeScenarioState(8);
            } else
            {
                CheckAfterSetUpAirOxyblender();
            }
            ShowAirOxyblenderVisuals();
            _timerNoAction = 0;
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "The heated humidifier has been set up.");
        } else if (startedEvent == GameEvent.scenario2_increaseAirOxyblenderFlowTo4)
        {
            _objectButtonAirOxyblenderAirflow.SetActive(false);
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_endTimelapse);
            _timerNoAction = 0;
            _scenarioManager.AddMinutes(45);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "The Air Oxyblender airflow has been increased to 4L/min");
        } else if (startedEvent == GameEvent.scenario2_setUpCPAP)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_cpap);
            _timerNoAction = 0;
        } else if (startedEvent == GameEvent.scenario2_timelapseToEndDialogue)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_timelapseToEndDialogue);
            _timerNoAction = 0;
        } else if (startedEvent == GameEvent.scenario2_startNIVCure)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_niv);
            _timerNoAction = 0;
        }
        else if (startedEvent == GameEvent.insulinPenUsed)
        {
            _hasGlucoseStitch = true;
        }
        else if (startedEvent == GameEvent.scenario2_transitionIntoProperBedrest)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_transitionIntoProperBedrest);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "The right bedrest for magrethe was initiated");
        }
        else if (startedEvent == GameEvent.useFlashlight)
        {
            _scenarioManager.DisplayInformation("Margrethe has equal, dilated pupils");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Used Flashlight: Margrethe has equal, dialted pupils");
        }
        else if (startedEvent == GameEvent.useGlucosePen)
        {
            _scenarioManager.DisplayInformation("You can now use the Glucometer");
            _hasGlucoseStitch = true;
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Used Glucose Pen");
        }
        else if (startedEvent == GameEvent.scenario2_relativeCallStart)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_relativeCallStart);
        }
        else if (startedEvent == GameEvent.scenario2_relativeCallAccepts)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_relativeCallAccepts);
        }
        else if (startedEvent == GameEvent.scenario2_relativeCallEnd)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario2_relativeCallEnd);
        }
    }

    /// <summary>
    /// Shows the call-coordinator object, plays the door sound and starts its dialogue at the
    /// coordinator's own anchor.
    /// </summary>
    public void ActivateRelativeCallStart()
    {
        _objectRelativeCallCoordinator.SetActive(true);
        GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
        _scenarioManager.StartDialogue("margrethe_10", _objectRelativeCallCoordinatorDialogueAnchor.transform, 0);
    }

    /// <summary>
    /// Hides the coordinator and starts the call dialogue at the patient-room phone anchor. The
    /// last argument is 1 here, while every other StartDialogue call in this class passes 0.
    /// </summary>
    public void AcceptRelativeCall()
    {
        _objectRelativeCallCoordinator.SetActive(false);
        GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
        _scenarioManager.StartDialogue("margrethe_11", _patientRoomPhoneAnchor.transform, 1);
    }

    /// <summary>
    /// Plays the door sound only if the coordinator is still active, so ending a call that was
    /// already accepted stays silent.
    /// </summary>
    public void EndRelativeCall()
    {
        if (_objectRelativeCallCoordinator.activeSelf)
        {
            _objectRelativeCallCoordinator.SetActive(false);
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Delegates to the rope manager to build the catheter tubing.
    /// </summary>
    public void GenerateCatheterRope()
    {
        _ropeManager.GenerateCatheter();
    }

    /// <summary>
    /// Teleports the player to the nursing room and shows the doctor there instead of in the
    /// patient room before starting the closing dialogue.
    /// </summary>
    public void PlayEndDialogue()
    {
        _scenarioManager.TeleportPlayerToNursingRoom();
        _objectDoctorNursingRoom.SetActive(true);
        _objectDoctor.SetActive(false);
        _scenarioManager.StartDialogue("margrethe_20_21b", _doctorNursingRoomAnchor.transform, 0);
    }

    /// <summary>
    /// Removes the humidifier mask rope before building the three oxyblender ropes (air, mask and
    /// O2), so the two mask ropes never coexist.
    /// </summary>
    public void ShowAirOxyblenderVisuals()
    {
        _ropeManager.DeleteHumidifierMask();
        _ropeManager.GenerateAirOxyblenderAir();
        _ropeManager.GenerateAirOxyblenderMask();
        _ropeManager.GenerateAirOxyblenderO2();
    }

    /// <summary>
    /// Starts the 10 s NIV timer, replaces the oxyblender mask rope with the NIV rope, shows the
    /// NIV equipment, hides the Hudson mask and advances the clock by 120 minutes. It does not
    /// change the scenario state.
    /// </summary>
    public void HandleNIV()
    {
        _timerHandleNIVEnabled = true;
        _ropeManager.GenerateNIV();
        _ropeManager.DeleteAirOxyblenderMask();
        _objectNIVEquipment.SetActive(true);
        _objectNIVMaskOnPatient.SetActive(true);
        _objectMargretheHudsonMask.SetActive(false);
        _scenarioManager.AddMinutes(120);
        if (_dropzoneAirOxyblender.HasItem())
        {
            _dropzoneAirOxyblender.ReleaseAndResetItem();
            _objectThrowableAirOxyblender.SetActive(false);
        }
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "The NIV treatment has been started.");
    }

    /// <summary>
    /// Shows the physiotherapist, starts the 15 s CPAP timer and swaps the mask visuals for CPAP.
    /// It then sets the counter directly to 6. That skips ChangeScenarioState's tracking line, but
    /// FixedUpdate still notices the change and refreshes.
    /// </summary>
    public void HandleCPAP()
    {
        _objectRespiratoryPhysiotherapist.SetActive(true);
        _timerHandleCPAPEnabled = true;
        _ropeManager.GenerateCPAP();
        _ropeManager.DeleteAirOxyblenderMask();
        _objectCPAPEquipment.SetActive(true);
        _objectCPAPMask.SetActive(true);
        _objectMargretheHudsonMask.SetActive(false);
        
        Debug.Log("AirOxyblender has item: " + _dropzoneAirOxyblender.HasItem());
        if (_dropzoneAirOxyblender.HasItem())
        {
            Debug.Log("Resetting and Hiding Object");

            _dropzoneAirOxyblender.ReleaseAndResetItem();

            _objectThrowableAirOxyblender.SetActive(false);
        }
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 6);
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "A respiratory physiologist starts a CPAP session.");
    }

    /// <summary>
    /// Hides the physiotherapist, stops the CPAP timer and makes the throwable oxyblender available
    /// again, so the heated humidifier can be set up in state 6.
    /// </summary>
    public void FinishCPAP()
    {
        _objectRespiratoryPhysiotherapist.SetActive(false);
        _timerHandleCPAPEnabled = false;
        _objectThrowableAirOxyblender.SetActive(true);
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "The CPAP session has ended.");
    }

    /// <summary>
    /// Starts the doctor's follow-up dialogue and shows the button that starts the NIV treatment.
    /// </summary>
    public void AfterTimelapse1()
    {
        _scenarioManager.StartDialogue("margrethe_19", _anchorDialogue_patient, 0);
        _objectButtonStartNivCure.SetActive(true);
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Doctor requests a NIV treatment");
    }

    /// <summary>
    /// Starts the closing dialogue at the patient anchor and records the end of the scenario.
    /// </summary>
    public void AfterTimelapse2()
    {
        _scenarioManager.StartDialogue("margrethe_20_21", _anchorDialogue_patient.transform, 0);
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Doctor calls nurse into nurse room. The scenario ends.");

    }

    /// <summary>
    /// This and the other CheckAfter* methods all reduce to the same state-8 check and discard its
    /// result.
    /// </summary>
    public void HandleMakeCoughBehaviour()
    {
        CheckState8Conditions();
    }

    public void CheckAfterSetUpAirOxyblender()
    {
        CheckState8Conditions();
    }

    public void CheckAfterOxygenHumidifier()
    {
        CheckState8Conditions();
    }

    public void CheckAfterPipercallin()
    {
        CheckState8Conditions();
    }

    public void CheckAfterParacetamol()
    {
        CheckState8Conditions();
    }

    /// <summary>
    /// Does nothing, because the catheter flag is not part of either state-8 condition.
    /// </summary>
    public void CheckAfterCatheter()
    {
    }

    public void CheckAfterCough()
    {
        CheckState8Conditions();
    }

    public void CheckAfterMorphine()
    {
        CheckState8Conditions();
    }

    public GameObject GetObjectUrinaryCatheter()
    {
        return _objectCatheter;
    }

    public GameObject GetObjectOxygenHumidifier()
    {
        return _objectOxygenHumidifer;
    }

    /// <summary>
    /// Lets other code restart the 60 s inactivity window.
    /// </summary>
    public void ResetNoActionTimer()
    {
        _timerNoAction = 0;
    }

    /// <summary>
    /// Ended events need no handling here; all reactions happen when an event starts.
    /// </summary>
    public override void EventEnded(GameEvent endedEvent)
    {

    }

    /// <summary>
    /// Left empty; per-step work is done in FixedUpdate.
    /// </summary>
    public override void Update()
    {

    }
}
