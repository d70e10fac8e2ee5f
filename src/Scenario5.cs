/*
 * Runs one nursing-training scenario, in which a numeric scenario state chooses the active phone
 * calls, vital signs, character poses, props and dialogues. The state lives in the shared
 * GameStateVariableManager counter. Player actions arrive as GameEvent values in EventStarted,
 * which logs them to the TrackingManager, starts dialogues, queues fade transitions or writes a
 * new state through ChangeScenarioState. FixedUpdate polls the counter, copies any change into
 * _lastScenarioState and calls OnScenarioStateChanged, so a new state takes effect on the next
 * physics tick rather than at the write. FixedUpdate also runs inactivity timers that make the
 * patient complain or fall, bring in a colleague, or repeat a purse hint. The public Make… and
 * …Transition methods move characters and props and set follow-up states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds on Scenario and uses its members _scenarioManager, _tabletController, _bedAnimator,
/// _animatorPatient, _blanketObject, the vital-sign fields, _playerLocationType and
/// _startedScenario. It overrides ChangeScenarioState, IsAssessmentPossible, EventStarted,
/// EventEnded, SetBedRest and Update.
/// </summary>
public class Scenario5 : Scenario
{
    //Daughter with attenders
    public Transform _daughterObjectStandingInWayDialogueAnchor;
    public Transform _daughterObjectStandingDialogueAnchor;
    public Transform _daughterObjectTableDialogueAnchor;
    public Transform _daughterObjectSittingBedDialogueAnchor;
    public Transform _objectDaughterNursingRoomDialogueAnchor;

    /// <summary>
    /// Action canvases and the mobilize button. The state4, state5, daughter-to-nurse-room, fall
    /// and back-to-bed paths switch them on and off together.
    /// </summary>
    public GameObject _objectCanvasActions;
    public GameObject _objectCanvasFallActions;
    public GameObject _objectButtonMobilize;
    public GameObject _objectCanvasMobilize;
    public GameObject _objectDaughterKneeling;

    public GameObject _objectDropzoneWheelchair;
    public GameObject _objectDropzoneWalkingAssistance;
    public GameObject _objectDropzoneShoes;
    /// <summary>
    /// Both lists are applied once in Awake and again by the removeBlanket event. Each entry is set
    /// active or inactive, and an empty list does nothing.
    /// </summary>
    public List<GameObject> _objectToEnableAfterBlanketRemoval = new List<GameObject>();
    public List<GameObject> _objectToDisableAfterBlanketRemoval = new List<GameObject>();

    /// <summary>
    /// Set true only when shoes are given before any fall. While it is true, every later pass
    /// through the state3 branch shows the mobilize button again.
    /// </summary>
    private bool _mobilityEnabled = false;

    /// <summary>
    /// Starts true and is set true again in Start. DaughterStepAwayTransition and the state4,
    /// state5, patientFell and nurseJuggle branches clear it. It decides which standing daughter
    /// model state3 shows and which daughter dialogue scenario5_daughterTalk starts.
    /// </summary>
    public bool _daughterInWay = true;

    public Radio _radio;

    /// <summary>
    /// Set only in MakePatientFall and never cleared here. It stops the idle timer from causing a
    /// second fall. It also sends shoes, walking aid, wheelchair and move-on-own actions to one
    /// fixed dialogue instead of their normal effect.
    /// </summary>
    private bool _patientDidFall = false;

    public GameObject _objectBlanketFlat;
    public GameObject _objectBlanketNormal;
    public GameObject _nursingRoomPhone;
    public AudioSource _nursingRoomhoneRingingSource;

    public GameObject _dropzonePurse;
    /// <summary>
    /// Gate for the purse timer in FixedUpdate. The deferred safe unlock sets it, and
    /// StartCantFindPurse clears it.
    /// </summary>
    private bool _searchingForPurse = false;

    public GameObject _interfaceObjectControls;
    public GameObject _patientRoomPhone;
    public AudioSource _patientPhoneRingingSource;
    public GameObject _interactableDoorNursingRoom;
    public GameObject _objectCharacterPatient;
    public BedRemote _bedRemote;
    public GameObject _objectButtonTalkToNurse;

    public GameObject _objectChair;

    public AlarmSystem _alarmSystem;

    public GameObject _patientPhoneObject;
    public GameObject _glucoseMeasurementObject;
    public GameObject _vomitInterface;
    public GameObject _actionInterface;
    public GameObject _objectButtonRemoveBlanket;

    public GameObject _objectDropzoneSicknessBag;
    public GameObject _objectDropzoneValuable;

    public GameObject _schmidtObject;
    public GameObject _objectBlanketFolded;


    //Variables for Scenario 5
    [SerializeField] GameObject _objectBorrowColleague;
    public bool _patientHasBeenExamined = false;
    public Transform _anchorPatient;
    public Transform _anchorBorrowColleague;
    public Transform _anchorNurse;
    public Transform _anchorDialogueBorrowColleague;

    public Transform _locationNurseNurseRoom;
    public Transform _locationNursePatientRoom;

    public Material _vomitMaterial;
    public Material _normalMaterial;
    public Material _vomitMaterialBed;
    public Material _normalMaterialBed;

    private bool _hangedDrainage = true;



    /// <summary>
    /// Request flag. UnlockSafeLogic sets it, and the next FixedUpdate consumes it, so the safe and
    /// purse objects are switched on during a physics tick rather than inside the event call.
    /// </summary>
    public bool _waitForUnlockingSafeLogic = false;
    public Animator _safeAnimator;
    public Animator _schmidtAnimator;
    public GameObject _objectButtonTalk;
    public GameObject _objectShoesStatic;
    public GameObject _objectShoesThrowable;
    public GameObject _objectWalkingAssistanceStatic;
    public GameObject _objectWalkingAssistanceStaticTable;
    public GameObject _objectWalkingAssistanceThrowable;
    public GameObject _objectWheelchairStatic;
    public GameObject _objectWheelchairStaticTable;
    public GameObject _objectWheelchairThrowable;
    public GameObject _objectFoodStatic;
    public GameObject _objectFoodStaticAtBed;
    public GameObject _objectFoodThrowable;
    public SkinnedMeshRenderer _rendererSchmidtClothes;
    public SkinnedMeshRenderer _rendererHospitalBed;
    public GameObject _safeLogicObject;
    /// <summary>
    /// While true, the infusion, catheter, bed alarm, temperature, pain and pulse events queue the
    /// transition that moves the nurse back to the station. Only TeleportNurseToStation clears it.
    /// </summary>
    public bool _nurseCheckingOnPlayer = false;
    /// <summary>
    /// Set once the state2 idle complaint has fired. The whole complaint block in FixedUpdate
    /// requires it to be false, so from then on no idle timer advances and no timer-driven
    /// complaint or fall can happen.
    /// </summary>
    public bool _state2Complained;
    /// <summary>
    /// Enable flags paired with second counters. Every counter grows by Time.deltaTime inside
    /// FixedUpdate, which there is the fixed time step. _timerNoAction covers normal states,
    /// _timerNoAction2 covers state2 and _timerNoAction3 covers the fall.
    /// </summary>
    public bool _timerNoActionEnabled = false;
    public float _timerNoAction = 0f;
    public bool _timerNoAction2Enabled = false;
    public float _timerNoAction2 = 0f;
    public bool _timerNoAction3Enabled = false;
    public float _timerNoAction3 = 0f;
    /// <summary>
    /// Alarm counter. It runs from the first entry into the patient room while the alarm is on and
    /// no dialogue plays. Past 119 seconds it brings in the colleague.
    /// </summary>
    public bool _timerNoActionAlarmEnabled = false;
    public float _timerNoActionAlarm = 0f;
    /// <summary>
    /// Purse counter. It runs after the safe is unlocked while the purse is still searched for, and
    /// past 120 seconds it forces the purse hint dialogue.
    /// </summary>
    public bool _timerNoActionPurseEnabled = false;
    public float _timerNoActionPurse = 0f;
    int _patientTalkState = 0;
    /// <summary>
    /// Escalation step of the idle timer. At 0 the patient has not complained since the last reset.
    /// At 1 a complaint has run, and at 2 a fall has been started. Example: 60 idle seconds at
    /// level 0 below state4 give level 1 and a complaint, and 60 more give the fall and level 2.
    /// Most assessment and hand-over events reset it to 0.
    /// </summary>
    public int _complainLevel = 0;
    public GameObject _daughterObjectStanding;
    public GameObject _daughterObjectSitting;
    public GameObject _daughterObjectStandingInWay;
    public AssessmentInterface _assessmentInterface;
    public GameObject _objectTablet;
    public Button _patientCanvasButtonAssessment;
    public bool _gotBriefing = false;
    public bool _dialogue8Played = false;
    public GameObject _startSpawn;
    public PhoneManager _phoneManager;
    /// <summary>
    /// Local copy of the shared scenario_state counter. FixedUpdate compares it each tick, and
    /// every branch and state check in this class reads this copy rather than the counter itself.
    /// </summary>
    public int _lastScenarioState;
    int _juggleCounter = 0;

    public GameObject _objectButtonCleanBedsheets;
    public GameObject _objectButtonCleanPatient;
    public GameObject _objectButtonDisposeBag;
    public GameObject _objectButtonControlFloor;
    public GameObject _objectButtonControlVorlage;

    public Scenario3RopeManager _ropeManager;

    public GameObject _buttonDialogue_state0_talk;
    public GameObject _buttonDialogue_state4_state5_talk_acceptReality;
    public GameObject _buttonDialogue_state4_state5_talk_tellTruth;
    public GameObject _buttonDialogue_state1_safeEmpty;
    public GameObject _buttonDialogue_state3_offerAssistance;
    public GameObject _objectDaughterPatientRoom;
    public GameObject _objectDaughterNursingRoom;
    public GameObject _objectDaughterPatientRoomTable;
    public GameObject _objectDaughterSittingBed;

    public Transform _objectSchmidtTransformSittingTable;
    public Transform _objectSchmidtTransformSittingTableWheelchair;
    public Transform _objectSchmidtTransformSittingBed;
    public Transform _objectSchmidtTransformNormalInBed;
    public Transform _objectSchmidtTransformFallen;

    public Scenario5RopeManager _scenario5RopeManager;

    /// <summary>
    /// Enable flag for the safe-empty dialogue button.
    /// </summary>
    public bool _buttonDialogue_state1_safeEmpty_enabled = false;
    public AudioSource _soundAlarm;

    bool _carriedSicknessBag = false;

    /// <summary>
    /// Task flags for the first care step. All three must be true before the switch to state1. The
    /// bed alarm flag is already set true in Awake and by several assessment events.
    /// </summary>
    bool _finishedCatheter = false;
    bool _finishedBedAlarm = false;
    bool _finishedInfusion = false;

    /// <summary>
    /// Vomit episode data. The sickness-bag event moves _vomitScenarioState from 0 to 1 only while
    /// _hadVomitScenario is true. CheckVomitState reads the state together with the cleanup flags
    /// below.
    /// </summary>
    bool _hadVomitScenario = false;
    int _vomitScenarioState = 0;

    bool _hadValuableScenario = false;
    bool _solvedValuableScenario = false;

    bool _hadBorrowIncident = false;

    bool _finishedVomitScenario = false;

    /// <summary>
    /// Cleanup steps of a vomit episode, each set by its own event. CheckVomitState needs different
    /// combinations of them depending on _vomitScenarioState.
    /// </summary>
    bool _vomitDisposedSicknessBag = false;
    bool _vomitHelpedCleanUp = false;
    bool _vomitChangedBedsheets = false;
    bool _vomitVomittedToo = false;

    /// <summary>
    /// Set on the first entry into the patient room. The idle timers for normal and fall states
    /// stay off until then, and in state0 it decides which dialogue the nurse starts.
    /// </summary>
    public bool _enteredRoomFirstTime = false;
    public GameObject _nurseDialogueAnchor;
    public GameObject _interfaceObjectHandleVomit;

    public GameObject _nurseObject;
    public Scenario5WagnerSitType _scenario5WagnerSitType;
    bool _isJuggling = false;
    public GameObject _objectPillow0;
    public GameObject _objectPillow20;
    public GameObject _objectPillow45;
    public GameObject _objectPillow90;
    /// <summary>
    /// Scenario state saved just before a fall. FallPatientBackToBed restores it. It is also
    /// compared with state3 to decide whether the daughter is part of the fall scene and which
    /// help-up dialogue runs.
    /// </summary>
    public int _beforeFallState;

    public PulseSystem _pulseSystemSchmidt;
    public AudioSource _safeSound;

    /// <summary>
    /// Awake runs before Start, so the phone manager and the start-up scene layout are ready when
    /// Start applies the first state branch.
    /// </summary>
    public void Awake()
    {
        _phoneManager = _scenarioManager.GetPhoneManager();
        // Offers five measurement types on the tablet for this scenario.
        _tabletController.AddAssessmentType(AssessmentType.bloodPressure);
        _tabletController.AddAssessmentType(AssessmentType.pulse);
        _tabletController.AddAssessmentType(AssessmentType.bloodGlucose);
        _tabletController.AddAssessmentType(AssessmentType.oxygenSaturation);
        _tabletController.AddAssessmentType(AssessmentType.temperature);

        // The scenario clock begins at 13:00:00. Tracking entries take their hour, minute and
        // second from the scenario manager.
        _startHour = 13;
        _startMinute = 0;
        _startSecond = 0;

        // The bed alarm counts as done from the outset. The three-flag check that leads to state1
        // therefore waits only on the catheter and the infusion.
        _finishedBedAlarm = true;

        _interfaceObjectControls.SetActive(false);
        // The scenario starts with the blanket already removed. These lines repeat what the
        // removeBlanket event does, so the same objects end up shown or hidden either way.
        _blanketObject.gameObject.SetActive(false);
        _objectBlanketFolded.SetActive(true);
        _blanketRemoved = true;
        _objectFoodStatic.SetActive(false);

        foreach (GameObject g in _objectToEnableAfterBlanketRemoval)
        {
            g.SetActive(true);
        }

        foreach (GameObject g in _objectToDisableAfterBlanketRemoval)
        {
            g.SetActive(false);
        }

        // Builds the bedside bed alarm through the rope manager before play starts.
        _scenario5RopeManager.GenerateBedBedsideAlarm();

        // All pillow variants are hidden and the bed angle parameter is 0 until SetBedRest shows
        // one pillow.
        _objectPillow0.SetActive(false);
        _objectPillow20.SetActive(false);
        _objectPillow45.SetActive(false);
        _objectPillow90.SetActive(false);
        _bedAnimator.SetInteger("angle", 0);
        // These dropzones stay hidden until later steps. The deferred safe unlock or
        // scenario3_unlockSafeInteraction shows the purse one, and MakeDaughterEnterRoom shows the
        // walking-aid and wheelchair ones.
        _dropzonePurse.SetActive(false);
        _objectDropzoneWalkingAssistance.SetActive(false);
        _objectDropzoneWheelchair.SetActive(false);
        _scenarioManager.TeleportPlayerToGameObject(_startSpawn);
        Debug.Log("Test");
    }

    /// <summary>
    /// Hides three of the dialogue buttons. The safe-empty and offer-assistance buttons keep their
    /// current state.
    /// </summary>
    public void DisableAllDialogueButtons()
    {
        _buttonDialogue_state0_talk.SetActive(false);
        _buttonDialogue_state4_state5_talk_acceptReality.SetActive(false);
        _buttonDialogue_state4_state5_talk_tellTruth.SetActive(false);

    }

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
    /// Copies position and Euler angles from the station marker. It also clears
    /// _nurseCheckingOnPlayer, so assessment events stop queueing the move-to-station transition.
    /// </summary>
    public void TeleportNurseToStation()
    {
        _nurseObject.transform.position = _locationNurseNurseRoom.position;
        _nurseObject.transform.eulerAngles = _locationNurseNurseRoom.eulerAngles;
            ResetNurseCheckingOnPlayer();
    }

    /// <summary>
    /// Places the nurse at the patient-room marker and leaves _nurseCheckingOnPlayer unchanged.
    /// </summary>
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
    /// Logs the action and then picks a state. If the patient has complained once (level 1), the
    /// juggling error state is chosen. Otherwise the nurseJuggle state is chosen, unless the last
    /// applied state already is nurseJuggle.
    /// </summary>
    public void PlayerJuggled()
    {
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Juggled in front of patient.");

        if (_complainLevel == 1)
        {
            ChangeScenarioState((int)Scenario5State.nurseJuggleError);
        }
        else
        {
            if (_lastScenarioState != (int)Scenario5State.nurseJuggle)
            {
                ChangeScenarioState((int)Scenario5State.nurseJuggle);
            }
        }
    }

    /// <summary>
    /// Only writes state2. The sitting pose, the vital signs and the hidden safe logic come from
    /// the state2 branch of OnScenarioStateChanged on the next tick.
    /// </summary>
    public void MakePatientSitAtBedSafe()
    {
        ChangeScenarioState((int)Scenario5State.state2);
    }

    /// <summary>
    /// Writes the new state, hides both patient-room daughter models and shows the nursing-room
    /// daughter. It then moves the player back to the start spawn and forces the nursing-room
    /// dialogue right away, without waiting for the next tick.
    /// </summary>
    public void MakeDaughterMoveToNurseRoomWithPlayer()
    {
        ChangeScenarioState((int)Scenario5State.daughtterTookPlayerToNurseRoom);
        _daughterObjectSitting.SetActive(false);
        _daughterObjectStanding.SetActive(false);
        _objectDaughterNursingRoom.SetActive(true);

        _scenarioManager.TeleportPlayerToGameObject(_startSpawn);
        _scenarioManager.ForceStartDialogue("schmidt2_33",_objectDaughterNursingRoomDialogueAnchor);
    }

    /// <summary>
    /// Swaps the static walking aid and wheelchair for throwable copies and shows their dropzones,
    /// so the player can hand them over. It then writes state3 and forces the daughter-arrival
    /// dialogue. The state3 branch skips that dialogue because it has already been played.
    /// </summary>
    public void MakeDaughterEnterRoom()
    {
        _objectWalkingAssistanceStatic.SetActive(false);
        _objectWalkingAssistanceThrowable.SetActive(true);
        _objectWheelchairStatic.SetActive(false);
        _objectWheelchairThrowable.SetActive(true);
        _objectDropzoneWalkingAssistance.SetActive(true);
        _objectDropzoneWheelchair.SetActive(true);

        ChangeScenarioState((int)Scenario5State.state3);
        _scenarioManager.ForceStartDialogue("schmidt2_18b", _anchorPatient);
    }

    /// <summary>
    /// Only queues a fade-in of the patient-falls transition type. The fall itself is applied in
    /// MakePatientFall.
    /// </summary>
    public void MakePatientFallTransition()
    {
        Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientFalls);
    }

    /// <summary>
    /// Writes patientFell, plays the fall animation and sets _patientDidFall. The fallen pose,
    /// blanket and dialogue follow from the patientFell branch on the next tick.
    /// </summary>
    public void MakePatientFall()
    {
        ChangeScenarioState((int)Scenario5State.patientFell);
        _schmidtAnimator.SetTrigger("fall");
        _patientDidFall = true;
    }


    /// <summary>
    /// Registers for events and applies the first scenario state.
    /// </summary>
    public void Start()
    {
        // Resets both shared counters, so a scenario that ran earlier does not carry its state
        // into this one.
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 0);
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario2_relativeState, 0);

        _scenarioManager.TeleportPlayerToGameObject(_startSpawn);
        _objectTablet.SetActive(true);

        _safeLogicObject.SetActive(false);

        // Starts the opening dialogue at the nurse anchor before the player has entered the
        // patient room.
        _scenarioManager.StartDialogue("schmidt2_0", _anchorNurse);

        // Registering with the EventManager is what routes GameEvent notifications to EventStarted
        // and EventEnded here.
        Singleton<EventManager>.Instance.RegisterObserver(this);

        // Both the counter and _lastScenarioState start at 0, so FixedUpdate sees no change. The
        // first branch is therefore applied here directly.
        OnScenarioStateChanged();

        _daughterInWay = true;
    }

    public Animator GetPatientAnimator()
    {
        return _schmidtAnimator;
    }

    /// <summary>
    /// Swaps the in-the-way daughter model for the standing one and clears _daughterInWay. Later
    /// passes through state3 and the daughter talk event keep this choice.
    /// </summary>
    public void DaughterStepAwayTransition()
    {
        _daughterObjectStandingInWay.SetActive(false);
        _daughterObjectStanding.SetActive(true);
        _daughterInWay = false;
    }

    /// <summary>
    /// Shows the colleague, plays the door sound and forces the colleague dialogue at its anchor.
    /// GameObject.Find must find an active object named SoundDoor, or the GetComponent call fails
    /// on null.
    /// </summary>
    public void ColleagueComesAfterTransition()
    {
        _objectBorrowColleague.SetActive(true);

        GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();

        _scenarioManager.ForceStartDialogue("schmidt2_60", _anchorDialogueBorrowColleague);
    }

    /// <summary>
    /// Hides the colleague and plays the door sound. ToggleAlarm flips the alarm, so it is called
    /// only while the alarm is on, which leaves it off either way.
    /// </summary>
    public void ColleagueLeavesAfterTransition()
    {
        _objectBorrowColleague.SetActive(false);
        GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();

        if(_alarmSystem.IsAlarmOn())
        {
            _alarmSystem.ToggleAlarm();
        }
    }

    /// <summary>
    /// Hides the sickness-bag dropzone so no further bag can be dropped.
    /// </summary>
    public void DisableDropzoneSicknessBag()
    {
        _objectDropzoneSicknessBag.SetActive(false);
    }

    /// <summary>
    /// Physics-tick loop. It applies the deferred safe unlock, detects state changes, and runs the
    /// purse, alarm and patient-idle timers in that order.
    /// </summary>
    public void FixedUpdate()
    {
        // Consumes the request from UnlockSafeLogic. The flag is cleared first, so the objects are
        // switched on and the purse timer is started only once per request.
        if(_waitForUnlockingSafeLogic)
        {
            _waitForUnlockingSafeLogic = false;
            Debug.Log("Unlocking Safe Logic now!");
            _safeLogicObject.SetActive(true);
            _dropzonePurse.SetActive(true);
            _searchingForPurse = true;
            _timerNoActionPurseEnabled = true;
        }

        // The shared counter may have been written by ChangeScenarioState anywhere in the game. A
        // difference from the local copy is the only trigger for OnScenarioStateChanged after
        // Start, so writing the same state again causes no re-run.
        if (_lastScenarioState != Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state))
        {
            _lastScenarioState = Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state);
            OnScenarioStateChanged();
        }

        // The purse timer advances only while the purse is searched for and no dialogue plays.
        // Dialogue time pauses the count without resetting it.
        if(_timerNoActionPurseEnabled  && _searchingForPurse && !_scenarioManager.IsInDialogue() && !_scenarioManager.IsInDialogue())
        {
            _timerNoActionPurse += Time.deltaTime;

            // Disabling the timer before forcing the dialogue makes this hint fire once. Example:
            // with a 0.02 s step it takes just over 6000 ticks of non-dialogue time.
            if(_timerNoActionPurse > 120f)
            {
                _timerNoActionPurseEnabled = false;
                _scenarioManager.ForceStartDialogue("schmidt2_17", _anchorPatient);
            }
        }

        // Counts only while the alarm is on and no dialogue plays. Turning the alarm off pauses
        // the count but keeps the time gathered so far.
        if(_timerNoActionAlarmEnabled && _alarmSystem.IsAlarmOn() && !_scenarioManager.IsInDialogue())
        {
            _timerNoActionAlarm += Time.deltaTime;

            // Past 119 seconds the timer disables itself and queues the colleague-comes
            // transition, so it triggers once per scenario run.
            if (_timerNoActionAlarm > 119f)
            {
                _timerNoActionAlarmEnabled = false;
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_colleagueComes);
            }
        }


        // The idle timers need a started scenario and a player standing in the patient room. Going
        // to the nursing room sets the station location and pauses all of them.
        if (_startedScenario)
        {
            if (_playerLocationType == PlayerLocationType.patient)
            {
                // The player setting is read from PlayerPrefs under the scenario1 complaint key.
                // Only the value 1 enables complaints, and PlayerPrefs.GetInt returns 0 for a
                // missing key, which turns them off.
                if (PlayerPrefs.GetInt(SettingsItem.settings_scenario1_patientComplains.ToString()) == 1 && _state2Complained == false)
                {

                    // state2 has its own counter and a single complaint. It needs no prior room
                    // entry, because this state is only reached after the player has acted in the
                    // room.
                    if (_lastScenarioState == (int)Scenario5State.state2)
                    {
                        _timerNoActionEnabled = true;

                        if (!_scenarioManager.IsInDialogue())
                        {
                            _timerNoAction2 += Time.deltaTime;

                        }

                        // Subtracting 60 keeps the overshoot. Setting _state2Complained ends this
                        // whole block, though, so the complaint dialogue fires once.
                        if (_timerNoAction2 >= 60f)
                        {
                            _timerNoAction2 -= 60f;
                            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Complained because of no action");
                            _state2Complained = true;
                            _scenarioManager.StartDialogue("schmidt2_17", _anchorPatient);
                        }
                    }
                    else if (_lastScenarioState != (int)Scenario5State.patientFell && _enteredRoomFirstTime)
                    {
                        // Any state other than state2 and the fall, once the player has entered
                        // the room at least once.
                        _timerNoActionEnabled = true;

                        if (!_scenarioManager.IsInDialogue())
                        {
                            _timerNoAction += Time.deltaTime;

                        }

                        // Every full 60 idle seconds gives one step of the complaint ladder.
                        // Events that reset the counter to 0 or -4 restart the minute.
                        if (_timerNoAction >= 60f)
                        {
                            _timerNoAction -= 60f;
                            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Complained because of no action");
                            // From level 1, and only while the patient has not fallen, the state
                            // is saved for restoring later and the fall transition is queued. The
                            // level becomes 2, after which further minutes only log.
                            if (_complainLevel > 0)
                            {
                                if (_complainLevel == 1 && !_patientDidFall)
                                {
                                    _beforeFallState = _lastScenarioState;
                                    MakePatientFallTransition();
                                    _complainLevel += 1;
                                }
                            }
                            else
                            {
                            
                                // Complaints happen only before state4. In state4 and later the
                                // level stays 0, so idle minutes are logged but cause nothing.
                                // This relies on the declaration order of Scenario5State.
                                if(_lastScenarioState < (int)Scenario5State.state4)
                                {
                                    _complainLevel += 1;
                                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientComplains);
                                }
                            }

                        
                        }
                    } else if (_lastScenarioState == (int)Scenario5State.patientFell && _enteredRoomFirstTime)
                    {
                        // While the patient lies fallen, a separate counter forces the
                        // fallen-patient prompt after 60 idle seconds.
                        _timerNoActionEnabled = true;

                        if (!_scenarioManager.IsInDialogue())
                        {
                            _timerNoAction3 += Time.deltaTime;

                        }

                        if (_timerNoAction3 >= 60f)
                        {
                            // Taking away 9999 leaves the counter near -9939, so the prompt does
                            // not repeat on its own. Any fall action resets it to 0 and opens a
                            // new 60-second window.
                            _timerNoAction3 -= 9999f;

                            _scenarioManager.ForceStartDialogue("schmidt2_43", _anchorPatient);
                        }
                    }

                }
            }
        }

    }

    /// <summary>
    /// Clearing _searchingForPurse stops the purse timer, so the hint started here is not repeated
    /// by FixedUpdate.
    /// </summary>
    public void StartCantFindPurse()
    {
        _searchingForPurse = false;
        _scenarioManager.ForceStartDialogue("schmidt2_17", _anchorPatient);
    }

    /// <summary>
    /// Puts the patient in the sitting-on-bed pose with the flat blanket and forces the sitting
    /// dialogue. It writes no scenario state.
    /// </summary>
    public void MakePatientSit()
    {
        _schmidtObject.transform.position = _objectSchmidtTransformSittingBed.position;
        _schmidtObject.transform.rotation = _objectSchmidtTransformSittingBed.rotation;
        _objectBlanketFlat.SetActive(true);
        _objectBlanketNormal.SetActive(false);
        _schmidtAnimator.SetTrigger("sitBed");
        Debug.Log("Make Patient Sit");
        _scenarioManager.ForceStartDialogue("schmidt2_34", _anchorPatient);
    }

    /// <summary>
    /// Makes the same scene changes as MakePatientSit, with the animator trigger set before the
    /// blanket swap, and ends in the same forced dialogue.
    /// </summary>
    public void MakePatientComplain()
    {
        _schmidtObject.transform.position = _objectSchmidtTransformSittingBed.position;
        _schmidtObject.transform.rotation = _objectSchmidtTransformSittingBed.rotation;
        _schmidtAnimator.SetTrigger("sitBed");
        _objectBlanketFlat.SetActive(true);
        _objectBlanketNormal.SetActive(false);
        _scenarioManager.ForceStartDialogue("schmidt2_34", _anchorPatient);
    }

    public GameObject GetPatientAnchor()
    {
        return _anchorPatient.gameObject;
    }

    /// <summary>
    /// Applies the scene for _lastScenarioState. Each handled branch clears the phone list and adds
    /// exactly four calls, so the phone offers only the current state's options. Vital-sign fields
    /// a branch does not set keep earlier values: blood glucose is first set in state4, and the
    /// pain scale only in state0 to state3. A state without a branch, such as the juggling error,
    /// only reaches the tracking log at the end.
    /// </summary>
    public void OnScenarioStateChanged()
    {
        Debug.Log("Calling OnScenarioStateChanged");
        // Initial state: normal vitals (pulse 72, 36.9 degrees, 140/85), the bed raised by the 45
        // trigger, the leg-pain pose and an enabled assessment button.
        if (_lastScenarioState == (int)Scenario5State.state0)
        {
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_11", "schmidt2_11", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_10", "schmidt2_10", "Anna anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_12", "schmidt2_12", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Labor anrufen"));

            _pulse = 72;
            _temperature = 36.9f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _painScale = "None";
            _bedAnimator.SetTrigger("bed45");
            _schmidtAnimator.SetTrigger("painLeg");

            _patientCanvasButtonAssessment.interactable = true;
        } else if(_lastScenarioState == (int)Scenario5State.state1)
        {

            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_11", "schmidt2_11", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_10", "schmidt2_10", "Anna anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_12", "schmidt2_12", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Labor anrufen"));

            _pulse = 72;
            _temperature = 36.9f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _painScale = "None";

            _patientCanvasButtonAssessment.interactable = true;

            _schmidtAnimator.SetTrigger("normal");
            _schmidtObject.transform.position = _objectSchmidtTransformNormalInBed.position;
            _schmidtObject.transform.rotation = _objectSchmidtTransformNormalInBed.rotation;
            _objectBlanketFlat.SetActive(false);
            _objectBlanketNormal.SetActive(true);

            Debug.Log("Starting Schmidt 2 Dialogue 13");
            _scenarioManager.ForceStartDialogue("schmidt2_13", _anchorPatient);

        }
        else if (_lastScenarioState == (int)Scenario5State.state2)
        {
            // The second and fourth calls play dialogues other than their first ids, and the pulse
            // rises to 88. The patient sits on the bed, and GenerateSafeValuable shows the phone
            // object and hides the safe logic until the unlock request.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_11", "schmidt2_11", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_10", "schmidt2_15", "Anna anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_12", "schmidt2_12", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_15", "schmidt2_16", "Labor anrufen"));

            _pulse = 88;
            _temperature = 36.9f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _painScale = "None";

            _schmidtObject.transform.position = _objectSchmidtTransformSittingBed.position;
            _schmidtObject.transform.rotation = _objectSchmidtTransformSittingBed.rotation;
            _objectBlanketFlat.SetActive(true);
            _objectBlanketNormal.SetActive(false);

            _schmidtAnimator.SetTrigger("sitBed");

            GenerateSafeValuable();

        }
        else if (_lastScenarioState == (int)Scenario5State.state3)
        {
            // Hides both standing daughter models and then shows the one that matches
            // _daughterInWay, so exactly one is visible whatever was shown before.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_19", "schmidt2_19", "Anna anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_12", "schmidt2_12", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_21", "schmidt2_21", "Labor anrufen"));

            _pulse = 72;
            _temperature = 36.9f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _painScale = "None";

            _daughterObjectStandingInWay.SetActive(false);
            _daughterObjectStanding.SetActive(false);

            if(_daughterInWay)
            {
                _daughterObjectStandingInWay.SetActive(true);
            }
            else
            {
                _daughterObjectStanding.SetActive(true);
            }

            // MakeDaughterEnterRoom already forces this dialogue. The check avoids a replay on
            // that path and on later re-entries, such as a return after a fall.
            if (!_scenarioManager.ContainsPlayedDialogue("schmidt2_18b"))
            {
                _scenarioManager.ForceStartDialogue("schmidt2_18b", _anchorPatient);
            }

            _objectButtonTalk.SetActive(false);

            // The mobilize button comes back only if shoes were given before a fall.
            if(_mobilityEnabled)
            {
                _objectButtonMobilize.SetActive(true);
            }

            _patientCanvasButtonAssessment.interactable = true;
        }
        else if (_lastScenarioState == (int)Scenario5State.state4)
        {
            // The patient sits at the table, the pulse is 88 and glucose is 8 mmol/L. The daughter
            // sits, mobilizing is closed and the action canvas is shown.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_27", "schmidt2_27", "Anna anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_29", "schmidt2_29", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Labor anrufen"));

            _pulse = 88;
            _temperature = 36.9f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";

            _daughterObjectStanding.SetActive(false);
            _daughterObjectSitting.SetActive(true);

            _objectButtonTalk.SetActive(false);

            if (!_scenarioManager.ContainsPlayedDialogue("schmidt2_26"))
            {
                _scenarioManager.ForceStartDialogue("schmidt2_26", _anchorPatient);
            }

            _daughterInWay = false;

            _objectButtonMobilize.SetActive(false);
            _objectCanvasMobilize.SetActive(false);
            _objectCanvasActions.SetActive(true);
            _objectDaughterSittingBed.SetActive(false);
        }
        else if (_lastScenarioState == (int)Scenario5State.state5)
        {
            // The daughter moves to the bed-side pose. Starting and ending the control-objects
            // event here sends it through the EventManager, with which this object registered in
            // Start. This shows the control and dialogue buttons handled in EventStarted.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_27", "schmidt2_27", "Anna anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_29", "schmidt2_29", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Labor anrufen"));

            _pulse = 72;
            _temperature = 36.9f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";

            if (!_scenarioManager.ContainsPlayedDialogue("schmidt2_26"))
            {
                _scenarioManager.ForceStartDialogue("schmidt2_26", _anchorPatient);
            }

            _objectButtonMobilize.SetActive(false);
            _objectCanvasMobilize.SetActive(false);
            _objectCanvasActions.SetActive(true);
            _daughterInWay = false;

            _daughterObjectSitting.SetActive(false);
            _objectDaughterSittingBed.SetActive(true);
            Singleton<EventManager>.Instance.StartEvent(GameEvent.scenario5_enableControlObjects);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.scenario5_enableControlObjects);
            _daughterObjectStanding.SetActive(false);
        }

        else if (_lastScenarioState == (int)Scenario5State.daughtterTookPlayerToNurseRoom)
        {
            // Vitals change to pulse 64 and 37.4 degrees. The nursing-room dialogue is started at
            // the nursing-room daughter anchor.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_27", "schmidt2_27", "Anna anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_29", "schmidt2_29", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Labor anrufen"));

            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";

            _objectButtonMobilize.SetActive(false);
            _objectCanvasMobilize.SetActive(false);
            _objectCanvasActions.SetActive(true);


            _scenarioManager.StartDialogue("schmidt2_33", _objectDaughterNursingRoomDialogueAnchor.transform);


        }
        else if(_lastScenarioState == (int)Scenario5State.patientFell)
        {
            // Fallen-patient scene: the phone order changes, the patient is placed at the fallen
            // marker and mobilizing closes.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_40", "schmidt2_40", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_41", "schmidt2_41", "Labor anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Station 5A anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_42", "schmidt2_42", "Anna anrufen"));

            _pulse = 64;
            _temperature = 37.4f;
            _bloodPressure = "140/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";

            _schmidtAnimator.SetTrigger("normal");
            _schmidtObject.transform.position = _objectSchmidtTransformFallen.position;
            _schmidtObject.transform.rotation = _objectSchmidtTransformFallen.rotation;
            _objectBlanketFlat.SetActive(true);
            _objectBlanketNormal.SetActive(false);
            _objectButtonMobilize.SetActive(false);
            _objectCanvasMobilize.SetActive(false);

            // Below state3 the daughter is not yet present. From state3 on she is replaced by her
            // kneeling model and her dialogue variant runs. Example: a fall from state4 takes the
            // second path.
            if (_beforeFallState < (int)Scenario5State.state3)
            {
                _scenarioManager.StartDialogue("schmidt2_38", _anchorPatient);
            }
            else
            {
                _scenarioManager.StartDialogue("schmidt2_53", _anchorPatient);
                _objectDaughterPatientRoom.SetActive(false);
                _daughterObjectStandingInWay.SetActive(false);
                _objectDaughterKneeling.SetActive(true);
            }

            _objectCanvasActions.SetActive(false);

            _daughterInWay = false;
        }

        else if (_lastScenarioState == (int)Scenario5State.nurseJuggle)
        {
            // Nurse-intervention scene: pulse 108 and 150/85. The nurse and the player are both
            // moved into the patient room before her dialogue is forced.
            _phoneManager.ClearAvailableCalls();
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_50", "schmidt2_50", "Arzt anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Labor anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("schmidt2_12", "schmidt2_12", "Station 5a anrufen"));
            _phoneManager.AddPhoneCall(new PhoneCall("", "", "Anna anrufen"));

            _pulse = 108;
            _temperature = 36.9f;
            _bloodPressure = "150/85 mm/Hg";
            _oxygenSaturation = "99%";
            _bloodGlucose = "8 mmol/L";

            TeleportNurseToPatient();
            _scenarioManager.TeleportPlayerToMrJonesRoom();

            if (_beforeFallState < (int)Scenario5State.state3)
            {
                _scenarioManager.ForceStartDialogue("schmidt2_49", _anchorNurse);
            }
            else
            {
                _scenarioManager.ForceStartDialogue("schmidt2_49", _anchorNurse);
            }

            _daughterInWay = false;
        }

        // Logged after every call, including states that no branch handles.
        Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(),
            "Scenario state changed to " + _lastScenarioState.ToString());
        Debug.Log("Setting Patient Animator Trigger state" + _lastScenarioState.ToString());
    }

    /// <summary>
    /// Only raises the request flag. The safe and purse objects are switched on at the next
    /// FixedUpdate.
    /// </summary>
    public void UnlockSafeLogic()
    {
        Debug.Log("Start Waiting for Safe Logic");
        _waitForUnlockingSafeLogic = true;
    }

    /// <summary>
    /// Moves the nurse to the patient and forces the forced-end dialogue at the patient anchor.
    /// </summary>
    public void GetAnnaForcedEnd()
    {
        TeleportNurseToPatient();
        _scenarioManager.ForceStartDialogue("schmidt2_54b",_anchorPatient);
    }

    /// <summary>
    /// Returns the nurse to the station, which also clears _nurseCheckingOnPlayer.
    /// </summary>
    public void BringBackNurseAfterTransition()
    {

        TeleportNurseToStation();
    }

    /// <summary>
    /// Moves the nurse to the patient and starts the false-alarm dialogue at the nurse's own
    /// dialogue anchor.
    /// </summary>
    public void GetAnnaFalseAlarmAfterTransition()
    {
        TeleportNurseToPatient();
        _scenarioManager.ForceStartDialogue("schmidt2_59", _nurseDialogueAnchor.transform);
    }

    /// <summary>
    /// Shows the patient's phone object and hides the safe logic. The safe becomes usable again
    /// only through the unlock request or scenario3_unlockSafeInteraction.
    /// </summary>
    public void GenerateSafeValuable()
    {
        _patientPhoneObject.SetActive(true);
        _safeLogicObject.SetActive(false);
    }

    /// <summary>
    /// Only writes the shared counter. OnScenarioStateChanged runs on the next FixedUpdate if the
    /// value differs from _lastScenarioState, and writing the current value has no effect.
    /// </summary>
    public override void ChangeScenarioState(int state)
    {
        Debug.Log("Changing Scenario State to State " + state.ToString());
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, state);
    }

    /// <summary>
    /// Puts the aids back as static objects and removes their throwables and dropzones. It serves
    /// the food at the bed, seats the patient on the bed and hides both standing daughters, then
    /// writes state5 and forces its dialogue.
    /// </summary>
    public void MakePatientSitAtBedWithFood()
    {
        _objectWalkingAssistanceThrowable.SetActive(false);
        _objectShoesStatic.SetActive(true);
        _objectWheelchairStatic.SetActive(true);
        _objectWalkingAssistanceStatic.SetActive(true);

        _objectShoesThrowable.SetActive(false);
        _objectWheelchairThrowable.SetActive(false);


        _objectFoodStaticAtBed.SetActive(true);
        _objectFoodThrowable.SetActive(false);
        _schmidtObject.transform.position = _objectSchmidtTransformSittingBed.position;
        _schmidtObject.transform.rotation = _objectSchmidtTransformSittingBed.rotation;
        _schmidtAnimator.SetTrigger("sitBed");
        _objectBlanketFlat.SetActive(true);
        _objectBlanketNormal.SetActive(false);

        _daughterObjectStanding.SetActive(false);
        _daughterObjectStandingInWay.SetActive(false);
        _objectDropzoneWalkingAssistance.SetActive(false);
        _objectDropzoneWheelchair.SetActive(false);



        ChangeScenarioState((int)Scenario5State.state5);
        _scenarioManager.ForceStartDialogue("schmidt2_26", _anchorPatient);

    }

    /// <summary>
    /// Seats the patient angrily at the table with the table food and the table daughter model. It
    /// clears the aids and dropzones and writes state4. The dialogue is started rather than forced.
    /// </summary>
    public void MakePatientSitAtTable()
    {
        _objectWalkingAssistanceThrowable.SetActive(false);
        _objectShoesStatic.SetActive(false);
        _objectShoesThrowable.SetActive(false);
        _objectWheelchairThrowable.SetActive(false);

        _objectFoodStatic.SetActive(true);
        _objectFoodStaticAtBed.SetActive(false);

        _objectFoodThrowable.SetActive(false);
        _objectDropzoneWalkingAssistance.SetActive(false);
        _objectDropzoneWheelchair.SetActive(false);
        _objectDaughterPatientRoom.SetActive(false);
        _objectDaughterPatientRoomTable.SetActive(true);
        _daughterObjectStandingInWay.SetActive(false);
        _daughterObjectStanding.SetActive(false);

        _schmidtObject.transform.position = _objectSchmidtTransformSittingTable.position;
        _schmidtObject.transform.rotation = _objectSchmidtTransformSittingTable.rotation;

        _objectBlanketFlat.SetActive(true);
        _objectBlanketNormal.SetActive(false);


        _schmidtAnimator.SetTrigger("sitAngry");
        ChangeScenarioState((int)Scenario5State.state4);
        _scenarioManager.StartDialogue("schmidt2_26", _anchorPatient);
    }

    /// <summary>
    /// True only when both the infusion and the catheter are done. The bed alarm flag plays no part
    /// here.
    /// </summary>
    public override bool IsAssessmentPossible()
    {
        if (_finishedInfusion && _finishedCatheter)
        {
            return true;
        } else
        {
            return false;
        }
    }

    /// <summary>
    /// Puts the patient back into the lying pose and forces the nurse's follow-up dialogue. It
    /// hides the kneeling daughter when she was part of the fall, restores the canvases and writes
    /// the saved state.
    /// </summary>
    public void FallPatientBackToBed()
    {
        _schmidtAnimator.SetTrigger("normal");
        _schmidtObject.transform.position = _objectSchmidtTransformNormalInBed.position;
        _schmidtObject.transform.rotation = _objectSchmidtTransformNormalInBed.rotation;
        _objectBlanketFlat.SetActive(false);
        _objectBlanketNormal.SetActive(true);

        _scenarioManager.ForceStartDialogue("schmidt2_49_2", _anchorNurse);

        if (_beforeFallState >= (int)Scenario5State.state3)
        {
            _objectDaughterKneeling.SetActive(false);
        }

        _objectButtonMobilize.SetActive(false);
        _objectCanvasMobilize.SetActive(false);
        _objectCanvasActions.SetActive(true);
        _objectCanvasFallActions.SetActive(false);

        // Writing _beforeFallState re-runs that state's branch on the next tick. Example: a fall
        // from state1 forces the state1 dialogue again, while a fall from state3 shows its
        // dialogue only if not yet played.
        ChangeScenarioState(_beforeFallState);
    }

    /// <summary>
    /// Handles each GameEvent through one if-else chain, so only the first matching branch runs for
    /// an event.
    /// </summary>
    public override void EventStarted(GameEvent startedEvent)
    {
        if (startedEvent == GameEvent.washHands)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.washHands);
        }
        else if (startedEvent == GameEvent.useGlucosePen)
        {
            _scenarioManager.DisplayInformation("You can now use the Glucometer");
            _hasGlucoseStitch = true;
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Used Glucose Pen");
        }
        else if (startedEvent == GameEvent.patientInteraction_glucoseMeter)
        {

            // While the patient lies fallen, the measurement devices start the fallen-patient
            // dialogue and measure nothing.
            if(_lastScenarioState == (int)Scenario5State.patientFell)
            {
                _scenarioManager.StartDialogue("schmidt2_39", _anchorPatient.transform);
                return;
            }

            // Without the pen step the meter only shows a hint and records no assessment.
            if (!_hasGlucoseStitch)
            {
                _scenarioManager.DisplayInformation("Make sure to use the injection pen first.");
                return;
            }
            // Every counter value shows the same text. The tablet and overlay use _bloodGlucose as
            // last set by a state branch.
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
            if (_lastScenarioState == (int)Scenario5State.patientFell)
            {
                _scenarioManager.StartDialogue("schmidt2_39", _anchorPatient.transform);
                return;
            }

            // The text lines appear only for counter values 1 to 8. For any other value only the
            // tablet entry and overlay show _bloodPressure.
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
        else if (startedEvent == GameEvent.patientInteraction_thermometer)
        {

            if (_lastScenarioState == (int)Scenario5State.patientFell)
            {
                _scenarioManager.StartDialogue("schmidt2_39", _anchorPatient.transform);
                return;
            }

            // For counter values 1 to 8, _temperature is raised to 37.4 before it is shown. At
            // counter 0 the overlay shows the value from the state branch, 36.9 in state0, and no
            // text line appears.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1)
            {
                _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                _temperature = 37.4f;
            }

            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                _scenarioManager.DisplayInformation("Temperature = 37.4?C");
                _temperature = 37.4f;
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

            _assessmentInterface.PutAvailableForType(AssessmentType.temperature, _temperature.ToString() + "?C");
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.temperature, _temperature.ToString() + "?C");
            _patientHasBeenExamined = true;
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked temperature - " + _temperature.ToString() + "?C");
        }

        else if (startedEvent == GameEvent.scenario5_makePatientSitOnBed)
        {
            // Queues the bed-with-food transition. goToState5 and scenario5_gaveFood queue the
            // same type.
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientSitsBedWithFood);

        }
        else if (startedEvent == GameEvent.scenario3_talkToAnna)
        {
            Debug.Log("Talking to Anna");
            // The nurse anchor is looked up by scene name each time, so an object named
            // AnchorDialogueNurse must be active.
            Transform anchor = GameObject.Find("AnchorDialogueNurse").transform;

            if (_lastScenarioState == (int)Scenario5State.state0)
            {
                // In state0, the player's first entry into the patient room changes which dialogue
                // the nurse gives.
                if(_enteredRoomFirstTime)
                {
                    _scenarioManager.StartDialogue("schmidt2_10", anchor);
                }
                else
                {
                    _scenarioManager.StartDialogue("schmidt2_56", anchor);
                }

            }
            else if (_lastScenarioState == (int)Scenario5State.state1)
            {
                _scenarioManager.StartDialogue("schmidt2_10", anchor);
            }
            else if (_lastScenarioState == (int)Scenario5State.state2)
            {
                _scenarioManager.StartDialogue("schmidt2_15", anchor);
            }
            else if (_lastScenarioState == (int)Scenario5State.state3)
            {
                _scenarioManager.StartDialogue("schmidt2_20", anchor);
            }
            else if (_lastScenarioState == (int)Scenario5State.state4)
            {
                _scenarioManager.StartDialogue("schmidt2_28", anchor);
            }
            else if (_lastScenarioState == (int)Scenario5State.state5)
            {
                _scenarioManager.StartDialogue("schmidt2_28", anchor);
            }
            else if (_lastScenarioState == (int)Scenario5State.patientFell)
            {
                // Once her intervention dialogue has been played it is offered again. Before that
                // the earlier call dialogue runs. The nurseJuggle branch follows the same rule.
                if(_scenarioManager.ContainsPlayedDialogue("schmidt2_49"))
                {
                    _scenarioManager.StartDialogue("schmidt2_49", anchor);
                }
                else
                {
                    _scenarioManager.StartDialogue("schmidt2_42", anchor);
                }
            }
            else if( _lastScenarioState == (int)Scenario5State.nurseJuggle)
            {
                if (_scenarioManager.ContainsPlayedDialogue("schmidt2_49"))
                {
                    _scenarioManager.StartDialogue("schmidt2_49", anchor);
                }
                else
                {
                    _scenarioManager.StartDialogue("schmidt2_42", anchor);
                }
            }

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Started talking with Anna");
        }
        else if (startedEvent == GameEvent.scenario5_controlFloor)
        {
            // Only hides its button, so the check can be done once.
            _objectButtonControlFloor.SetActive(false);
        }
        else if (startedEvent == GameEvent.scenario5_controlVorlage)
        {
            _objectButtonControlVorlage.SetActive(false);
            _scenarioManager.StartDialogue("schmidt2_30", _anchorPatient);
        }
        else if (startedEvent == GameEvent.scenario5_state4_state5_talk_acceptReality)
        {
            _buttonDialogue_state4_state5_talk_acceptReality.SetActive(false);
            _scenarioManager.StartDialogue("schmidt2_31", _anchorPatient);
        }
        else if (startedEvent == GameEvent.scenario5_state4_state5_talk_tellTruth)
        {
            _buttonDialogue_state4_state5_talk_tellTruth.SetActive(false);
            _scenarioManager.StartDialogue("schmidt2_32", _anchorPatient);
        }
        else if (startedEvent == GameEvent.backToTitle)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.backToTitle);
        }
        else if (startedEvent == GameEvent.scenario5_enableControlObjects)
        {
            // Shows the control interface and both truth dialogue buttons and hides the general
            // communication button. The state5 branch raises this event.
            _interfaceObjectControls.SetActive(true);
            _buttonDialogue_state4_state5_talk_acceptReality.SetActive(true);
            _buttonDialogue_state4_state5_talk_tellTruth.SetActive(true);
            _objectButtonCommunication.SetActive(false);
        }
        else if (startedEvent == GameEvent.patientInterface_talk)
        {
            Debug.Log("Talking to Patient");
            Transform anchor = GameObject.Find("AnchorDialoguePatient").transform;

            // Only state0 has a talk dialogue, but every state marks the patient as examined and
            // logs the talk.
            if (_lastScenarioState == (int)Scenario5State.state0)
            {
                _scenarioManager.StartDialogue("schmidt2_1", anchor);
            }

            _patientHasBeenExamined = true;
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Talked to patient");
        }
        else if (startedEvent == GameEvent.interaction_doorNursingRoom || startedEvent == GameEvent.goToNurseRoom)
        {
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            // Setting the station location pauses the patient idle timers in FixedUpdate.
            _playerLocationType = PlayerLocationType.station;
            _scenarioManager.TeleportPlayerToNursingRoom();
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Moved to nurse room");
        }
        else if (startedEvent == GameEvent.interaction_doorPatientRoom || startedEvent == GameEvent.goToPatientRoom)
        {
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _playerLocationType = PlayerLocationType.patient;
            _scenarioManager.TeleportPlayerToMrJonesRoom();

            // The alarm timer is enabled on the first entry only. Later entries leave it as it is.
            if(!_enteredRoomFirstTime)
            {
                _timerNoActionAlarmEnabled = true;
            }

            _enteredRoomFirstTime = true; 

            // The first entry starts the scenario, shows the talk-to-nurse button and re-applies
            // the current state branch now that the player is in the room.
            if (!_startedScenario)
            {
                _objectButtonTalkToNurse.SetActive(true);
                Debug.Log("Starting Scenario");
                _startedScenario = true;
                OnScenarioStateChanged();
            }

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Moved to patient room");
        }
        else if (startedEvent == GameEvent.scenario5_enableFood)
        {
            // Lets food be handed over and shows the shoes dropzone.
            _objectFoodThrowable.SetActive(true);
            _objectDropzoneShoes.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenario3_unlockSafeInteraction)
        {
            _dropzonePurse.SetActive(true);
            _safeLogicObject.SetActive(true);
        }
        else if (startedEvent == GameEvent.patientInterface_checkRespirationRate)
        {
            // Checking the respiration rate resets the complaint ladder and restarts the idle
            // minute.
            _complainLevel = 0;
            _timerNoAction = 0f;
        }
        else if (startedEvent == GameEvent.scenario5_fall_alarm)
        {
            // ToggleEmergency flips the emergency state. Only a press that leaves it on acts
            // further, so switching it off does nothing more.
            _alarmSystem.ToggleEmergency();

            if (_alarmSystem.IsEmergencyOn())
            {
                // From patientFell onward, which relies on the declaration order of
                // Scenario5State, the nurse intervenes and the fall prompt timer restarts. Earlier
                // states get the false-alarm visit instead.
                if (_lastScenarioState >= (int)Scenario5State.patientFell)
                {
                    ChangeScenarioState((int)Scenario5State.nurseJuggle);
                    _timerNoAction3 = 0f;
                }
                else
                {
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_getAnnaFalseAlarm);
                }
            }

        } else if (startedEvent == GameEvent.scenario5_fall_getNurse)
        {

            // Getting the nurse directly skips the alarm and goes straight to the intervention
            // state.
            ChangeScenarioState((int)Scenario5State.nurseJuggle);
            _timerNoAction3 = 0f;
        }
        else if (startedEvent == GameEvent.scenario5_fall_checkPain)
        {
            _scenarioManager.StartDialogue("schmidt2_45", _anchorPatient);
            // Each fall action resets _timerNoAction3 to 0, which restarts the 60-second prompt
            // window even after the prompt has already fired.
            _timerNoAction3 = 0f;
        }
        else if (startedEvent == GameEvent.scenario5_fall_panic)
        {
            _scenarioManager.StartDialogue("schmidt2_44", _anchorPatient);
            _timerNoAction3 = 0f;
        }
        else if (startedEvent == GameEvent.scenario5_fall_talk)
        {
            _scenarioManager.StartDialogue("schmidt2_46", _anchorPatient);
            _timerNoAction3 = 0f;
        }
        else if (startedEvent == GameEvent.scenario5_fall_checkBones)
        {
            _scenarioManager.StartDialogue("schmidt2_47", _anchorPatient);
            _timerNoAction3 = 0f;
        }
        else if (startedEvent == GameEvent.scenario5_fall_backToBed)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_fallPatientBackToBed);
            _timerNoAction3 = 0f;
        }
        else if ( startedEvent == GameEvent.scenario5_fall_helpUp)
        {
            // The help-up dialogue depends on whether the daughter was present when the fall
            // happened.
            if(_beforeFallState  < (int)Scenario5State.state3)
            {
                _scenarioManager.StartDialogue("schmidt2_48", _anchorPatient);

            }
            else
            {
                _scenarioManager.StartDialogue("schmidt2_55", _anchorPatient);
            }
            _timerNoAction3 = 0f;
        }
        else if(startedEvent == GameEvent.scenario5_end)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.backToTitle);
        }
        else if(startedEvent == GameEvent.scenario3_openSafe)
        {
            // Plays the safe's open animation and sound and starts the same dialogue as the
            // safe-empty button.
            _safeAnimator.SetTrigger("open");
            _safeSound.Play();
           
            _scenarioManager.StartDialogue("schmidt2_14", _anchorPatient);
        } else if (startedEvent == GameEvent.scenario5_state1_safeEmpty)
        {
            _scenarioManager.StartDialogue("schmidt2_14", _anchorPatient);
        }
        else if (startedEvent == GameEvent.startScenario)
        {
            // Moves the player to the nursing room with the door sound. The scenario itself starts
            // on the first entry into the patient room.
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _scenarioManager.TeleportPlayerToNursingRoom();
        }
        else if (startedEvent == GameEvent.scenario5_switchOffAlarm)
        {
            _alarmSystem.ToggleAlarm();
        }
        else if (startedEvent == GameEvent.scenario3_finishedInfusion)
        {
            // Setting -4 gives 64 seconds of non-dialogue time before the next idle complaint.
            // This branch does not reset _complainLevel.
            _finishedInfusion = true;
            _timerNoAction = -4;
            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
            }
            // The last of the three tasks to finish switches to state1. Because the bed alarm is
            // preset, catheter and infusion in either order are enough.
            if (_finishedCatheter && _finishedBedAlarm && _finishedInfusion)
            {

                _timerNoAction = 0f;
                _timerNoAction2 = 0f;

                ChangeScenarioState((int)Scenario5State.state1);
                Debug.Log("Finished Objects - Switching to State 1");

            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Attached infusion on drip stand");

        }
        else if (startedEvent == GameEvent.scenario3_finishedCatheter)
        {
            // Same pattern as the infusion branch. Completing all three tasks here also resets
            // _complainLevel before state1 is written.
            _finishedCatheter = true;
            _timerNoAction = -4;

            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
            }

            if (_finishedCatheter && _finishedBedAlarm && _finishedInfusion)
            {
                _timerNoAction = 0f;
                _timerNoAction2 = 0f;
                _complainLevel = 0;
                ChangeScenarioState((int)Scenario5State.state1);
                Debug.Log("Finished Objects - Switching to State 1");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Attached catheter on bed");
        }
        else if (startedEvent == GameEvent.scenario3_finishedBedAlarm)
        {
            _finishedBedAlarm = true;
            _timerNoAction = -4;

            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
            }

            // The bed alarm hand-over always starts its dialogue, whether or not the other tasks
            // are done.
            _scenarioManager.StartDialogue("smith_04", _anchorPatient);
            if (_finishedCatheter && _finishedBedAlarm && _finishedInfusion)
            {
                _timerNoAction = 0f;
                _timerNoAction2 = 0f;
                _complainLevel = 0;
                ChangeScenarioState((int)Scenario5State.state1);
                Debug.Log("Finished Objects - Switching to State 1");
            }
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Gave bed alarm to Mr. Schmidt");

        }
        else if (startedEvent == GameEvent.scenario3_checkMotoric)
        {
            // The motoric, wound, blood flow, pain and temperature checks also mark the bed alarm
            // as done, so any of them can satisfy that task.
            _finishedBedAlarm = true;
            _timerNoAction = 0f;
            _complainLevel = 0;
            _scenarioManager.StartDialogue("schmidt2_8", _anchorPatient);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked motorics");
        }
        else if (startedEvent == GameEvent.scenario5_activateFallActions)
        {
            // Shows the fall action canvas. scenario5_activateFallAction does the same.
            _objectCanvasFallActions.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenario3_checkWound)
        {
            _finishedBedAlarm = true;
            _timerNoAction = 0f;
            _complainLevel = 0;


            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked wound - Dressing is dry and clean");
        }
        else if (startedEvent == GameEvent.scenario3_checkSensorics)
        {
            _timerNoAction = 0f;
            _complainLevel = 0;

            if (_lastScenarioState == (int)Scenario5State.state0)
            {
                _scenarioManager.StartDialogue("schmidt2_9", _anchorPatient);
            }
            else if (_lastScenarioState == (int)Scenario5State.state1)
            {
                _scenarioManager.StartDialogue("schmidt2_9", _anchorPatient);
            }

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Sensorics - Mr. Schmidt wiggles his toes");

        } else if (startedEvent == GameEvent.scenario5_colleagueTurnsOffAlarm)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_colleagueLeaves);
        }
        else if (startedEvent == GameEvent.scenario5_gaveShoes)
        {
            _timerNoAction = 0f;
            _complainLevel = 0;

            // After a fall, giving shoes only plays the fixed dialogue. Before a fall it opens
            // mobilizing and records _mobilityEnabled for state3.
            if(_patientDidFall)
            {
                _scenarioManager.ForceStartDialogue("schmidt2_58", _anchorPatient);
            }
            else
            {
                _objectButtonMobilize.SetActive(true);
                _mobilityEnabled = true;
                _scenarioManager.ForceStartDialogue("schmidt2_57", _anchorPatient);
            }


            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Sensorics - Mr. Schmidt wiggles his toes");
        }
        else if (startedEvent == GameEvent.scenario5_gaveWalkingAssistance)
        {
            _timerNoAction = 0f;
            _complainLevel = 0;

            if (_patientDidFall)
            {
                _scenarioManager.ForceStartDialogue("schmidt2_58", _anchorPatient);
            }
            else
            { 
                _scenarioManager.ForceStartDialogue("schmidt2_23", _anchorPatient);
            }


            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Sensorics - Mr. Schmidt wiggles his toes");
        }
        else if (startedEvent == GameEvent.scenario5_gaveWheelchair)
        {
            _timerNoAction = 0f;
            _complainLevel = 0;

            if (_patientDidFall)
            {
                _scenarioManager.ForceStartDialogue("schmidt2_58", _anchorPatient);
            }
            else
            {
                _scenarioManager.ForceStartDialogue("schmidt2_24", _anchorPatient);
            }


            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Sensorics - Mr. Schmidt wiggles his toes");
        }
        else if(startedEvent == GameEvent.scenario5_fall_getAnnaForcedEnd)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientFallsGetAnnaForcedEnd);
        }
        else if (startedEvent == GameEvent.scenario5_makePatientFall)
        {
            // Level 2 keeps the idle timer from causing a second fall after this player-chosen
            // one.
            _beforeFallState = _lastScenarioState;
            MakePatientFallTransition();
            _complainLevel = 2;
        } else if (startedEvent == GameEvent.scenario5_makePatientMoveOnTheirOwn)
        {
            // Moving on their own causes a fall unless one has already happened. _complainLevel is
            // left unchanged here.
            if(_patientDidFall)
            {
                _scenarioManager.ForceStartDialogue("schmidt2_58", _anchorPatient);
            }
            else
            {
                _beforeFallState = _lastScenarioState;
                MakePatientFallTransition();

            }
           
        }
        else if (startedEvent == GameEvent.scenario5_gaveFood)
        {
            _timerNoAction = 0f;
            _complainLevel = 0;

            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientSitsBedWithFood);
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Sensorics - Mr. Schmidt wiggles his toes");
        }
        else if (startedEvent == GameEvent.goToState1)
        {
            // Jumps directly to state1. The later goTo events queue transitions instead of writing
            // a state.
            ChangeScenarioState((int)Scenario5State.state1);
        }
        else if (startedEvent == GameEvent.goToState2)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientSitsAtBedSafe);
        }
        else if (startedEvent == GameEvent.goToState3 || startedEvent == GameEvent.transitionToState3)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_daughterComes);
        }
        else if (startedEvent == GameEvent.goToState4)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientSitsTableWheelchair);
        }
        else if (startedEvent == GameEvent.goToState5)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_patientSitsBedWithFood);
        }
        else if (startedEvent == GameEvent.goToState6)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_daughterMovesWithPlayerToNurseRoom);
        }
        else if (startedEvent == GameEvent.scenario5_state4_enableWheelchair)
        {
            // Moves the wheelchair to the table and hides the bed-side aids and the chair.
            _objectWheelchairStaticTable.SetActive(true);
            _objectWheelchairStatic.SetActive(false);
            _objectWalkingAssistanceStatic.SetActive(false);
            _objectChair.SetActive(false);
        }
        else if (startedEvent == GameEvent.scenario5_daughterStepAway)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_daughterStepAway);
        }
        else if (startedEvent == GameEvent.scenario5_daughterTalk)
        {
            // The dialogue and anchor follow where the daughter stands.
            if(_daughterInWay)
            {
                _scenarioManager.StartDialogue("schmidt2_62", _daughterObjectStandingInWayDialogueAnchor);
            }
            else
            {
                _scenarioManager.StartDialogue("schmidt2_61", _daughterObjectStandingDialogueAnchor);
            }
            
        }
        else if (startedEvent == GameEvent.scenario5_daughterTalkTable)
        {
            _scenarioManager.StartDialogue("schmidt2_63", _daughterObjectTableDialogueAnchor);
        }
        else if (startedEvent == GameEvent.scenario5_daughterTalkBed)
        {
            _scenarioManager.StartDialogue("schmidt2_63", _daughterObjectSittingBedDialogueAnchor);
        }
        else if(startedEvent == GameEvent.scenario5_fall_bringBackNurse)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario5_fallBringBackNurse);
        }
        else if (startedEvent == GameEvent.scenario5_state4_enableWalkingAssistance)
        {
            // Moves the walking aid to the table and shows the static wheelchair again.
            _objectWalkingAssistanceStaticTable.SetActive(true);
            _objectWalkingAssistanceStatic.SetActive(false);
            _objectWheelchairStatic.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenario3_checkTemperature || startedEvent == GameEvent.patientInteraction_thermometer)
        {
            // Temperature check from the care step. During a fall it starts the fallen-patient
            // dialogue. Otherwise it marks the bed alarm done and resets only the state2 counter.
            if (_lastScenarioState == (int)Scenario5State.patientFell)
            {
                _scenarioManager.StartDialogue("schmidt2_39", _anchorPatient.transform);
                return;
            }
            _finishedBedAlarm = true;
            _timerNoAction2 = 0f;

            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
            }

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Temperature - " + _temperature.ToString() + "?C");
        }
        else if (startedEvent == GameEvent.scenario5_unlockSafeLogic)
        {
            UnlockSafeLogic();
        }
        else if (startedEvent == GameEvent.scenario3_checkBloodFlow)
        {
            // Shows the capillary refill text and marks the bed alarm done.
            _finishedBedAlarm = true;
            _timerNoAction = 0f;
            _scenarioManager.DisplayInformation("rosa Hautton, das Blut flie?t in < 2sec. zur?ck in das Nagelbett");

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Bloodflow - skin tone; blood rushes back if pressed away on a toenail <2sec.");
        }
        else if (startedEvent == GameEvent.scenario3_checkPain)
        {
            _finishedBedAlarm = true;
            _timerNoAction = 0f;
            _scenarioManager.StartDialogue("schmidt2_6", _anchorPatient);

            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
            }

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Pain");
        }
        else if (startedEvent == GameEvent.checkPulse)
        {
            // Pulse check. During a fall it starts the fallen-patient dialogue. Otherwise it
            // resets the state2 idle counter and shows _pulse as set by the current state branch,
            // for example 88 in state2.
            if (_lastScenarioState == (int)Scenario5State.patientFell)
            {
                _scenarioManager.StartDialogue("schmidt2_39", _anchorPatient.transform);
                return;
            }

            _timerNoAction2 = 0f;

            _assessmentInterface.PutAvailableForType(AssessmentType.pulse, _pulse.ToString() + " bpm");

            if (_nurseCheckingOnPlayer)
            {
                Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
            }

            _assessmentInterface.PutAvailableForType(AssessmentType.pulse, _pulse.ToString() + "bpm");
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.pulse, _pulse.ToString() + "bpm");
            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Assessment: Checked Pulse - " + _pulse.ToString() + "bpm");
        }
        else if (startedEvent == GameEvent.scenario3_gavePatientValuable)
        {
            _scenarioManager.StartDialogue("schmidt2_18", _anchorPatient);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Gave patient his Valuable");
        }
        else if (startedEvent == GameEvent.endDialogue)
        {
            // Every finished dialogue restarts the idle minute for normal states, so long talks
            // never lead to a complaint.
            _timerNoAction = 0f;
        }
        else if (startedEvent == GameEvent.scenario3_vomitCleanBedsheets)
        {
            // Each cleanup event hides its button, sets its flag and, for bed and patient,
            // restores the normal material. It then lets CheckVomitState decide whether the
            // episode is over.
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
            // Loads the vomit prefab from Resources, places it at the patient anchor and queues
            // the return to the title.
            GameObject vomit = Instantiate(Resources.Load<GameObject>("Sounds/Vomit"));
            vomit.transform.position = GetPatientAnchor().transform.position;
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.backToTitle);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Vomited as well");
        }
        else if (startedEvent == GameEvent.scenario3_vomitNurseCall)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_vomitComplaint);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Mr. Schmidt called for colleague to complain");
        }
        else if (startedEvent == GameEvent.scenario3_nurseCall)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_complaint);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Mr. Schmidt called for colleague to complain");
        }
        else if (startedEvent == GameEvent.scenario5_state0_talk)
        {
            _scenarioManager.StartDialogue("schmidt2_1", _anchorPatient);

        }
        else if (startedEvent == GameEvent.scenario5_state3_offerAssistance)
        {
            _scenarioManager.StartDialogue("schmidt2_25", _anchorPatient);
        }
        else if(startedEvent == GameEvent.scenario5_activateFallAction)
        {
            _objectCanvasFallActions.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenario3_start)
        {
            Singleton<TransitionManager>.Instance.ClearAll();
            Debug.Log("Scenario 3 is starting now");
            _startedScenario = true;
            _playerLocationType = PlayerLocationType.patient;
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
        }
        else if (startedEvent == GameEvent.scenario3_borrowToolEnd)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_borrowItemEnd);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Refused to give glucometer to colleague");
        }
        else if (startedEvent == GameEvent.scenario3_borrowToolEndAndRemove)
        {
            _glucoseMeasurementObject.SetActive(false);
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_borrowItemEnd);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Gave glucometer to colleague");
        }
        else if (startedEvent == GameEvent.scenario3_gavePatientSicknessBag)
        {


            // Only an episode marked by _hadVomitScenario reacts, and only from state 0. Moving to
            // 1 means a second bag causes no further vomiting.
            if (_hadVomitScenario)
            {
                if (_vomitScenarioState == 0)
                {
                    _vomitScenarioState = 1;
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_vomits);

                    Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Mr. Schmidt vomited in bag");
                }
            }

        }
        else if (startedEvent == GameEvent.removeBlanket)
        {
            // Hides the blanket, shows the folded one and applies both object lists, as Awake does
            // at start-up.
            _blanketObject.gameObject.SetActive(false);
            _objectBlanketFolded.SetActive(true);

            _blanketRemoved = true;

            foreach (GameObject g in _objectToEnableAfterBlanketRemoval)
            {
                g.SetActive(true);
            }

            foreach (GameObject g in _objectToDisableAfterBlanketRemoval)
            {
                g.SetActive(false);
            }

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Blanket was removed from patient");
        }
        else if (startedEvent == GameEvent.interaction_music)
        {
            _radio.Toggle();
        }
        else if (startedEvent == GameEvent.scenario3_vomitCallColleague)
        {
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_vomitMoveNurseToPatient);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Called for colleague");
        }
        else if (startedEvent == GameEvent.bedRest0)
        {
            // Each bed-rest event beeps and queues the transition type for its angle. The pillow
            // and animator changes are made in SetBedRest.
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.bedRest0);


            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 0°");
        }
        else if (startedEvent == GameEvent.bedRest20)
        {
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.bedRest20);


            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 20°");
        }
        else if (startedEvent == GameEvent.bedRest45)
        {
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.bedRest45);


            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 45°");
        }
        else if (startedEvent == GameEvent.bedRest90)
        {
            _bedRemote.PlayBeepSound();
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.bedRest90);

            Singleton<TrackingManager>.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(), _scenarioManager.GetSecond(), "Bedrest was set to 90°");
        }
    }

    /// <summary>
    /// Shows the patient-room daughter again and hides her kneeling model after the patient is
    /// helped up.
    /// </summary>
    public void HelpPatientUp()
    {
        _objectDaughterPatientRoom.SetActive(true);
        _objectDaughterKneeling.SetActive(false);
    }

    /// <summary>
    /// Applies a bed angle given as text.
    /// </summary>
    public override void SetBedRest(string angle)
    {

        // Hiding all pillows first leaves at most one visible. A string other than 0, 20, 45 or 90
        // leaves none visible and the animators unchanged.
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
    /// Swaps clothes and bed to their vomit materials. The clean-patient and clean-bedsheets events
    /// restore the normal ones separately.
    /// </summary>
    public void GiveSchmidtVomitMaterial()
    {
        _rendererSchmidtClothes.material = _vomitMaterial;
        _rendererHospitalBed.material = _vomitMaterialBed;
        Debug.Log("Giving Schmidt Vomit Material");
    }

    /// <summary>
    /// Shows the vomit handling interface. CheckVomitState hides it again when cleanup is complete.
    /// </summary>
    public void GiveSchmidtVomitFunctions()
    {
        _interfaceObjectHandleVomit.SetActive(true);
        Debug.Log("Giving Schmidt Vomit Functions");
    }

    public void ResetNurseCheckingOnPlayer()
    {
        _nurseCheckingOnPlayer = false;
    }

    /// <summary>
    /// Ends a vomit episode when its required cleanup is done.
    /// </summary>
    public void CheckVomitState()
    {
        // In states 2, 4 and 6 the bag must also be disposed of, and state 6 additionally sends
        // the nurse back to the station. Example: in state 4, changed sheets and a cleaned patient
        // are not enough until the bag is disposed of too.
        if (_vomitScenarioState == 2 || _vomitScenarioState == 4 || _vomitScenarioState == 6)
        {
            if (_vomitChangedBedsheets && _vomitDisposedSicknessBag && _vomitHelpedCleanUp)
            {
                if(_vomitScenarioState == 6)
                {
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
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
            // Any other state needs only sheets and patient cleanup, and state 5 also sends the
            // nurse back. The same interface swap then ends the episode.
            if (_vomitChangedBedsheets && _vomitHelpedCleanUp)
            {
                if (_vomitScenarioState == 5)
                {
                    Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0f, TransitionType.scenario3_moveNurseToStation);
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
    /// Nothing happens when an event ends. All reactions run when the event starts.
    /// </summary>
    public override void EventEnded(GameEvent endedEvent)
    {

    }

    /// <summary>
    /// Left empty. The per-tick work of this scenario runs in FixedUpdate.
    /// </summary>
    public override void Update()
    {

    }
}
