/*
 * Runs a timed hospital-ward scenario with one patient. Awake and Start set up the scene,
 * FixedUpdate runs a state machine on every physics step, and EventStarted handles GameEvent
 * values one branch at a time. Progress lives in the shared scenario_state counter in
 * GameStateVariableManager: event handlers and FixedUpdate write it, and FixedUpdate notices each
 * change and calls OnScenarioStateChanged to rebuild phone calls and vital values. Private flags
 * and second-based timers drive three incidents (nausea and vomiting, a request for valuables kept
 * in a safe, and a colleague borrowing the glucometer) plus escalating complaints when the player
 * does nothing, each gated by a PlayerPrefs setting. Many effects are queued as TransitionManager
 * processes rather than run directly, and most actions are logged to TrackingManager with the
 * scenario clock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scenario3 : Scenario
{
    public GameObject _nursingRoomPhone;
    public AudioSource _nursingRoomhoneRingingSource;
    public GameObject _patientRoomPhone;
    public AudioSource _patientPhoneRingingSource;
    public GameObject _interactableDoorNursingRoom;

    public GameObject _objectCharacterPatient;

    public BedRemote _bedRemote;

    public GameObject _patientPhoneObject;

    public GameObject _glucoseMeasurementObject;

    public GameObject _vomitInterface;
    public GameObject _actionInterface;

    public GameObject _objectButtonRemoveBlanket;
    public GameObject _objectDropzoneSicknessBag;
    public GameObject _objectDropzoneValuable;

    public GameObject _objectBlanketFolded;

    /// <summary>
    /// Objects switched on and off when the blanket comes off. Both Awake and the removeBlanket
    /// event walk these two lists, so anything added here is toggled at scene start as well as on
    /// that event.
    /// </summary>
    public List<GameObject> _objectToEnableAfterBlanketRemoval = new List<GameObject>();
    public List<GameObject> _objectToDisableAfterBlanketRemoval = new List<GameObject>();

    /// <summary>
    /// Private but serialized, so it is set in the inspector; GetObjectBorrowColleague hands it
    /// out.
    /// </summary>
    [SerializeField]
    private GameObject _objectBorrowColleague;

    private bool _hangedDrainage = true;

    /// <summary>
    /// Set to true by the glucose, blood pressure, temperature and talk branches of EventStarted;
    /// this class only writes it.
    /// </summary>
    public bool _patientHasBeenExamined = false;

    public Transform _anchorPatient;
    public Transform _anchorBorrowColleague;
    public Transform _anchorNurse;
    public Transform _anchorDialogueBorrowColleague;

    /// <summary>
    /// Pose targets for _nurseObject; the two TeleportNurse methods copy both position and Euler
    /// angles from them.
    /// </summary>
    public Transform _locationNurseNurseRoom;
    public Transform _locationNursePatientRoom;

    /// <summary>
    /// Swapped onto the patient's clothes and the bed by GiveSchmidtVomitMaterial, and restored one
    /// renderer at a time by the clean-patient and clean-bedsheets events.
    /// </summary>
    public Material _vomitMaterial;
    public Material _normalMaterial;

    public Material _vomitMaterialBed;
    public Material _normalMaterialBed;

    public Animator _safeAnimator;
    public Animator _schmidtAnimator;

    public GameObject _objectButtonTalk;

    public SkinnedMeshRenderer _rendererSchmidtClothes;
    public SkinnedMeshRenderer _rendererHospitalBed;

    public GameObject _safeLogicObject;

    /// <summary>
    /// True while a complaint has called the nurse in. The complaint steps in FixedUpdate set it,
    /// and only TeleportNurseToStation, through ResetNurseCheckingOnPlayer, clears it. While it is
    /// true, finishing a task or any check event queues the move-nurse-to-station transition.
    /// </summary>
    public bool _nurseCheckingOnPlayer = false;

    /// <summary>
    /// Counts toward the first complaint chain while a task is open. The task events set it to -4
    /// for a short grace, and completing all tasks sets it to 0.
    /// </summary>
    public bool _timerNoActionEnabled = false;
    public float _timerNoAction = 0f;

    /// <summary>
    /// Drives the second complaint chain once all tasks are done. Every check event sets it back to
    /// 0, so any examination postpones the next complaint by a full 100 s of counted time.
    /// </summary>
    public bool _timerNoAction2Enabled = false;
    public float _timerNoAction2 = 0f;

    public bool _timerNoAction3Enabled = false;
    public float _timerNoAction3 = 0f;

    /// <summary>
    /// Counts only until the single borrow incident fires at 120 s.
    /// </summary>
    public bool _timerBorrowToolEnabled = false;
    public float _timerBorrowTool = 0f;

    /// <summary>
    /// Shared by the request at 240 s and its automatic resolution at 300 s, which leaves the
    /// player 60 s of counted time to hand over the phone.
    /// </summary>
    public bool _timerRequestValuablesEnabled = false;
    public float _timerRequestValuables = 0f;

    /// <summary>
    /// One clock for the whole vomit incident, checked against the absolute thresholds 470, 500,
    /// 540, 580 and 620 s in FixedUpdate.
    /// </summary>
    public bool _timerVomitEnabled = false;
    public float _timerVomit = 0f;

    public bool _timerVomitStartEnabled = false;
    public float _timerVomitStart = 0f;

    /// <summary>
    /// Position in the talk dialogue sequence. It grows by one on every talk event and is never
    /// reset here.
    /// </summary>
    private int _patientTalkState;

    public AssessmentInterface _assessmentInterface;

    public GameObject _objectTablet;
    public Button _patientCanvasButtonAssessment;

    public bool _gotBriefing;
    public bool _dialogue8Played;

    public GameObject _startSpawn;

    public PhoneManager _phoneManager;

    /// <summary>
    /// Last scenario_state value handed to OnScenarioStateChanged. FixedUpdate compares the shared
    /// counter with it on every step.
    /// </summary>
    public int _lastScenarioState;

    /// <summary>
    /// Number of juggles counted outside an open incident; it picks the patient's reply in
    /// PlayerJuggled.
    /// </summary>
    private int _juggleCounter;

    public GameObject _objectButtonCleanBedsheets;
    public GameObject _objectButtonCleanPatient;
    public GameObject _objectButtonDisposeBag;

    public Scenario3RopeManager _ropeManager;

    /// <summary>
    /// Task flags set by the finished events. When all three are true, the scenario moves to state
    /// 1.
    /// </summary>
    private bool _carriedSicknessBag;
    private bool _finishedCatheter;
    private bool _finishedBedAlarm;
    private bool _finishedInfusion;

    /// <summary>
    /// _hadVomitScenario marks the incident as started and _finishedVomitScenario as handled.
    /// Between the two, the complaint and valuables timers are held.
    /// </summary>
    private bool _hadVomitScenario;
    private int _vomitScenarioState;

    /// <summary>
    /// Started and solved flags of the valuables incident. While it is started but unsolved, the
    /// vomit timer and both complaint timers do not advance.
    /// </summary>
    private bool _hadValuableScenario;
    private bool _solvedValuableScenario;

    /// <summary>
    /// Set when the borrow transition is queued, so that incident fires at most once per run.
    /// </summary>
    private bool _hadBorrowIncident;

    private bool _finishedVomitScenario;
    /// <summary>
    /// The dispose, clean-patient and clean-bedsheets events each set one of these three flags, and
    /// CheckVomitState reads them to decide whether the clean-up is complete.
    /// </summary>
    private bool _vomitDisposedSicknessBag;
    private bool _vomitHelpedCleanUp;
    private bool _vomitChangedBedsheets;
    private bool _vomitVomittedToo;

    public GameObject _nurseDialogueAnchor;
    public GameObject _interfaceObjectHandleVomit;
    public GameObject _nurseObject;

    private bool _isJuggling;

    /// <summary>
    /// One pillow per bed angle. Awake and SetBedRest leave exactly one of the four visible when
    /// they get a known angle.
    /// </summary>
    public GameObject _objectPillow0;
    public GameObject _objectPillow20;
    public GameObject _objectPillow45;
    public GameObject _objectPillow90;

    public PulseSystem _pulseSystemSchmidt;

    public AudioSource _safeSound;

    /// <summary>
    /// Prepares the scene before Start: the tablet's assessment types, an in-game clock start of
    /// 13:00:00, and a patient who starts with the blanket off, the ropes built and the bed flat.
    /// </summary>
    public void Awake()
    {
        // Taken from the base class's scenario manager; OnScenarioStateChanged, first called from
        // Start, needs it to be set.
        _phoneManager = _scenarioManager.GetPhoneManager();
        // These five assessment types are what the tablet offers in this scenario.
        _tabletController.AddAssessmentType(AssessmentType.bloodPressure);
        _tabletController.AddAssessmentType(AssessmentType.pulse);
        _tabletController.AddAssessmentType(AssessmentType.bloodGlucose);
        _tabletController.AddAssessmentType(AssessmentType.oxygenSaturation);
        _tabletController.AddAssessmentType(AssessmentType.temperature);

        // Start time of the in-game clock, stored in base-class fields.
        _startHour = 13;
        _startMinute = 0;
        _startSecond = 0;

        // The bed alarm counts as done from the start. As a result, the all-tasks checks, the
        // blood pressure and thermometer gates and IsAssessmentPossible in practice wait only for
        // the catheter and the infusion.
        _finishedBedAlarm = true;
        // Repeats the steps of the removeBlanket event so the patient starts uncovered, with the
        // catheter and infusion ropes built and the listed objects toggled.
        _blanketObject.gameObject.SetActive(false);
        _objectBlanketFolded.SetActive(true);
        _blanketRemoved = true;

        _objectButtonRemoveBlanket.SetActive(false);
        _ropeManager.GenerateCatheter();
        _ropeManager.GenerateInfusion();
        foreach (GameObject gameObject in _objectToEnableAfterBlanketRemoval)
        {
            gameObject.SetActive(true);
        }

        foreach (GameObject gameObject in _objectToDisableAfterBlanketRemoval)
        {
            gameObject.SetActive(false);
        }

        // Flat bed: only the 0 pillow is shown and the bed animator's angle integer is 0.
        _objectPillow0.SetActive(true);
        _objectPillow20.SetActive(false);
        _objectPillow45.SetActive(false);
        _objectPillow90.SetActive(false);
        _bedAnimator.SetInteger("angle", 0);

        // Builds the remaining two ropes, the bed alarm and the drainage, which the blanket steps
        // do not create.
        _ropeManager.GenerateBedBedsideAlarm();
        _ropeManager.GenerateDrainage();
    }

    /// <summary>
    /// Plain accessors that return the inspector references of this scenario's anchors and objects
    /// unchanged.
    /// </summary>
    public GameObject GetNurseDialogueAnchor()
    {
        return _nurseDialogueAnchor;
    }


    public GameObject GetObjectBorrowColleague()
    {
        return _objectBorrowColleague;
    }

    public GameObject GetGlucoseMeasurementObject()
    {
        return _glucoseMeasurementObject;
    }

    public Transform GetAnchorDialogueBorrowColleague()
    {
        return _anchorDialogueBorrowColleague;
    }

    /// <summary>
    /// Moves the nurse back at once and clears _nurseCheckingOnPlayer, which ends the time in which
    /// finishing a task sends her away. TeleportNurseToPatient does not touch the flag.
    /// </summary>
    public void TeleportNurseToStation()
    {
        _nurseObject.transform.position = _locationNurseNurseRoom.position;
        _nurseObject.transform.eulerAngles = _locationNurseNurseRoom.eulerAngles;
        ResetNurseCheckingOnPlayer();
    }

    public void TeleportNurseToPatient()
    {
        _nurseObject.transform.position = _locationNursePatientRoom.position;
        _nurseObject.transform.eulerAngles = _locationNursePatientRoom.eulerAngles;
    }

    public GameObject GetObjectBorrowColleagueAnchor()
    {
        return _anchorBorrowColleague.gameObject;
    }


    /// <summary>
    /// Logs every juggle, but while a vomit or valuables incident is open it returns before
    /// counting, so those juggles get no reply. Outside incidents, the first counted juggle gets
    /// smith_14, the second smith_15, and the third and every later one smith_26.
    /// </summary>
    public void PlayerJuggled()
    {
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Juggled in front of patient.");

        if (_hadVomitScenario && !_finishedVomitScenario)
        {
            return;
        }
        
        if (_hadValuableScenario && !_solvedValuableScenario)
        {
            return;
        }
        // Example: juggles during the vomit incident leave the counter unchanged, so the first
        // juggle after the clean-up still draws smith_14.
        _juggleCounter++;
        if (_juggleCounter == 1)
        {
            _scenarioManager.StartDialogue("smith_14", _anchorPatient);
        }
        else if (_juggleCounter == 2)
        {
            _scenarioManager.StartDialogue("smith_15", _anchorPatient);
        }
        else if (_juggleCounter >= 3)
        {
            _scenarioManager.StartDialogue("smith_26", _anchorPatient);
        }
    }

    /// <summary>
    /// Resets the shared counters, puts the player at the start spawn, plays the opening nurse
    /// dialogue and registers this scenario as an observer with the EventManager.
    /// OnScenarioStateChanged is called directly because FixedUpdate calls it only when the counter
    /// differs from _lastScenarioState, and the state-0 phone calls and vitals are needed straight
    /// away.
    /// </summary>
    public void Start()
    {
        // Sets scenario_state to 0 so the run begins in state 0; scenario2_relativeState is zeroed
        // as well.
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 0);
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario2_relativeState, 0);
        _scenarioManager.TeleportPlayerToGameObject(_startSpawn);
        _objectTablet.SetActive(true);
        // The sickness-bag drop zone appears only once the vomit incident starts in FixedUpdate.
        _objectDropzoneSicknessBag.SetActive(false);
        // The safe stays out of use until the valuables request or the unlock-safe event switches
        // this object on.
        _safeLogicObject.SetActive(false);

        _scenarioManager.StartDialogue("smith_01", _anchorNurse);

        Singleton<EventManager>.Instance.RegisterObserver(this);

        OnScenarioStateChanged();
    }

    /// <summary>
    /// Returns _schmidtAnimator, the one that CheckVomitState sends its idle trigger to. SetBedRest
    /// uses the base class's _animatorPatient instead.
    /// </summary>
    public Animator GetPatientAnimator()
    {
        return _schmidtAnimator;
    }

    public void DisableDropzoneSicknessBag()
    {
        _objectDropzoneSicknessBag.SetActive(false);
    }

    /// <summary>
    /// Runs on every physics step. Keys 1 to 3 switch the language to en, de or da, T forces
    /// scenario state 5, and Z sets the vomit timer to 460 s. The method then toggles the
    /// assessment button and detects state changes. While the scenario is started, the player is in
    /// the patient room and the patient-complains setting is 1, it advances every incident timer.
    /// Timers pause during dialogue. Inside FixedUpdate, Time.deltaTime is the fixed timestep, so
    /// the timers count physics-step time.
    /// </summary>
    public void FixedUpdate()
    {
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
        if (Input.GetKeyDown(KeyCode.T))
        {
            // Goes through ChangeScenarioState, so OnScenarioStateChanged for state 5 runs a few
            // lines below in this same step.
            ChangeScenarioState(5);
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            // 460 s is 10 s of counted time short of the 470 s nausea threshold, as long as the
            // incident has not started yet.
            _timerVomit = 460f;
        }
        // States 0, 2 and 4 belong to the first complaint chain, before all tasks are done. The
        // assessment button is hidden there and shown in every other state.
        if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 0 ||
            Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2 ||
            Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
        {
            _patientCanvasButtonAssessment.gameObject.SetActive(false);
        }
        else
        {
            _patientCanvasButtonAssessment.gameObject.SetActive(true);
        }

        // Change detection: the first step that sees a new counter value stores it and refreshes
        // calls and vitals once. Any write to the counter, from this class or elsewhere, is picked
        // up here.
        if (_lastScenarioState != Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state))
        {
            _lastScenarioState = Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state);

            OnScenarioStateChanged();
        }


        // The door events set the location to station when the player leaves the patient room,
        // which freezes every timer below until the player comes back.
        if (_startedScenario)
        {
            if (_playerLocationType == PlayerLocationType.patient)
            {
                if (PlayerPrefs.GetInt(SettingsItem.settings_scenario1_patientComplains.ToString()) == 1)
                {
                    // First complaint chain: it runs while a task is open and neither incident is
                    // in progress. An incident pauses this clock rather than resetting it.
                    if ((!_finishedBedAlarm || !_finishedCatheter || !_finishedInfusion) &&
                        (!_hadVomitScenario || _finishedVomitScenario) && (!_hadValuableScenario || _solvedValuableScenario))
                    {
                        _timerNoActionEnabled = true;
                        if (!_scenarioManager.IsInDialogue())
                        {
                            _timerNoAction += Time.deltaTime;
                        }

                        // Subtracting 100 keeps the overshoot, so at 100.02 s a complaint fires
                        // and counting resumes from 0.02. State 0 goes to 2 with smith_10. State 2
                        // goes to 4 with smith_12 only if the calls-head-nurse setting is 1;
                        // otherwise each further 100 s passes with nothing but the log line. A
                        // complaint in state 4 queues the hard-end transition.
                        if (_timerNoAction >= 100f)
                        {
                            _timerNoAction -= 100f;
                            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Complained because of no action");
                            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 0)
                            {
                                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 2);
                                _scenarioManager.StartDialogue("smith_10", _anchorPatient);
                                _nurseCheckingOnPlayer = true;
                            }
                            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
                            {
                                if (PlayerPrefs.GetInt(SettingsItem.settings_scenario1_patientComplainsCallsHeadNurse.ToString()) == 1)
                                {
                                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 4);
                                    _scenarioManager.StartDialogue("smith_12", _anchorPatient);
                                    _nurseCheckingOnPlayer = true;
                                }
                            }
                            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
                            {
                                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_hardEnd, "");
                            }
                        }
                    }
                    else if (!_hadVomitScenario || _finishedVomitScenario)
                    {
                        if (!_hadValuableScenario || _solvedValuableScenario)
                        {
                            if (PlayerPrefs.GetInt(SettingsItem.settings_scenario1_patientWantsValues.ToString()) == 1)
                            {
                                _timerNoAction2Enabled = true;
                                if (!_scenarioManager.IsInDialogue())
                                {
                                    _timerNoAction2 += Time.deltaTime;
                                }

                                // Same 100 s cycle on the odd states. State 1 goes to 3 with
                                // smith_10, state 3 goes to 5 with smith_12, and a complaint in
                                // state 5 queues the hard end. This chain has no head-nurse
                                // setting check, and it needs the wants-valuables setting.
                                if (_timerNoAction2 >= 100f)
                                {
                                    _timerNoAction2 -= 100f;
                                    Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Patient asks for valuable");
                                    if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
                                    {
                                        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 3);
                                        _scenarioManager.StartDialogue("smith_10", _anchorPatient);
                                        _nurseCheckingOnPlayer = true;
                                    }
                                    else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
                                    {
                                        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);
                                        _scenarioManager.StartDialogue("smith_12", _anchorPatient);
                                        _nurseCheckingOnPlayer = true;
                                    }
                                    else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
                                    {
                                        Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_hardEnd, "");
                                    }
                                }
                            }
                        }
                    }

                    // The borrow timer runs independently of the tasks and the other incidents.
                    // Past 120 s it queues the borrow transition once; the refuse and hand-over
                    // events close it.
                    if (!_hadBorrowIncident)
                    {
                        if (PlayerPrefs.GetInt(SettingsItem.settings_scenario1_colleagueBorrowsGlucometer.ToString()) == 1)
                        {
                            if (!_scenarioManager.IsInDialogue())
                            {
                                _timerBorrowTool += Time.deltaTime;
                            }
                            if (_timerBorrowTool > 120f)
                            {
                                _hadBorrowIncident = true;
                                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_borrowItem, "");
                            }
                        }
                    }
                    // The vomit incident waits while the valuables incident is unsolved. With both
                    // settings on, the valuables timer reaches 240 s first, because until then
                    // both timers advance in exactly the same steps.
                    if ((!_hadValuableScenario || _solvedValuableScenario) &&
                        PlayerPrefs.GetInt(SettingsItem.settings_scenario1_patientNeedsToVomit.ToString()) == 1)
                    {
                        if (!_hadVomitScenario)
                        {
                            if (!_scenarioManager.IsInDialogue())
                            {
                                _timerVomit += Time.deltaTime;
                            }
                            // Starts the incident. The drop zone appears so the player can hand
                            // over the bag, which the gavePatientSicknessBag event turns into
                            // sub-state 1.
                            if (_timerVomit > 470f)
                            {
                                _hadVomitScenario = true;
                                _objectDropzoneSicknessBag.SetActive(true);
                                Debug.Log("Triggering Vomit Scenario");
                                _scenarioManager.StartDialogue("smith_21", _anchorPatient);
                            }
                        }
                        else if (!_finishedVomitScenario)
                        {
                            // Vomit sub-states: 0 means nausea announced; 1 means vomited into the
                            // bag; 2 means vomited without a bag. States 3 and 4 follow smith_24,
                            // 5 and 6 follow smith_27, and 7 and 8 follow smith_13. Odd values are
                            // the bag path and even values the no-bag path. CheckVomitState relies
                            // on this parity.
                            if (_vomitScenarioState == 0)
                            {
                                if (!_scenarioManager.IsInDialogue())
                                {
                                    _timerVomit += Time.deltaTime;
                                }
                                // Example: nausea at 470 s leaves 30 s of counted time. With no
                                // bag by 500 s, the patient vomits without one and the state
                                // becomes 2.
                                if (_timerVomit > 500f)
                                {
                                    _vomitScenarioState = 2;
                                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_vomits, "");
                                }
                            }
                            else if (_vomitScenarioState == 1 || _vomitScenarioState == 2)
                            {
                                if (!_scenarioManager.IsInDialogue())
                                {
                                    _timerVomit += Time.deltaTime;
                                }
                                // The timer keeps its absolute scale from here on: smith_24 at 540
                                // s, smith_27 at 580 s and the nurse at 620 s, whenever the bag
                                // was handed over.
                                if (_timerVomit > 540f)
                                {
                                    if (_vomitScenarioState == 1)
                                    {
                                        _vomitScenarioState = 3;
                                        _scenarioManager.StartDialogue("smith_24", _anchorPatient);
                                    }
                                    else if (_vomitScenarioState == 2)
                                    {
                                        _vomitScenarioState = 4;
                                        _scenarioManager.StartDialogue("smith_24", _anchorPatient);
                                    }
                                }
                            }
                            else if (_vomitScenarioState == 3 || _vomitScenarioState == 4)
                            {
                                if (!_scenarioManager.IsInDialogue())
                                {
                                    _timerVomit += Time.deltaTime;
                                }
                                if (_timerVomit > 580f)
                                {
                                    if (_vomitScenarioState == 3)
                                    {
                                        _vomitScenarioState = 5;
                                    }
                                    else if (_vomitScenarioState == 4)
                                    {
                                        _vomitScenarioState = 6;
                                    }
                                    _scenarioManager.StartDialogue("smith_27", _anchorPatient);
                                }

                            }
                            else if (_vomitScenarioState == 5 || _vomitScenarioState == 6)
                            {
                                if (!_scenarioManager.IsInDialogue())
                                {
                                    _timerVomit += Time.deltaTime;
                                }
                                // Past 620 s the nurse's smith_13 starts once: the state moves on
                                // to 7 or 8, which no branch here handles.
                                if (_timerVomit > 620f)
                                {
                                    // Adding 2 rather than setting a value keeps the parity of
                                    // each path.
                                    _vomitScenarioState += 2;
                                    _scenarioManager.StartDialogue("smith_13", _anchorNurse);
                                }
                            }
                        }
                    }
                    else
                    {
                        // While the valuables incident is open, or the vomit setting is off, the
                        // drop zone is forced off on every step.
                        _objectDropzoneSicknessBag.SetActive(false);
                    }

                    // The valuables incident waits for a vomit incident to be over, and needs the
                    // "patient wants valuables" setting.
                    if ((!_hadVomitScenario || _finishedVomitScenario) && (PlayerPrefs.GetInt(SettingsItem.settings_scenario1_patientWantsValues.ToString()) == 1))
                    {
                        if (!_hadValuableScenario)
                        {
                            if (!_scenarioManager.IsInDialogue())
                            {
                                _timerRequestValuables += Time.deltaTime;
                            }
                            // Once 240 s of counted time is reached, the patient asks for his
                            // valuables and the safe interaction becomes usable.
                            if (_timerRequestValuables > 240f)
                            {
                                _hadValuableScenario = true;
                                _safeLogicObject.SetActive(true);
                                _scenarioManager.StartDialogue("smith_18", _anchorPatient);
                                Debug.Log("Activate Safe Logic");
                            }
                        }
                        else
                        {
                            if (!_solvedValuableScenario)
                            {
                                if (!_scenarioManager.IsInDialogue())
                                {
                                    _timerRequestValuables += Time.deltaTime;
                                }
                                // If the phone has not been handed over by 300 s, the incident
                                // closes with smith_19a and the held timers resume. An earlier
                                // hand-over goes through the gavePatientValuable event instead.
                                if (_timerRequestValuables > 300f)
                                {
                                    _solvedValuableScenario = true;
                                    _scenarioManager.StartDialogue("smith_19a", _anchorPatient);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the patient anchor's GameObject; the vomit-too branch places its sound there.
    /// </summary>
    public GameObject GetPatientAnchor()
    {
        return _anchorPatient.gameObject;
    }

    /// <summary>
    /// Rebuilds the phone list and resets the vital values for the state stored in
    /// _lastScenarioState, then logs the change. States 0 to 7 all get the same three calls and the
    /// same vitals. States 1, 3 and 5 also make the assessment button interactable, and any other
    /// value, such as 8, only logs. It reads _lastScenarioState rather than the shared counter, so
    /// callers must store the new value first, as FixedUpdate does.
    /// </summary>
    public void OnScenarioStateChanged()
    {
        Debug.Log("Calling OnScenarioStateChanged");
        if (_lastScenarioState == 0)
        {
            // Clearing first means each state starts with exactly these three calls.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            // The assessment events push these values to the tablet and the overlay, so changing
            // them here changes what the player reads there.
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
        }
        else if (_lastScenarioState == 1)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
            _patientCanvasButtonAssessment.interactable = true;
        }
        else if (_lastScenarioState == 2)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
        }
        else if (_lastScenarioState == 3)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
            _patientCanvasButtonAssessment.interactable = true;
        }
        else if (_lastScenarioState == 4)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
        }
        else if (_lastScenarioState == 5)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
            _patientCanvasButtonAssessment.interactable = true;
        }
        else if (_lastScenarioState == 6)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
        }
        else if (_lastScenarioState == 7)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("smith_11_phone", "smith_11_phone", "Call Marie"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25", "smith_25", "Call the doctor"));
            _phoneManager.AddPhoneCall(new PhoneCall("smith_25b", "smith_25b", "Call Ward 5A"));
            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";
        }
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Scenario state changed to " + _lastScenarioState.ToString());
        Debug.Log("Setting Patient Animator Trigger state"+ _lastScenarioState.ToString());
    }

    /// <summary>
    /// Opens the safe: the phone object becomes visible, the safe interaction object is switched
    /// off, and the open animation and sound play. The openSafe event calls this only when the code
    /// is known.
    /// </summary>
    public void GenerateSafeValuable()
    {
        _patientPhoneObject.SetActive(true);
        _safeLogicObject.SetActive(false);
        _safeAnimator.SetTrigger("open");
        _safeSound.Play();
    }


    /// <summary>
    /// Only writes the shared counter. The phone list and vitals follow on the next FixedUpdate
    /// step, when the change is detected.
    /// </summary>
    public override void ChangeScenarioState(int state)
    {
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, state);
    }

    /// <summary>
    /// Checks only the infusion and the catheter, while the blood pressure and thermometer branches
    /// also need the bed alarm. Since Awake sets the bed alarm, both rules agree in this scenario.
    /// </summary>
    public override bool IsAssessmentPossible()
    {
        if (_finishedInfusion && _finishedCatheter)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes the angle as a string. Only "0", "20", "45" and "90" match. Any other string leaves
    /// every pillow hidden and both animators unchanged. A match sets the bed trigger named "bed"
    /// plus the angle, the patient animator's angle integer and the matching pillow.
    /// </summary>
    public override void SetBedRest(string angle)
    {
        _objectPillow0.SetActive(false);
        _objectPillow20.SetActive(false);
        _objectPillow45.SetActive(false);
        _objectPillow90.SetActive(false);
        if (angle == "0")
        {
            _bedAnimator.SetTrigger("bed0");
            _animatorPatient.SetInteger("angle", 0);
            _objectPillow0.SetActive(true);
        }
        else if (angle == "20")
        {
            _objectPillow20.SetActive(true);
            _bedAnimator.SetTrigger("bed20");
            _animatorPatient.SetInteger("angle", 20);
        }
        else if (angle == "45")
        {
            _objectPillow45.SetActive(true);
            _bedAnimator.SetTrigger("bed45");
            _animatorPatient.SetInteger("angle", 45);
        }
        else if (angle == "90")
        {
            _objectPillow90.SetActive(true);
            _bedAnimator.SetTrigger("bed90");
            _animatorPatient.SetInteger("angle", 90);
        }
    }

    /// <summary>
    /// Handles every GameEvent this scenario reacts to; other events fall through with no effect.
    /// Many branches only queue a TransitionManager process, and most of them log the action with
    /// the scenario clock.
    /// </summary>
    public override void EventStarted(GameEvent startedEvent)
    {
        if (startedEvent == GameEvent.washHands)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.washHands, "");
        }
        else if (startedEvent == GameEvent.patientInteraction_glucoseMeter)
        {
            // The glucose pen event must come first. Until _hasGlucoseStitch is set, the meter
            // shows a hint and records nothing.
            if (!_hasGlucoseStitch)
            {
                _scenarioManager.DisplayInformation("Make sure to use the injection pen first.");
                return;
            }

            // Every state shows the same literal text, but the tablet and the overlay get
            // _bloodGlucose, so the text and the field have to be changed together.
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
            else
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }

            _assessmentInterface.PutAvailableForType(AssessmentType.bloodGlucose, _bloodGlucose);
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.bloodGlucose, _bloodGlucose);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Blood glucose - 8 mmol/L");
            _patientHasBeenExamined = true;
        }
        else if (startedEvent == GameEvent.patientInteraction_bloodMeasurementDevice)
        {         
            // All three tasks must be done, or the patient refuses with smith_03. Oxygen
            // saturation is displayed but only the blood pressure reaches the tablet. States
            // outside 1 to 8 display no text but still push the value.
            if (_finishedBedAlarm && _finishedInfusion && _finishedCatheter)
            {
                if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
                {
                    _scenarioManager.DisplayInformation("Blood pressure: 140/85 mm/Hg");
                    _scenarioManager.DisplayInformation("Oxygen saturation = 99%");
                }
                Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Blood pressure");

                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, _bloodPressure);
                _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.bloodPressure, _bloodPressure);

                _patientHasBeenExamined = true;
            }
            else
            {
                _scenarioManager.StartDialogue("smith_03", _anchorPatient);
            }
        }
        else if (startedEvent == GameEvent.patientInteraction_thermometer)
        {
            // Same gate as the blood pressure branch. In states 1 to 8, each branch also rewrites
            // _temperature to 37.4 before it is formatted for the tablet and the log.
            if (_finishedBedAlarm && _finishedInfusion && _finishedCatheter)
            {
                if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f ;
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f ;
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f;
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f;
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f;
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f;
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f;
                }
                else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8)
                {
                    _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                    _temperature = 37.4f;
                }
                _assessmentInterface.PutAvailableForType(AssessmentType.temperature, _temperature.ToString()+ "?C");
                _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.temperature, _temperature.ToString() + "?C");
                _patientHasBeenExamined = true;

                Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked temperature - "+_temperature.ToString()+"?C" );
            }
            else
            {
                _scenarioManager.StartDialogue("smith_03", _anchorPatient);
            }
        }
        else if (startedEvent == GameEvent.scenario3_talkToAnna)
        {
            Debug.Log("Talking to Anna");
            // GameObject.Find needs an active object with this exact name; if there is none,
            // reading transform throws.
            Transform anchor = GameObject.Find("AnchorDialogueNurse").transform;
            _scenarioManager.StartDialogue("smith_11", anchor);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Started talking with Anna");
        }
        else if (startedEvent == GameEvent.useGlucosePen)
        {
            _hasGlucoseStitch = true;
        }
        else if (startedEvent == GameEvent.triedAssessmentButFailed)
        {
            _scenarioManager.StartDialogue("smith_03", _anchorPatient);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Tried assessment but Mr. Schmidt refused");
        }
        else if (startedEvent == GameEvent.backToTitle)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.backToTitle, "");
        }
        else if (startedEvent == GameEvent.patientInterface_talk)
        {
            Debug.Log("Talking to Patient");
            Transform anchor = GameObject.Find("AnchorDialoguePatient").transform;
            // Talk sequence: smith_02, smith_08, smith_09, then smith_28 on the fourth talk, which
            // also hides the talk button.
            if (_patientTalkState == 0)
            {
                _scenarioManager.StartDialogue("smith_02", anchor);
            }
            else if (_patientTalkState == 1)
            {
                _scenarioManager.StartDialogue("smith_08", anchor);
            }
            else if (_patientTalkState == 2)
            {
                _scenarioManager.StartDialogue("smith_09", anchor);
            }
            else
            {
                _objectButtonTalk.SetActive(false);
                _scenarioManager.StartDialogue("smith_28", anchor);
            }
            _patientTalkState++;
            _patientHasBeenExamined = true;

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Talked to patient");
        }
        else if (startedEvent == GameEvent.interaction_doorNursingRoom || startedEvent == GameEvent.goToNurseRoom)
        {
            // Both door branches play the door sound and update _playerLocationType, which
            // FixedUpdate uses to decide whether the timers run.
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _playerLocationType = PlayerLocationType.station;
            _scenarioManager.TeleportPlayerToNursingRoom();
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Moved to nurse room");
        }
        else if (startedEvent == GameEvent.interaction_doorPatientRoom || startedEvent == GameEvent.goToPatientRoom)
        {
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _playerLocationType = PlayerLocationType.patient;
            _scenarioManager.TeleportPlayerToMrJonesRoom();
            // The first entry into the patient room starts the scenario and refreshes calls and
            // vitals for the state already stored.
            if (!_startedScenario)
            {
                Debug.Log("Starting Scenario");
                _startedScenario = true;
                OnScenarioStateChanged();
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Moved to patient room");
        }
        else if (startedEvent == GameEvent.scenario3_unlockSafeInteraction)
        {
            _safeLogicObject.SetActive(true);
        }
        else if(startedEvent == GameEvent.scenario3_openSafe)
        {
            // The safe opens only if the knowsSafeCode game state variable is true. Otherwise a
            // message is shown and the failed try is logged.
            if(Singleton<GameStateVariableManager>.Instance.GetGameStateVariable(GameStateVariable.scenario3_knowsSafeCode))
            {
                GenerateSafeValuable();
                Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Opened safe");
            }
            else
            {
                _scenarioManager.DisplayInformation("Du hast keinen Code");
                Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Tried to open safe but didnt have code");
            }
        }
        else if (startedEvent == GameEvent.startScenario)
        {
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _scenarioManager.TeleportPlayerToNursingRoom();
        }
        else if (startedEvent == GameEvent.scenario3_finishedInfusion)
        {
            _finishedInfusion = true;
            // -4 delays the next complaint: counting restarts 4 s below zero, so it comes after
            // 104 s of counted time. When this event completes the last task, both timers go to 0
            // and the state becomes 1, which overrides the -4.
            _timerNoAction = -4f;
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            if (_finishedCatheter && _finishedBedAlarm && _finishedInfusion)
            {
                _timerNoAction = 0f;
                _timerNoAction2 = 0f;
                // Moves to state 1 from whatever state the first chain reached, so a pending
                // escalation there is dropped.
                ChangeScenarioState(1);
                Debug.Log("Finished Objects - Switching to State 1");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Attached infusion on drip stand");
        }
        else if (startedEvent == GameEvent.scenario3_finishedCatheter)
        {
            _finishedCatheter = true;
            _timerNoAction = -4f;
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            if (_finishedCatheter && _finishedBedAlarm && _finishedInfusion)
            {
                _timerNoAction = 0f;
                _timerNoAction2 = 0f;
                ChangeScenarioState(1);
                Debug.Log("Finished Objects - Switching to State 1");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Attached catheter on bed");
        }
        else if (startedEvent == GameEvent.scenario3_finishedBedAlarm)
        {
            _finishedBedAlarm = true;
            _timerNoAction = -4f;
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            // Unlike the other two task events, this one also plays smith_04 before the all-tasks
            // check.
            _scenarioManager.StartDialogue("smith_04", _anchorPatient);
            if (_finishedCatheter && _finishedBedAlarm && _finishedInfusion)
            {
                _timerNoAction = 0f;
                _timerNoAction2 = 0f;
                ChangeScenarioState(1);
                Debug.Log("Finished Objects - Switching to State 1");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Gave bed alarm to Mr. Schmidt");
        }
        else if (startedEvent == GameEvent.scenario3_checkMotoric)
        {
            // Each check event also marks the bed alarm done and zeroes _timerNoAction2, so any
            // examination restarts the second complaint cycle and, if the nurse was called, sends
            // her back.
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;
            _scenarioManager.StartDialogue("smith_06", _anchorPatient);
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked motorics");
        }
        else if (startedEvent == GameEvent.scenario3_checkWound)
        {
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked wound - Dressing is dry and clean");
        }
        else if (startedEvent == GameEvent.scenario3_checkSensorics)
        {
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;
            _scenarioManager.StartDialogue("smith_07", _anchorPatient);
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Sensorics - Mr. Schmidt wiggles his toes");
        }
        else if (startedEvent == GameEvent.scenario3_checkTemperature)
        {
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Temperature - "+_temperature.ToString()+"?C");
        }
        else if (startedEvent == GameEvent.scenario3_checkBloodFlow)
        {
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;
            _scenarioManager.DisplayInformation("skin tone; blood rushes back if pressed away on a toenail <2sec.");
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Bloodflow - skin tone; blood rushes back if pressed away on a toenail <2sec.");
        }
        else if (startedEvent == GameEvent.scenario3_checkPain)
        {
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;
            _scenarioManager.StartDialogue("smith_05", _anchorPatient);
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Pain");
        }
        else if (startedEvent == GameEvent.checkPulse)
        {
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;
            // The pulse comes from _pulse as set by OnScenarioStateChanged; it goes to the tablet,
            // the overlay and the log.
            _assessmentInterface.PutAvailableForType(AssessmentType.pulse, _pulse.ToString() + " bpm");
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
            }
            _assessmentInterface.PutAvailableForType(AssessmentType.pulse, _pulse.ToString() + "bpm");
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.pulse, _pulse.ToString() + "bpm");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Pulse - "+_pulse.ToString()+"bpm");
        }
        else if (startedEvent == GameEvent.scenario3_gavePatientValuable)
        {
            // Setting _hadValuableScenario as well means a hand-over before the request still
            // closes the incident, and the timed request at 240 s never fires.
            _solvedValuableScenario = true;
            _hadValuableScenario = true;
            _scenarioManager.StartDialogue("smith_19", _anchorPatient);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Gave patient his phone");
        }
        else if (startedEvent == GameEvent.scenario3_vomitCleanBedsheets)
        {
            // Each clean-up event hides its own button, sets its flag and lets CheckVomitState
            // decide whether the incident is over. The order of the three events does not matter.
            _objectButtonCleanBedsheets.SetActive(false);
            _vomitChangedBedsheets = true;
            _rendererHospitalBed.material = _normalMaterialBed;
            CheckVomitState();
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Cleaned bed sheets");
        }
        else if (startedEvent == GameEvent.scenario3_vomitCleanPatient)
        {
            _objectButtonCleanPatient.SetActive(false);
            _vomitHelpedCleanUp = true;
            _rendererSchmidtClothes.material = _normalMaterial;
            Debug.Log("Cleaned Mr Schmidt");
            CheckVomitState();

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Cleaned patient");
        }
        else if (startedEvent == GameEvent.scenario3_vomitDisposeBag)
        {
            _objectButtonDisposeBag.SetActive(false);
            _vomitDisposedSicknessBag = true;
            CheckVomitState();

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Disposed sickness bag");
        }
        else if (startedEvent == GameEvent.scenario3_vomitVomitToo)
        {
            // Places an instance of the vomit sound prefab at the patient anchor and queues the
            // back-to-title transition.
            GameObject instantiatedVomitSound = (GameObject)Instantiate(Resources.Load("Sounds/Vomit"));
            instantiatedVomitSound.transform.position = GetPatientAnchor().transform.position;
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.backToTitle, "");

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Vomited as well");
        }
        else if (startedEvent == GameEvent.scenario3_vomitNurseCall)
        {
            // The complaint that follows vomiting uses its own transition type, separate from
            // scenario3_nurseCall below.
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_vomitComplaint, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Mr. Schmidt called for colleague to complain");
        }
        else if (startedEvent == GameEvent.scenario3_nurseCall)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_complaint, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Mr. Schmidt called for colleague to complain");
        }

        else if (startedEvent == GameEvent.scenario3_start)
        {
            // Clears the queued transitions first, then marks the scenario started with the player
            // in the patient room and queues the nurse's move to the station.
            Singleton<TransitionManager>.Instance.ClearAll();
            Debug.Log("Scenario 3 is starting now");
            _startedScenario = true;
            _playerLocationType = PlayerLocationType.patient;
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
        }
        else if (startedEvent == GameEvent.scenario3_borrowToolEnd)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_borrowItemEnd, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Refused to give glucometer to colleague");
        }
        else if (startedEvent == GameEvent.scenario3_borrowToolEndAndRemove)
        {
            // Hiding the glucose measurement object is what takes the meter away; the transition
            // afterwards is the same as for the refusal.
            _glucoseMeasurementObject.SetActive(false);

            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_borrowItemEnd, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Gave glucometer to colleague");
        }
        else if (startedEvent == GameEvent.scenario3_gavePatientSicknessBag)
        {
            // The bag counts only in sub-state 0, after the nausea dialogue and before the 500 s
            // deadline. Before the incident or after vomiting, this event does nothing.
            if (_hadVomitScenario)
            {
                if (_vomitScenarioState == 0)
                {
                    _vomitScenarioState = 1;
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_vomits, "");
                    Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Mr. Schmidt vomited in bag");
                }
            }
        }
        else if (startedEvent == GameEvent.removeBlanket)
        {
            // Mirrors the blanket steps in Awake; both places drive the same two lists and rope
            // calls.
            _blanketObject.gameObject.SetActive(false);
            _objectBlanketFolded.SetActive(true);
            _blanketRemoved = true;

            _objectButtonRemoveBlanket.SetActive(false);
            _ropeManager.GenerateCatheter();
            _ropeManager.GenerateInfusion();
            foreach(GameObject gameObject in _objectToEnableAfterBlanketRemoval)
            {
                gameObject.SetActive(true);
            }

            foreach (GameObject gameObject in _objectToDisableAfterBlanketRemoval)
            {
                gameObject.SetActive(false);
            }

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Blanket was removed from patient");
        }
        else if (startedEvent == GameEvent.scenario3_vomitCallColleague)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_vomitMoveNurseToPatient, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Called for colleague");
        }
        else if (startedEvent == GameEvent.bedRest0)
        {
            // The beep plays at once, but the angle change itself is queued as a bedRest
            // transition; the log records the chosen angle.
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.bedRest0, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 0Ã‚Â°");
        }
        else if (startedEvent == GameEvent.bedRest20)
        {
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.bedRest20, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 20Ã‚Â°");
        }
        else if (startedEvent == GameEvent.bedRest45)
        {
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.bedRest45, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 45Ã‚Â°");
        }
        else if (startedEvent == GameEvent.bedRest90)
        {
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.bedRest90, "");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 90Ã‚Â°");
        }
    }

    /// <summary>
    /// Puts the vomit materials on the patient's clothes and on the bed. The clean-patient and
    /// clean-bedsheets events restore each one separately.
    /// </summary>
    public void GiveSchmidtVomitMaterial()
	{
        _rendererSchmidtClothes.material = _vomitMaterial;
        _rendererHospitalBed.material = _vomitMaterialBed;
        Debug.Log("Giving Schmidt Vomit Material");
    }
    /// <summary>
    /// Shows the interface for handling the vomit; CheckVomitState hides it again once the clean-up
    /// is complete.
    /// </summary>
    public void GiveSchmidtVomitFunctions()
    {
        _interfaceObjectHandleVomit.SetActive(true);
        Debug.Log("Giving Schmidt Vomit Functions");
    }

    /// <summary>
    /// TeleportNurseToStation calls this; it is the only code here that clears the flag.
    /// </summary>
    public void ResetNurseCheckingOnPlayer()
    {
        _nurseCheckingOnPlayer = false;
    }

    /// <summary>
    /// The vomit is handled only when its clean-up tasks are complete. In the bag states (1, 3, 5,
    /// 7) the sickness bag must also be disposed. In every other state, changing the sheets and
    /// cleaning the patient are enough. The nurse is sent back to the station only from states 5
    /// and 6, the states reached after smith_27.
    /// </summary>
    public void CheckVomitState()
    {
        // Example: the bag was given, then the sheets were changed and the patient cleaned, but
        // the bag was not disposed. State 5 stays open until the dispose event calls this again.
        if (_vomitScenarioState == 1 || _vomitScenarioState == 3 || _vomitScenarioState == 5 || _vomitScenarioState == 7)
        {
            if (_vomitChangedBedsheets && _vomitDisposedSicknessBag && _vomitHelpedCleanUp)
            {
                if (_vomitScenarioState == 5)
                {
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
                }
                _interfaceObjectHandleVomit.SetActive(false);
                _schmidtAnimator.SetTrigger("idle");
                _finishedVomitScenario = true;
                _vomitInterface.gameObject.SetActive(false);
                _actionInterface.gameObject.SetActive(true);
            }
        }
        else
        {
            // Sub-states 0, 2, 4, 6 and 8, and any other even or unlisted value, come here and
            // need no bag disposal.
            if (_vomitChangedBedsheets && _vomitHelpedCleanUp)
            {
                if (_vomitScenarioState == 6)
                {
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.scenario3_moveNurseToStation, "");
                }
                _finishedVomitScenario = true;
                _schmidtAnimator.SetTrigger("idle");
                _interfaceObjectHandleVomit.SetActive(false);
                _vomitInterface.gameObject.SetActive(false);
                _actionInterface.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Ended events need no handling in this scenario.
    /// </summary>
    public override void EventEnded(GameEvent endedEvent)
    {

    }

    /// <summary>
    /// Empty override of the base Update; this scenario's per-step logic lives in FixedUpdate.
    /// </summary>
    public override void Update()
    {

    }
}
