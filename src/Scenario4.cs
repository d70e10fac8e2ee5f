/*
 * Runs a simulated ward scenario as a numbered state machine. States run from -1, before the
 * player meets the patient, to 7. The current state lives in the scenario_state counter of
 * GameStateVariableManager. ChangeScenarioState only writes that counter. FixedUpdate notices when
 * the counter differs from _scenarioState, copies it over and calls RefreshScenarioState, which
 * sets the patient's vital signs, timer flags, dialogue choices and transition fade for that
 * state. EventStarted receives game events from EventManager: it records assessments, moves the
 * state forward on care actions and starts dialogues. After each dialogue ends, UpdateDialogues
 * rebuilds the dialogue options and phone calls from the played dialogues and the game-state
 * flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenario subclass that handles one patient case. Vital-sign fields such as _pulse, _temperature
/// and _ews, and _scenarioState, _scenarioManager and _tabletController, are not declared here and
/// are used as inherited members.
/// </summary>
public class Scenario4 : Scenario
{
    public GameObject _objectCharacterPatient;
    /// <summary>
    /// Receives every recorded reading through PutAvailableForType and is notified on each refresh
    /// through EarlyWarningScoreChanged. In state 6 its AllAssessmentsDone result is one of the two
    /// ways to reach state 7.
    /// </summary>
    public AssessmentInterface _assessmentInterface;

    public GameObject _objectPatientRoomTeleporter;
    
    /// <summary>
    /// Hidden together with the blanket object when the removeBlanket event arrives.
    /// </summary>
    public GameObject _blanketObjectCollider;
    /// <summary>
    /// RefreshScenarioState switches these flags. States 0 to 2 set the phase-3 flag. States 3 to 5
    /// set the phase-6 flag and clear phase 3. States 6 and 7 clear both.
    /// </summary>
    public bool _timerState3Enabled;
    public bool _timerState6Enabled;

    public float _timerState6;
    /// <summary>
    /// Preloaded to 460 when scenario4_startQuickPhase3Timer arrives, together with its enable
    /// flag.
    /// </summary>
    public float _timerState3;
    
    public bool _timerState3Triggered = false;
    public bool _timerState6Triggered = false;
    
    /// <summary>
    /// Reset to zero by ResetNoActionTimer.
    /// </summary>
    public float _timerNoAction;
    public bool _timerNoActionEnabled;
    /// <summary>
    /// Seconds counted in FixedUpdate while _timerFirstDialogueEnabled is set and no dialogue is
    /// running. Past 8 seconds in state -1, it starts the nurse introduction.
    /// </summary>
    public float _timerFirstDialogue;

    public bool _timerFirstDialogueEnabled;
    
    /// <summary>
    /// Each dropzone and throwable pair is joined by calling AddToDropzone when its matching use
    /// event arrives: useOxygenMask, useBloodPressureCuff or usePulseOximeter.
    /// </summary>
    public ThrowableDropzone _dropzoneOxygenMask;
    public WelnoroThrowable _throwableOxygenMask;
    
    public ThrowableDropzone _dropzoneBloodPressure;
    public WelnoroThrowable _throwableBloodPressure;
    
	public ThrowableDropzone _dropzoneOximeter;
    public WelnoroThrowable _throwableOximeter;

    /// <summary>
    /// Start hides the free-standing mask. scenario4_enable5LO2Mask shows it again. The copy on the
    /// patient is shown when useOxygenMask arrives.
    /// </summary>
    public GameObject _objectOxygenMask;
    public GameObject _objectOxygenMaskOnPatient;
    public GameObject _objectNurseSpawnerPatient;

    /// <summary>
    /// Set by the state 6 refresh. It counts only while no dialogue is running, and when it passes
    /// 60 seconds it requests state 7 and disarms itself.
    /// </summary>
    public bool _timerState7Enabled = false;
    public float _timerState7 = 0;

    /// <summary>
    /// Records which of the two state-3 actions has finished, so state 5 is reached whichever order
    /// they happen in. Suction first and then sitting upright in state 3 goes straight to 5.
    /// Sitting upright first goes to 4, and the later suction sees _finishedBedRest and requests 5.
    /// </summary>
    public bool _finishedOralCavitySuction;
    public bool _finishedBedRest;

    public List<GameObject> _objectsWithHumidifier = new List<GameObject>();
    /// <summary>
    /// Start and the move to the nursing room stop these sources, and entering the patient room
    /// plays them.
    /// </summary>
    public List<AudioSource> _patientAudios = new List<AudioSource>();

    public GameObject _objectDoctor;
    public GameObject _objectNurse;

    /// <summary>
    /// Switched on only through EnableBedUprightCollider.
    /// </summary>
    public GameObject _bedUprightCollider;

    /// <summary>
    /// Start hides both buttons. They appear only when scenario4_gotIntroduction arrives, after the
    /// nurse's introduction.
    /// </summary>
    public GameObject _objectButtonGoToPatientRoom;
    public GameObject _objectButtonTalkToNurse;

    /// <summary>
    /// Action buttons for the patient. Start hides all of them except the blanket button. Refreshes
    /// and enable events show them again, and each one is hidden when its action is done.
    /// </summary>
    public GameObject _objectButtonOralHygiene;
    public GameObject _objectButtonHandOnPatientsShoulder;
    public GameObject _objectButtonGivePatient5LO2WithMask;
    public GameObject _objectButtonIncreaseOxygenTo10L;
    public GameObject _objectButtonSuctionOralCavity;
    public GameObject _objectButtonRemoveBlanket;
    public GameObject _objectButtonPatientUpright;

    /// <summary>
    /// Two pillow objects handed out through GetState1Pillow and GetState2Pillow.
    /// </summary>
    public GameObject _state1Pillow;
    public GameObject _state2Pillow;

    public MaskManager _maskManager;

    /// <summary>
    /// Nurse-side dialogues are placed at this anchor, and patient-side dialogues at
    /// _anchorDialogue_patient.
    /// </summary>
    public Transform _dialogueAnchorNurse;

    public GameObject _objectGlassWater;

    /// <summary>
    /// Set by any assessment branch and by talking to the patient. Nothing here reads it.
    /// </summary>
    public bool _patientHasBeenExamined = false;

    public Button _buttonTabletShow;
    public GameObject _objectOxygenHumidifer;
    
    /// <summary>
    /// Holds the doctor calls on offer. Both RefreshScenarioState and UpdateDialogues clear it
    /// before UpdateDialogues adds calls again for the current state.
    /// </summary>
    public PhoneManager _phoneManager;
    public GameObject _objectTablet;
    public Transform _anchorDialogue_patient;
    
    public GameObject _startSpawn;
    
    /// <summary>
    /// Start calls GenerateInfusion on it once.
    /// </summary>
    public Scenario4RopeManager _ropeManager;

    public GameObject GetState1Pillow()
    {
        return _state1Pillow;
    }
    
    public GameObject GetState2Pillow()
    {
        return _state2Pillow;
    }
    
    /// <summary>
    /// Switches on _bedUprightCollider, which nothing else here activates.
    /// </summary>
    public void EnableBedUprightCollider()
    {
        _bedUprightCollider.SetActive(true);
    }

    /// <summary>
    /// Sets up the scene once: it resets the state to -1, hides most action buttons, prepares the
    /// tablet and the player position, starts the introduction timer and runs a first refresh. Then
    /// it registers for events.
    /// </summary>
    public void Start()
    {
        // Writes -1 to the shared counter. The direct assignment keeps _scenarioState equal to it,
        // so the first FixedUpdate finds no difference and does not refresh a second time.
        ChangeScenarioState(-1);
        _scenarioState = -1;

        // Only this button is null-checked here. Refresh state 6 and the useOxygenMask branch call
        // SetActive on it without a check.
        if(_objectButtonGivePatient5LO2WithMask != null){
            _objectButtonGivePatient5LO2WithMask.SetActive(false);
        }
        _objectButtonHandOnPatientsShoulder.SetActive(false);
        _objectButtonIncreaseOxygenTo10L.SetActive(false);
        _objectButtonOralHygiene.SetActive(false);
        _objectButtonSuctionOralCavity.SetActive(false);
        _objectButtonPatientUpright.SetActive(false);

        // When the settings_scenario3_glassWater preference is stored as 1, the glass of water is
        // hidden from the room.
        if (PlayerPrefs.GetInt(SettingsItem.settings_scenario3_glassWater.ToString()) == 1)
        {
            _objectGlassWater.SetActive(false);
        }

        GameStateVariableManager.Instance.SetGameStateCounter(GameStateCounter.scenario_state, -1);

        // Starts the bed animation through the "bedUp" trigger.
        _bedAnimator.SetTrigger("bedUp");
        // Registers six assessment types with the tablet, so those readings can later be recorded.
        _tabletController.AddAssessmentType(AssessmentType.pulse);
        _tabletController.AddAssessmentType(AssessmentType.temperature);
        _tabletController.AddAssessmentType(AssessmentType.bloodGlucose);
        _tabletController.AddAssessmentType(AssessmentType.bloodPressure);
        _tabletController.AddAssessmentType(AssessmentType.oxygenSaturation);
        _tabletController.AddAssessmentType(AssessmentType.respirationRate);
        _objectOxygenMask.SetActive(false);

        // Places the player at the start spawn, turned toward the nurse, so the introduction
        // happens in view.
        _scenarioManager.TeleportPlayerToGameObject(_startSpawn);
        LookAt(_objectNurse);
        
        _objectTablet.SetActive(true);

        // Starts the 8-second wait before the nurse introduction in FixedUpdate.
        _timerFirstDialogueEnabled = true;
        
        // These stay hidden until the nurse introduction ends with scenario4_gotIntroduction.
        _objectButtonGoToPatientRoom.SetActive(false);
        _objectButtonTalkToNurse.SetActive(false);

        _ropeManager.GenerateInfusion();

        // With the state at -1, no switch case matches and the vital signs are left as they were.
        // UpdateDialogues has no branch for -1, so it hides every option, the communication
        // buttons and the phone canvas. No fade plays because the state is not above 0.
        RefreshScenarioState();

        foreach (AudioSource pA in _patientAudios)
        {
            pA.Stop();
        }

        // Registers this instance with EventManager, whose started events arrive in EventStarted.
        EventManager.Instance.RegisterObserver(this);
    }

    public MaskManager GetMaskManager()
    {
        return _maskManager;
    }

    /// <summary>
    /// Returns the score string set by the last RefreshScenarioState. It is the empty or starting
    /// value until state 0 is applied.
    /// </summary>
    public override string GetEWS()
    {
        return _ews;
    }
    
    /// <summary>
    /// Applies _scenarioState, which FixedUpdate has just copied from the counter. It sets the
    /// vital signs, the current patient dialogue and the timer flags. Then it rebuilds the dialogue
    /// choices, notifies the assessment interface and, from state 1 on, plays the state transition
    /// fade.
    /// </summary>
    public void RefreshScenarioState()
    {
        _phoneManager.ClearAvailableCalls();
        // Each refresh is written to the tracking log with the scenario clock time.
        TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Changed scenario to state " + _scenarioState);
        // Only states 0 to 7 have cases. Any other value, such as -1, leaves every reading and
        // flag as it was.
        switch (_scenarioState)
        {
            // The starting readings, with an early warning score of 7. The phase-3 flag is set
            // here and in states 1 and 2.
            case 0:
                _temperature = 37.9f;
                _pulse = 110;
                _respirationRate = "26/min";
                _bloodPressure = "156/86";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "91%";
                _ews = "7";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_0.ToString();
                _timerState3Enabled = true;
                break;

            // Same readings as state 0 except a temperature of 37.5. The oral hygiene button is
            // offered unless the scenario4_didOralHygiene flag shows it was already done.
            case 1:
                _temperature = 37.5f;
                _pulse = 110;
                _respirationRate = "26/min";
                _bloodPressure = "156/86";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "91%";
                _ews = "7";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_0.ToString();
                _timerState3Enabled = true;
                /* Note: To save memory, check not repetitive on Update() */
                if(GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_didOralHygiene) == false)
                {
                    _objectButtonOralHygiene.SetActive(true);
                }

                break;

            // Same readings as state 1 with no extra buttons. States 0 to 2 share the
            // stroke_patient_state_0 dialogue.
            case 2:
                _temperature = 37.5f;
                _pulse = 110;
                _respirationRate = "26/min";
                _bloodPressure = "156/86";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "91%";
                _ews = "7";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_0.ToString();
                _timerState3Enabled = true;
                break;
            
            // The patient worsens: temperature 38.2, pulse 125, respiration 34/min, saturation 87%
            // and score 9. The phase-6 flag replaces the phase-3 one.
            case 3:
                _temperature = 38.2f;
                _pulse = 125;
                _respirationRate = "34/min";
                _bloodPressure = "160/90";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "87%";
                _ews = "9";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_3.ToString();
                _timerState6Enabled = true;
                _timerState3Enabled = false;
                break;
            
            // Same as state 3 except saturation rises to 90% and the patient dialogue changes.
            case 4:
                _temperature = 38.2f;
                _pulse = 125;
                _respirationRate = "34/min";
                _bloodPressure = "160/90";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "90%";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_4.ToString();
                _ews = "9";
                _timerState6Enabled = true;
                _timerState3Enabled = false;
                break;
            
            // Same readings as state 4. The hand-on-shoulder button is offered unless
            // scenario4_didPutHandOnShoulder is already set.
            case 5:
                _temperature = 38.2f;
                _pulse = 125;
                _respirationRate = "34/min";
                _bloodPressure = "160/90";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "90%";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_5.ToString();
                _ews = "9";
                _timerState6Enabled = true;
                _timerState3Enabled = false;

                if(GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_didPutHandOnShoulder) == false){
                    _objectButtonHandOnPatientsShoulder.SetActive(true);
                }
                break;
            
            // Saturation 92% and score 12. The 60-second timer toward state 7 is started here, and
            // the shoulder and 5L mask buttons are hidden.
            case 6:
                _temperature = 38.2f;
                _pulse = 125;
                _respirationRate = "34/min";
                _bloodPressure = "160/90";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "92%";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_6.ToString();
                _timerState6Enabled = false;
                _timerState3Enabled = false;
                _timerState7Enabled = true;
                _ews = "12";
                _objectButtonHandOnPatientsShoulder.SetActive(false);
                _objectButtonGivePatient5LO2WithMask.SetActive(false);
                break;
            
            // Final state: blood pressure falls to 90/56, pulse 130, respiration 36/min and
            // saturation 88%. Every state timer is switched off, so state 7 can only end through
            // the increase-oxygen event.
            case 7:
                _temperature = 38.4f;
                _pulse = 130;
                _respirationRate = "36/min";
                _bloodPressure = "90/56";
                _bloodGlucose = "12.3 mmol/L";
                _oxygenSaturation = "88%";
                _ews = "12";
                _currentPatientDialogue = DatabaseDialogues.stroke_patient_state_7.ToString();
                _timerState6Enabled = false;
                _timerState7Enabled = false;
                _timerState3Enabled = false;
                break;
        }
        
        // Runs after _scenarioState and the readings are set, because UpdateDialogues chooses its
        // options by _scenarioState.
        UpdateDialogues();
        
        // Lets the assessment interface pick up the new _ews value.
        _assessmentInterface.EarlyWarningScoreChanged();

        // States -1 and 0 get no fade. Every refresh for states 1 to 7 shows the notice and queues
        // the scenario4_stateTransition fade.
        if (_scenarioState > 0)
        {
            _scenarioManager.DisplayInformation("Should do transition");
            TransitionManager.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario4_stateTransition, "");
        }
    }
    
    public Animator GetPatientAnimator()
    {
        return _animatorPatient;
    }

    /// <summary>
    /// Per-step driver. It applies state changes written to the counter, keeps the patient
    /// communication button in step with the current patient dialogue and advances the two
    /// dialogue-gated timers. It also checks the state 6 exit condition.
    /// </summary>
    public void FixedUpdate()
    {
        // While T is held, every fixed step requests state 5. After the first sync, later requests
        // write the same value and cause no further refresh.
        if (Input.GetKey(KeyCode.T))
        {
            ChangeScenarioState(5);   
        }
        
        // State changes take effect here, one fixed step after ChangeScenarioState writes the
        // counter. For example, useWater in state 0 writes 3. The next step sees 0 ≠ 3, copies 3
        // into _scenarioState and refreshes, which gives 38.2 °C, pulse 125, the phase-6 flag and
        // new dialogue options.
        if (_scenarioState != GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state))
        {
            _scenarioState = GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state);
            _scenarioManager.DisplayInformation("Debug: Switching to state " + _scenarioState);
            RefreshScenarioState();
        }

        // When patient dialogues play once, the communication button is recomputed every step:
        // hidden once the current patient dialogue has played or when there is none, shown
        // otherwise. This can override what UpdateDialogues set.
        if (_playPatientDialoguesOnce && _objectButtonCommunication != null)
        {

            if (_scenarioManager.ContainsPlayedDialogue(_currentPatientDialogue))
            {
                if (_objectButtonCommunication.activeSelf)
                {
                    _objectButtonCommunication.SetActive(false);
                }
            }
            else if (_currentPatientDialogue == "")
            {
                _objectButtonCommunication.SetActive(false);
            }
            else
            {
                if (_objectButtonCommunication.activeSelf == false)
                {
                    _objectButtonCommunication.SetActive(true);
                }
            }
        } else if (_playPatientDialoguesOnce && _objectButtonCommunication == null)
        {
            Debug.Log("Scenario::Update() _playPatientDialogueOnce is set to true but there is no communication button assigned");
        }
        
        // Both timers count only while no dialogue is running, so time spent in a conversation
        // does not move the scenario forward.
        if(!_scenarioManager.IsInDialogue()){
            if(_scenarioState >= 0){
                if (_timerState7Enabled)
                {
                    _timerState7 += Time.deltaTime;

                    // Inside FixedUpdate, Time.deltaTime gives the fixed step length. With a 0.02
                    // s step, about 3000 steps outside dialogue bring the timer past 60 seconds,
                    // and then state 7 is requested once.
                    if (_timerState7 > 60f && _scenarioState >= 0)
                    {
                        _timerState7 = 0;
                        _timerState7Enabled = false;
                        ChangeScenarioState(7);
                    }
                }
            }

            if (_timerFirstDialogueEnabled)
            {
                _timerFirstDialogue += Time.deltaTime;

                // The introduction starts only while the state is still -1. The flag is cleared
                // when it fires, so it fires once.
                if (_timerFirstDialogue > 8f && _scenarioState == -1)
                {
                    _timerFirstDialogue = 0;
                    _timerFirstDialogueEnabled = false;
                    _scenarioManager.StartDialogue("stroke_nurse_introduction", _dialogueAnchorNurse, 0);
                }
            }
        }

        // The other way out of state 6: once the state 6 patient dialogue has played and the
        // assessment interface reports every assessment done, state 7 is requested.
        if (_scenarioState == 6)
        {
            if(_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.stroke_patient_state_6.ToString())){
                if(_assessmentInterface.AllAssessmentsDone()){
                    ChangeScenarioState(7);
                }
            }
        }
    }
    
    /// <summary>
    /// Only records the requested state in the shared counter and, in debug mode, shows it. The
    /// refresh happens on the next FixedUpdate. Until then, _scenarioState still holds the old
    /// value while the counter holds the new one.
    /// </summary>
    public override void ChangeScenarioState(int state)
    {
        GameStateVariableManager.Instance.SetGameStateCounter(GameStateCounter.scenario_state, state);
        
        if (_scenarioManager.IsDebug())
        {
            _scenarioManager.DisplayInformation("changing state to " + state);
        }
    }
    
    /// <summary>
    /// Receives started events. The first group of handlers, from pulse to talking, are separate
    /// ifs that read the shared counter. From the door events on, a single else-if chain follows
    /// that reads _scenarioState. Because one event value equals only one constant, each event runs
    /// at most one handler.
    /// </summary>
    public override void EventStarted(GameEvent startedEvent)
    {
        // Picks the pulse for the counter state: 110 in states 0 to 2, 125 in states 3 to 6 and
        // 130 in state 7. Any other state keeps the last _pulse.
        if (startedEvent == GameEvent.checkPulse)
        {
            if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 0){
                _scenarioManager.DisplayInformation("Pulse = 110 BPM");
                _pulse = 110;
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1){
                _scenarioManager.DisplayInformation("Pulse = 110 BPM");
                _pulse = 110;
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2){
                _scenarioManager.DisplayInformation("Pulse = 110 BPM");
                _pulse = 110;
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3){
                _scenarioManager.DisplayInformation("Pulse = 125 BPM");
                _pulse = 125;
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4){
                _scenarioManager.DisplayInformation("Pulse = 125 BPM");
                _pulse = 125;
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5){
                _scenarioManager.DisplayInformation("Pulse = 125 BPM");
                _pulse = 125;
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6){
                _scenarioManager.DisplayInformation("Pulse = 125 BPM");
                _pulse = 125;
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7){
                _scenarioManager.DisplayInformation("Pulse = 130 BPM");
                _pulse = 130;
            }

            // Every assessment and talking to the patient set this flag.
            _patientHasBeenExamined = true;

            // The recording sequence shared by several readings: store the value in the assessment
            // interface, show it in the overlay, press the overlay's add button and switch the
            // tablet to its assessment view. Then the reading is logged with the scenario clock.
            _assessmentInterface.PutAvailableForType(AssessmentType.pulse, _pulse.ToString());
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.pulse, _pulse.ToString() + "bpm");
            _scenarioManager.GetAssessmentInformationOverlay().ButtonAddClicked();
            _scenarioManager.GetTabletInterface().ShowViewAssessment();
            
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Pulse - " + _pulse + "bpm");
        }

        // The text and log entry follow the counter: 26 in states 0 to 2, 34 in states 3 to 6 and
        // 36 in state 7. The stored value comes from _respirationRate, which the last refresh set.
        if (startedEvent == GameEvent.patientInterface_checkRespirationRate)
        {
            if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 0){
                _scenarioManager.DisplayInformation("Resp. rate = 26 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 26 breaths/min");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1){
                _scenarioManager.DisplayInformation("Resp. rate = 26 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 26 breaths/min");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2){
                _scenarioManager.DisplayInformation("Resp. rate = 26 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 26 breaths/min");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3){
                _scenarioManager.DisplayInformation("Resp. rate = 34 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 34 breaths/min");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4){
                _scenarioManager.DisplayInformation("Resp. rate = 34 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 34 breaths/min");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5){
                _scenarioManager.DisplayInformation("Resp. rate = 34 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 34 breaths/min");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6){
                _scenarioManager.DisplayInformation("Resp. rate = 34 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 34 breaths/min");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7){
                _scenarioManager.DisplayInformation("Resp. rate = 36 breaths/min");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Respiration Rate - 36 breaths/min");
            }
            _patientHasBeenExamined = true;

            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.respirationRate, _respirationRate);
            _assessmentInterface.PutAvailableForType(AssessmentType.respirationRate, _respirationRate); 
            _scenarioManager.GetAssessmentInformationOverlay().ButtonAddClicked();
            _scenarioManager.GetTabletInterface().ShowViewAssessment();
        }

        // A glucose reading needs _hasGlucoseStitch, which only the useGlucosePen event sets.
        // Without it, the player is told to use the pen first.
        if (startedEvent == GameEvent.patientInteraction_glucoseMeter)
        {
            // Each listed counter state shows the same 12.3 reading. The stored and overlay values
            // come from _bloodGlucose.
            if (_hasGlucoseStitch)
            {
                if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 8){
                    _scenarioManager.DisplayInformation("Blood glucose = 12.3 mmol/L");
                }

                _assessmentInterface.PutAvailableForType(AssessmentType.bloodGlucose, _bloodGlucose);
                _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.bloodGlucose, _bloodGlucose);
                _scenarioManager.GetAssessmentInformationOverlay().ButtonAddClicked();
                _scenarioManager.GetTabletInterface().ShowViewAssessment();
                
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Glucose - 12.3 mmol/L");
                _patientHasBeenExamined = true;

                // Ends the glucose event once the reading is recorded. The missing-pen path leaves
                // the event open.
                EventManager.Instance.EndEvent(GameEvent.patientInteraction_glucoseMeter);
            }
            else{
                _scenarioManager.DisplayInformation("Make sure to use the injection pen first.");
            }
        }

        // Shows blood pressure and oxygen saturation together for the counter state but stores
        // only the blood pressure. The overlay and tablet view are not used for this reading.
        if (startedEvent == GameEvent.patientInteraction_bloodMeasurementDevice)
        {
            if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 0){
                _scenarioManager.DisplayInformation("blood pressure = 156/86");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "156/86");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 156/86");
                _scenarioManager.DisplayInformation("Oxygen saturation = 91%");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1){
                _scenarioManager.DisplayInformation("blood pressure = 156/86");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "156/86");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 156/86");
                _scenarioManager.DisplayInformation("Oxygen saturation = 91%");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2){
                _scenarioManager.DisplayInformation("blood pressure = 156/86");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "156/86");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 156/86");
                _scenarioManager.DisplayInformation("Oxygen saturation = 91%");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3){
                _scenarioManager.DisplayInformation("Blood pressure = 160/90");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "160/90");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 160/90");
                _scenarioManager.DisplayInformation("Oxygen saturation = 87%");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4){
                _scenarioManager.DisplayInformation("Blood pressure = 160/90");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "160/90");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 160/90");
                _scenarioManager.DisplayInformation("Oxygen saturation = 90%");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5){
                _scenarioManager.DisplayInformation("Blood pressure = 160/90");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "160/90");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 160/90");
                _scenarioManager.DisplayInformation("Oxygen saturation = 90%");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6){
                _scenarioManager.DisplayInformation("blood pressure = 160/90");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "160/90");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 160/90");
                _scenarioManager.DisplayInformation("Oxygen saturation = 92%");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7){
                _scenarioManager.DisplayInformation("blood pressure = 90/56");
                _assessmentInterface.PutAvailableForType(AssessmentType.bloodPressure, "90/56");
                TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Blood Pressure - 90/56");
                _scenarioManager.DisplayInformation("Oxygen saturation = 88%");
            }
            _patientHasBeenExamined = true;
        }

        // Unlocks the glucose reading for the rest of the scenario. Nothing here clears
        // _hasGlucoseStitch.
        if (startedEvent == GameEvent.useGlucosePen)
        {
            _scenarioManager.DisplayInformation("You can now use the Glucometer");
            
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Used glucose pen");

            _hasGlucoseStitch = true;
        }
        
        // Sets _temperature for the counter state: 37.9 in state 0, 37.5 in states 1 and 2, 38.2
        // in states 3 to 6 and 38.4 in state 7. Then it records the reading like the pulse.
        if (startedEvent == GameEvent.patientInteraction_thermometer)
        {
            if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 0)
            {
                _temperature = 37.9f;
                _scenarioManager.DisplayInformation("Temperature = 37.9°C");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1){
                _temperature = 37.5f;
                _scenarioManager.DisplayInformation("Temperature = 37.5°C");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2){
                _temperature = 37.5f;
                _scenarioManager.DisplayInformation("Temperature = 37.5°C");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3){
                _temperature = 38.2f;
                _scenarioManager.DisplayInformation("Temperature = 38.2°C");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4){
                _temperature = 38.2f;
                _scenarioManager.DisplayInformation("Temperature = 38.2°C");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5){
                _temperature = 38.2f;
                _scenarioManager.DisplayInformation("Temperature = 38.2°C");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6){
                _temperature = 38.2f;
                _scenarioManager.DisplayInformation("Temperature = 38.2°C");
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7){
                _temperature = 38.4f;
                _scenarioManager.DisplayInformation("Temperature = 38.4°C");
            }

            _assessmentInterface.PutAvailableForType(AssessmentType.temperature, _temperature + "°C");
            _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.temperature, _temperature + "°C");
            _scenarioManager.GetAssessmentInformationOverlay().ButtonAddClicked();
            _scenarioManager.GetTabletInterface().ShowViewAssessment();
            
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Assessment: Temperature - " + _temperature + "°C");	

            // The scenario4_state0_checkedTemperature flag is set whatever the current state is.
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_state0_checkedTemperature, true);

            _patientHasBeenExamined = true;

            EventManager.Instance.EndEvent(GameEvent.patientInteraction_thermometer);
        }
        
        // Starts the patient dialogue for the counter state. States 0 to 2 share
        // stroke_patient_state_0, and states 3 to 7 each have their own.
        if(startedEvent == GameEvent.patientInterface_talk){
            if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 0)
            {
                _scenarioManager.StartDialogue("stroke_patient_state_0", _anchorDialogue_patient, 0);
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1){
                _scenarioManager.StartDialogue("stroke_patient_state_0", _anchorDialogue_patient, 0);
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2){
                _scenarioManager.StartDialogue("stroke_patient_state_0", _anchorDialogue_patient, 0);
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3){
                _scenarioManager.StartDialogue("stroke_patient_state_3", _anchorDialogue_patient, 0);
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4){
                _scenarioManager.StartDialogue("stroke_patient_state_4", _anchorDialogue_patient, 0);
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5){
                _scenarioManager.StartDialogue("stroke_patient_state_5", _anchorDialogue_patient, 0);
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6){
                _scenarioManager.StartDialogue("stroke_patient_state_6", _anchorDialogue_patient, 0);
            }else if (GameStateVariableManager.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7){
                _scenarioManager.StartDialogue("stroke_patient_state_7", _anchorDialogue_patient, 0);
            }

            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Talked to patient");
            _patientHasBeenExamined = true;
        }
        
        // Moves the player to the nursing room. It plays the door sound, marks the player as at
        // the station, silences the patient audio and logs the move before teleporting.
        if (startedEvent == GameEvent.interaction_doorNursingRoom || startedEvent == GameEvent.goToNurseRoom)
        {
            // Finds the sound object by the name "SoundDoor" on every use. If no such object or
            // AudioSource exists, this line throws.
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _playerLocationType = PlayerLocationType.station;
            foreach (AudioSource pA in _patientAudios)
            {
                pA.Stop();
            }

            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Went to nurse room");
            
            _scenarioManager.TeleportPlayerToNursingRoom();
        }
        else if (startedEvent == GameEvent.interaction_doorPatientRoom || startedEvent == GameEvent.goToPatientRoom)
        {
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();

            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Went to patient room");
            
            _playerLocationType = PlayerLocationType.patient;

            foreach(AudioSource pA in _patientAudios){
                pA.Play();
            }

            _scenarioManager.TeleportPlayerToMrJonesRoom();
            
            // The first entry into the patient room is the only path here from -1 to state 0.
            if (_scenarioState == -1)
            {
                ChangeScenarioState(0);
            }
        }
        else if (startedEvent == GameEvent.scenario4_giveMrSmithWater)
        {
            _scenarioManager.StartDialogue("newstroke_water", _anchorDialogue_patient, 0);
        }
        else if (startedEvent == GameEvent.useWater)
        {
            if (_scenarioState == 0){
                ChangeScenarioState(3);
            }else if(_scenarioState == 1){
                ChangeScenarioState(3);
            }else if (_scenarioState == 2){
                ChangeScenarioState(3);
            }
            
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_didGiveWater, true);
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_gavePatientWater, true);

            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Gave water to patient");
        }
        else if (startedEvent == GameEvent.scenario4_give1gmIVParacetamol)
        {
            if (_scenarioState == 0){
                ChangeScenarioState(1);
            }else if(_scenarioState == 2){
                ChangeScenarioState(3);
            }

            _tabletController.DisableMedItem(MedType.paracetamol_iv_1gm);
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_didGiveParacetamol, true);

            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Gave 1gm of IV paracetamol to patient");
        }
        else if (startedEvent == GameEvent.scenario4_carryOutOralHygiene)
        {
            if (_scenarioState == 0)
            {
                ChangeScenarioState(2);
            }
            else if (_scenarioState == 1)
            {
                ChangeScenarioState(3);
            }
            _objectButtonOralHygiene.SetActive(false);
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_didOralHygiene, true);
            
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Carried out oral hygiene on patient");
        }
        else if (startedEvent == GameEvent.scenario4_putHandOnPatientsRightShoulder)
        {
            if (_scenarioState == 5)
            {
                ChangeScenarioState(5);
            }
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Put hands on patient's right shoulder");

            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_didPutHandOnShoulder, true);
        }
        else if(startedEvent == GameEvent.scenario4_sitPatientUpright){
            if (_scenarioState == 3)
            {
                if (_finishedOralCavitySuction)
                {
                    ChangeScenarioState(5);
                }
                else{
                    ChangeScenarioState(4);
                }
            }
            
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Sat patient upright");

            _finishedBedRest = true;
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_didSitPatientUpright, true);
        }
        else if (startedEvent == GameEvent.oxygenMaskDialogue)
        {
            _scenarioManager.StartDialogue("newstroke_oxygenMask", _anchorDialogue_patient, 0);
        }
        else if (startedEvent == GameEvent.useOxygenMask)
        {
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Gave patient oxygen mask");
            
            _throwableOxygenMask.AddToDropzone(_dropzoneOxygenMask);
            _objectOxygenMaskOnPatient.SetActive(true);
            
            if (_scenarioState == 5)
            {
                ChangeScenarioState(6);
            }
            _objectButtonGivePatient5LO2WithMask.SetActive(false);
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_didGive5LO2, true);
        }
        else if (startedEvent == GameEvent.scenario4_increateOxygenTo10L)
        {
            if (_scenarioState == 7)
            {
                EndScenario();
            }

            _objectButtonIncreaseOxygenTo10L.SetActive(false);
            GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_increasedOxygen, true);
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Increased oxygen to 10L");
        }
        else if(startedEvent == GameEvent.scenario4_enableSuctionOralCavity){
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_didSuctionOralCavity) == false)
            {
                _objectButtonSuctionOralCavity.SetActive(true);
            }
            EventManager.Instance.EndEvent(GameEvent.scenario4_enableSuctionOralCavity);
        }
        else if (startedEvent == GameEvent.scenario4_enableSitUp){
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_didSitPatientUpright) == false)
            {
                _objectButtonPatientUpright.SetActive(true);
            }
            EventManager.Instance.EndEvent(GameEvent.scenario4_enableSitUp);
        }
        else if (startedEvent == GameEvent.removeBlanket)
        {
            _blanketObject.gameObject.SetActive(false);
            _blanketObjectCollider.SetActive(false);
            _blanketRemoved = true;
            _objectButtonRemoveBlanket.SetActive(false);
        }
        else if (startedEvent == GameEvent.scenario4_startQuickPhase3Timer){
            _timerState3Enabled = true;
            _timerState3 = 460f;
        }
        else if (startedEvent == GameEvent.scenario4_didSuction)
        {
            _objectButtonSuctionOralCavity.SetActive(false);
            _finishedOralCavitySuction = true;
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(), _scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Did oral cavity suction");
            if (_finishedBedRest)
            {
                ChangeScenarioState(5);
            }
        }
        else if (startedEvent == GameEvent.scenario4_putOn5LO2Mask)
        {
            ChangeScenarioState(6);
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Did put on 5L O2 mask");
        }
        else if (startedEvent == GameEvent.scenario4_enable5LO2Mask)
        {
            _objectOxygenMask.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenario4_enableMouthHygiene)
        {
            _objectButtonOralHygiene.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenario4_enableIncrease10L)
        {
            _objectButtonIncreaseOxygenTo10L.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenario4_talkToCoordinator)
        {
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Talked to coordinator");
            if (_scenarioState == -1)
            {
                _scenarioManager.StartDialogue("stroke_nurse_introduction", _dialogueAnchorNurse, 0);
            }
            else if(_scenarioState == 0)
            {
                _scenarioManager.StartDialogue("stroke_nurse_state_0", _dialogueAnchorNurse, 0);
            }
            else if(_scenarioState == 1)
            {
                _scenarioManager.StartDialogue("stroke_nurse_state_1", _dialogueAnchorNurse, 0);
            }
            else if(_scenarioState == 2)
            {
                _scenarioManager.StartDialogue("stroke_nurse_state_2", _dialogueAnchorNurse, 0);
            }
            else if(_scenarioState == 3)
            {
                _scenarioManager.StartDialogue("stroke_nurse_state_3", _dialogueAnchorNurse, 0);
            }
            else if(_scenarioState == 7)
            {
                _scenarioManager.StartDialogue("stroke_nurse_state_7", _dialogueAnchorNurse, 0);
            }else{
                _scenarioManager.DisplayInformation("The coordinator is busy right now.");
            }
        }
        else if (startedEvent == GameEvent.scenario4_suctionPatientsOralCavity)
        {
            _scenarioManager.StartDialogue("stroke_patient_state_4", _anchorDialogue_patient, 0);
        }
        else if(startedEvent == GameEvent.checkedPrescriptiohChart)
        {
            _scenarioManager.GetTabletInterface().AddMedItemIfNotAvailable(MedType.paracetamol_iv_1gm);
        }
        else if (startedEvent == GameEvent.scenario4_sitPatientUprightStarted)
        {
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Started sitting patient upright");
            _objectButtonPatientUpright.SetActive(false);
            _scenarioManager.StartDialogue("stroke_patient_sit_up", _anchorDialogue_patient, 0);
        }
        else if (startedEvent == GameEvent.scenario4_sitPatientUprightNurseComes)
        {
            TransitionManager.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.scenario4_sitPatientUprightNurseComes, "");
        }
        else if (startedEvent == GameEvent.scenario4_gotIntroduction){

            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Got introduction by nurse");

            _objectButtonGoToPatientRoom.SetActive(true);
            _objectButtonTalkToNurse.SetActive(true);
            EventManager.Instance.EndEvent(GameEvent.scenario4_gotIntroduction);
        }
        else if(startedEvent == GameEvent.washHands)
        {

            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Washed hands");
            _handsWashed = true;
            TransitionManager.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.effect,"");
        }
        else if (startedEvent == GameEvent.endDialogue)
        {
            UpdateDialogues();
        }else if(startedEvent == GameEvent.scenario4_state0AskedPatientHowHeFeels){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked patient how he feels");
            _scenarioManager.StartDialogue("stroke_patient_state_0", _anchorDialogue_patient, 0);
        }
        
        else if(startedEvent == GameEvent.scenario4_state0_reportPatientsStateToNurseDialogue2){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported patient's state to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_2", _dialogueAnchorNurse, 0);
        }
        else if(startedEvent == GameEvent.scenario4_state0_reportPatientsStateToNurseDialogue3){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported patient's state to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_3", _dialogueAnchorNurse, 0);
        }
        else if(startedEvent == GameEvent.scenario4_state0_reportPatientsEWSToNurse){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported patient's EWS to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_4", _dialogueAnchorNurse, 0);
        }
        else if(startedEvent == GameEvent.scenario4_state0_askNurseCanGiveWaterDialogue6){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked nurse if water can be given to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_6", _dialogueAnchorNurse, 0);
        }
        else if(startedEvent == GameEvent.scenario4_state0_askNurseCanGiveWaterDialogue7){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked nurse if water can be given to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_7", _dialogueAnchorNurse, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state0_askPatientHowHeIsFeeling){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked patient how he is feeling");
            _scenarioManager.StartDialogue("stroke_patient_state_0", _anchorDialogue_patient, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state2_reportPatientsStateToNurseDialogue16){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported patient's state to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_16", _dialogueAnchorNurse, 0);
        }
        else if(startedEvent == GameEvent.scenario4_state2_reportPatientsStateToNurseDialogue17){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported patient's state to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_17", _dialogueAnchorNurse, 0);
        }
        else if(startedEvent == GameEvent.scenario4_state2_reportPatientsEWSToNurseDialogue18){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked patient's EWS to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_18", _dialogueAnchorNurse, 0);
        }
        else if(startedEvent == GameEvent.scenario4_state2_reportPrescribedParacetamolDialogue19){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported prescribed paracetamol to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_19", _dialogueAnchorNurse, 0);
        }

        // State 1

        else if(startedEvent == GameEvent.scenario4_state1AskNurseCanGiveWaterDialogue6){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked nurse if water can be given to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_6", _dialogueAnchorNurse, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state1AskNurseCanGiveWaterDialogue7){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked patient if water can be given to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_7", _dialogueAnchorNurse, 0);
        }

        // Dialogues

        else if(startedEvent == GameEvent.scenario4_state0_reportParacetamolPrescriptionToNurse){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported paracetamol prescription to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_5", _dialogueAnchorNurse, 0);
        }

        // State 3

        else if(startedEvent == GameEvent.scenario4_state3_communicateToPatientDialogue20){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Communicated to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_20", _anchorDialogue_patient, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state3_callNurseFinnForHelpDialogue22){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Called nurse Finn for help");
            _scenarioManager.StartDialogue("newstroke_dialogue_22", _dialogueAnchorNurse, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state3_callNurseFinnForHelpDialogue23){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Called nurse Finn for help");
            _scenarioManager.StartDialogue("newstroke_dialogue_23", _dialogueAnchorNurse, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state3_communicateToPatientDialogue21){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Communicated to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_21", _anchorDialogue_patient, 0);
        }

        // State 5

        else if(startedEvent == GameEvent.scenario4_state5_communicateToPatientDialogue26){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Communicated to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_26", _anchorDialogue_patient, 0);
        }

        // State 6

        else if(startedEvent == GameEvent.scenario4_state6_communicateToPatientDialogue28){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Communicated to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_28", _anchorDialogue_patient, 0);
        }

        // State 7

        else if(startedEvent == GameEvent.scenario4_state7_reportEWSToNurseFinnDialogue30){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Reported EWS to nurse");
            _scenarioManager.StartDialogue("newstroke_dialogue_30", _dialogueAnchorNurse, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state7_askNurseFinnForHelpDialogue31){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked nurse Finn for help");
            _scenarioManager.StartDialogue("newstroke_dialogue_31", _dialogueAnchorNurse, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state7_communicateToPatientDialogue29){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Communicated to patient");
            _scenarioManager.StartDialogue("newstroke_dialogue_29", _anchorDialogue_patient, 0);
        }

        else if(startedEvent == GameEvent.scenario4_state7_askNurseFinnForHelpDialogue32){
            TrackingManager.Instance.AddAction(_scenarioManager.GetHour(),_scenarioManager.GetMinute(),_scenarioManager.GetSecond(),"Asked nurse Finn for help");
            _scenarioManager.StartDialogue("newstroke_dialogue_32", _dialogueAnchorNurse, 0);
        }

        else if(startedEvent == GameEvent.thermometerDialogue){
            // These three dialogues and the two dropzone hookups below are placed at the patient
            // anchor or dropzone. They do not depend on the state.
            _scenarioManager.StartDialogue("newstroke_thermometer", _anchorDialogue_patient, 0);
        }
        else if(startedEvent == GameEvent.useBloodPressureCuff){
            _throwableBloodPressure.AddToDropzone(_dropzoneBloodPressure);
        }
        else if(startedEvent == GameEvent.usePulseOximeter){
            _throwableOximeter.AddToDropzone(_dropzoneOximeter);
        }
        else if(startedEvent == GameEvent.oximeterDialogue){
            _scenarioManager.StartDialogue("newstroke_oximeter", _anchorDialogue_patient, 0);
        }else if(startedEvent == GameEvent.bloodPressureDialogue){
            _scenarioManager.StartDialogue("newstroke_bloodPressure", _anchorDialogue_patient, 0);
        }
    }

    /// <summary>
    /// Patient and nurse communication buttons, each with an expanded panel. UpdateDialogues closes
    /// the nurse panel on every rebuild.
    /// </summary>
    public GameObject _objectButtonCommunicationPatient;
    public GameObject _objectButtonCommunicationPatientExpand;
    
    public GameObject _objectButtonCommunicationNurse;
    public GameObject _objectButtonCommunicationNurseExpand;

    /// <summary>
    /// One object per dialogue choice, named after the state and dialogue it belongs to.
    /// UpdateDialogues hides the whole set and then shows the ones allowed now.
    /// </summary>
    public GameObject _objectScenario4_state0_reportPatientsStateToNurseDialogue2;
    public GameObject _objectScenario4_state0_reportPatientsStateToNurseDialogue3;
    public GameObject _objectScenario4_state0_reportPatientsEWSToNurse;
    public GameObject _objectScenario4_state0_reportParacetamolPrescriptionToNurse;
    public GameObject _objectScenario4_state0_askNurseCanGiveWaterDialogue6;
    public GameObject _objectScenario4_state0_askNurseCanGiveWaterDialogue7;
    
    public GameObject _objectScenario4_state0_callDoctorAndStateUrgencyOfSituationDialogue8;
    public GameObject _objectScenario4_state0_callDoctorAndStateUrgencyOfSituationDialogue9;
    public GameObject _objectScenario4_state0_callDoctorAndStateUrgencyOfSituationDialogue11;
    public GameObject _objectScenario4_state0_getBackToDoctorDialogue10;
    public GameObject _objectScenario4_state0_callDoctorAndStateUrgencyOfSituationDialogue13;
    public GameObject _objectScenario4_state0_getBackToDoctorDialogue12;
    
    public GameObject _objectScenario4_state0_askPatientHowHeIsFeeling;
    
    public GameObject _objectScenario4_state1_askNurseCanGiveWaterDialogue6;
    public GameObject _objectScenario4_state1_askNurseCanGiveWaterDialogue7;
    
    public GameObject _objectScenario4_state2_reportPatientsStateToNurseDialogue16;
    public GameObject _objectScenario4_state2_reportPatientsStateToNurseDialogue17;
    public GameObject _objectScenario4_state2_reportPatientsEWSToNurseDialogue18;
    public GameObject _objectScenario4_state2_reportPrescribedParacetamolDialogue19;
    
    public GameObject _objectScenario4_state3_communicateToPatientDialogue20;
    public GameObject _objectScenario4_state3_callNurseFinnForHelpDialogue22;
    public GameObject _objectScenario4_state3_callNurseFinnForHelpDialogue23;
    public GameObject _objectScenario4_state3_communicateToPatientDialogue21;
    
    public GameObject _objectScenario4_state5_communicateToPatientDialogue26;
    
    public GameObject _objectScenario4_state6_communicateToPatientDialogue28;
    
    public GameObject _objectScenario4_state7_reportEWSToNurseFinnDialogue30;
    public GameObject _objectScenario4_state7_askNurseFinnForHelpDialogue31;
    public GameObject _objectScenario4_state7_communicateToPatientDialogue29;
    public GameObject _objectScenario4_state7_askNurseFinnForHelpDialogue32;
    
    /// <summary>
    /// Shown again when UpdateDialogues closes an open patient communication panel.
    /// </summary>
    public GameObject _objectButtonPatientActions;
    /// <summary>
    /// Visible only while at least one doctor call is on offer.
    /// </summary>
    public GameObject _objectCanvasPhone;
    /// <summary>
    /// Rebuilds the dialogue choices for _scenarioState from scratch. It hides every choice and
    /// clears the phone calls, then enables each choice or call whose dialogue has not yet played
    /// and whose game-state flags allow it. Three local flags collect whether any patient option,
    /// nurse option or doctor call was added, and they drive the buttons and phone canvas at the
    /// end.
    /// </summary>
    public void UpdateDialogues()
    {
        // Each flag starts false and is only ever set to true, so the final visibility reflects
        // whether any branch offered something.
        bool displayPatienCommunicationSymbol = false;
        bool displayNurseCommunicationSymbol = false;
        bool isCallingDoctorActuallyAllowed = false;
        
        
        // Hiding everything first means a state with no branch, such as -1 or 4, ends with no
        // choices at all.
        _objectScenario4_state0_reportPatientsStateToNurseDialogue2.SetActive(false);
        _objectScenario4_state0_reportPatientsStateToNurseDialogue3.SetActive(false);
        _objectScenario4_state0_reportPatientsEWSToNurse.SetActive(false);
        _objectScenario4_state0_reportParacetamolPrescriptionToNurse.SetActive(false);
        _objectScenario4_state0_askNurseCanGiveWaterDialogue6.SetActive(false);
        _objectScenario4_state0_askNurseCanGiveWaterDialogue7.SetActive(false);
        
        _objectScenario4_state1_askNurseCanGiveWaterDialogue6.SetActive(false);
        _objectScenario4_state1_askNurseCanGiveWaterDialogue7.SetActive(false);
        
        _objectScenario4_state2_reportPatientsStateToNurseDialogue16.SetActive(false);
        _objectScenario4_state2_reportPatientsStateToNurseDialogue17.SetActive(false);
        _objectScenario4_state2_reportPatientsEWSToNurseDialogue18.SetActive(false);
        _objectScenario4_state2_reportPrescribedParacetamolDialogue19.SetActive(false);
        
        _objectScenario4_state3_communicateToPatientDialogue20.SetActive(false);
        _objectScenario4_state3_callNurseFinnForHelpDialogue22.SetActive(false);
        _objectScenario4_state3_callNurseFinnForHelpDialogue23.SetActive(false);
        _objectScenario4_state3_communicateToPatientDialogue21.SetActive(false);
        
        _objectScenario4_state5_communicateToPatientDialogue26.SetActive(false);
        
        _objectScenario4_state6_communicateToPatientDialogue28.SetActive(false);
        
        _objectScenario4_state7_reportEWSToNurseFinnDialogue30.SetActive(false);
        _objectScenario4_state7_askNurseFinnForHelpDialogue31.SetActive(false);
        _objectScenario4_state7_communicateToPatientDialogue29.SetActive(false);
        _objectScenario4_state7_askNurseFinnForHelpDialogue32.SetActive(false);
        
        _objectScenario4_state0_askPatientHowHeIsFeeling.SetActive(false);

        // Calls are added again below, so only calls valid for the current state remain.
        _phoneManager.ClearAvailableCalls();
        
        if(_scenarioState == 0)
        {
            // Offered until the patient's state 0 dialogue has played. States 1 and 2 repeat this
            // check.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.stroke_patient_state_0.ToString()))
            {
                _objectScenario4_state0_askPatientHowHeIsFeeling.SetActive(false);
            }
            else
            {
                _objectScenario4_state0_askPatientHowHeIsFeeling.SetActive(true);
                displayPatienCommunicationSymbol = true;
            }

            // With the EWS checked: the state report (dialogue 2) is offered until it has played.
            // After it, the EWS report (dialogue 4) is offered until it has played.
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS) == true)
            {
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_2.ToString()) == true)
                {
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_4.ToString()) == false)
                    {
                        _objectScenario4_state0_reportPatientsEWSToNurse.SetActive(true);
                        displayNurseCommunicationSymbol = true;
                    }
                    else
                    {
                        _objectScenario4_state0_reportPatientsEWSToNurse.SetActive(false);
                    }
                }
                else
                {
                    _objectScenario4_state0_reportPatientsStateToNurseDialogue2.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }

                
                
                
                
                
                // The paracetamol report (dialogue 5) needs three things: it has not played yet,
                // scenario4_didCheckPrescriptionChart is set, and dialogue 2 or 4 has played. The
                // Debug.Log lines trace which of these blocked it.
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_5.ToString()) == false)
                { 
                    Debug.Log("Checking for Prescription Chart checked");
                    if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_didCheckPrescriptionChart) == true)
                    {
                        Debug.Log("Checked!!! Dialogues played?");
                        if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_2.ToString()) == true ||
                            _scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_4.ToString()) == true)
                        {
                            Debug.Log("Checked!!! Yes!");
                            _objectScenario4_state0_reportParacetamolPrescriptionToNurse.SetActive(true);
                            displayNurseCommunicationSymbol = true;
                        }
                    }
                    else
                    {
                        Debug.Log("Not checked yet.");
                    }
                }

                
                // Dialogue 6 is offered when call 8 or 9 has played, and dialogue 7 otherwise.
                // Each is offered until it has played itself.
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_8.ToString()) == true ||
                    _scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_9.ToString()) == true)
                {
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_6.ToString()) == false)
                    {
                        _objectScenario4_state0_askNurseCanGiveWaterDialogue6.SetActive(true);
                        displayNurseCommunicationSymbol = true;
                    }
                }else{
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_7.ToString()) == false)
                    {
                        _objectScenario4_state0_askNurseCanGiveWaterDialogue7.SetActive(true);
                        displayNurseCommunicationSymbol = true;
                    }
                }
                
            }else{
                // Without the EWS check, the only nurse report is dialogue 3, offered until it has
                // played.
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_3.ToString()) == false)
                {
                    _objectScenario4_state0_reportPatientsStateToNurseDialogue3.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }else{
                    _objectScenario4_state0_reportPatientsStateToNurseDialogue3.SetActive(false);
                }
            }
            
            
            
            
            // Call doctor and state the urgency
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS) == true &&
                GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWSAndReportedItToNurse) == true)
            {
                // Call 8 needs the EWS checked and reported to the nurse. For example, with both
                // flags set and nothing played, call 8 is the only call offered: 12 waits for 11,
                // 10 waits for 9, and 13 needs the EWS unchecked.
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_8.ToString()) == false)
                {
                    _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_8.ToString(),DatabaseDialogues.newstroke_dialogue_8.ToString(), "Call doctor and state the urgency of the situation"));
                    isCallingDoctorActuallyAllowed = true;
                }
            }

            // Worked case: EWS not checked, dialogue 3 played and no report flags set. This branch
            // adds call 9, and the check for call 13 further down adds 13 as well, so both appear
            // until each has played.
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS) == false)
            {
                Debug.Log("DEBUG: Didnt check EWS and check further");
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_3.ToString()))
                {
                    Debug.Log("DEBUG: Dialogue 3 has been played and therefore Dialogue 9 should get activated");
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_9.ToString()) == false)
                    {
                        _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_9.ToString(),DatabaseDialogues.newstroke_dialogue_9.ToString(), "Call doctor and state the urgency of the situation"));
                        isCallingDoctorActuallyAllowed = true;
                    }
                }
            }else{
                Debug.Log("DEBUG: Did check EWS and cant get back to Dialogue 9");
                // With the EWS checked but neither report flag set, dialogue 11 is offered until it
                // has played.
                if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWSAndReportedItToNurse) == false && 
                    GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_calledNurseReportWithoutEWS) == false)
                {
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_11.ToString()) == false)
                    {
                        _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_11.ToString(),DatabaseDialogues.newstroke_dialogue_11.ToString(), "Call doctor and state the urgency of the situation"));
                        isCallingDoctorActuallyAllowed = true;
                    }
                }else{
                    
                    // With a report flag set, the follow-up call 12 appears only after call 11 has
                    // played, and only until 12 itself has played.
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_12.ToString()) == false)
                    {
                        if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_11.ToString()) == true)
                        {
                            _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_12.ToString(),DatabaseDialogues.newstroke_dialogue_12.ToString(), "Get back to the duty doctor"));
                            isCallingDoctorActuallyAllowed = true;
                        }
                    }
                }
            }

            // Call 10 follows call 9 once the EWS has been checked.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_9.ToString()) == true)
            {
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_10.ToString()) == false &&
                    GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS) == true)
                {
                    _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_10.ToString(),DatabaseDialogues.newstroke_dialogue_10.ToString(), "Get back to the duty doctor"));
                    isCallingDoctorActuallyAllowed = true;
                }
            }

            // Call 13 needs all three state 0 flags unset, and it is offered until it has played.
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS) == false &&
                GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_calledNurseReportWithoutEWS) == false &&
                GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWSAndReportedItToNurse) == false)
            {
                Debug.Log($"DEBUG: Enabling Dialogue 13, scenario4_state0_calledNurseReportWithoutEWS is {GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_calledNurseReportWithoutEWS)}");

                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_13.ToString()) == false)
                {
                    _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_13.ToString(),DatabaseDialogues.newstroke_dialogue_13.ToString(), "Call doctor and state the urgency of the situation"));
                    isCallingDoctorActuallyAllowed = true;
                }
            }

        }
        
        
        
        
        
        
        
        
        
        else if (_scenarioState == 1)
        {
            // State 1 repeats the patient question and changes the doctor calls and water
            // question.
            Debug.Log("Checking State 1 Dialogues");
            
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.stroke_patient_state_0.ToString()))
            {
                _objectScenario4_state0_askPatientHowHeIsFeeling.SetActive(false);
            }
            else
            {
                _objectScenario4_state0_askPatientHowHeIsFeeling.SetActive(true);
                displayPatienCommunicationSymbol = true;
            }

            // With the EWS checked but not reported, call 14 comes first. Call 15 follows once
            // both 14 and dialogue 7 have played. If 14 has played but 7 has not, the else branch
            // finds 14 played and adds nothing. These calls leave isCallingDoctorActuallyAllowed
            // unchanged.
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS) == true &&
                GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWSAndReportedItToNurse) == false)
            {
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_14.ToString()) == true &&
                    _scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_7.ToString()) == true)
                {
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_15.ToString()) == false)
                    {
                        _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_15.ToString(),DatabaseDialogues.newstroke_dialogue_15.ToString(), "Get back to duty doctor"));
                    }
                }else{
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_14.ToString()) == false)
                    {
                        _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_14.ToString(),DatabaseDialogues.newstroke_dialogue_14.ToString(), "Call doctor and state the urgency of the situation"));
                    }
                }
                
            }
            
            // The state 1 water question is the same split as in state 0, keyed on call 8 or 14
            // instead of 8 or 9.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_8.ToString()) == true ||
                _scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_14.ToString()) == true)
            {
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_6.ToString()) == false)
                {
                    _objectScenario4_state1_askNurseCanGiveWaterDialogue6.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }
            }else{
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_7.ToString()) == false)
                {
                    _objectScenario4_state1_askNurseCanGiveWaterDialogue7.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }
            }
        }
        
        
        
        
        
        
        
        
        
        
        else if (_scenarioState == 2)
        {
            // State 2 offers the state reports 16, 17 and 18 and the paracetamol report 19.
            Debug.Log("Checking State 2 Dialogues");
            
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.stroke_patient_state_0.ToString()))
            {
                _objectScenario4_state0_askPatientHowHeIsFeeling.SetActive(false);
            }
            else
            {
                _objectScenario4_state0_askPatientHowHeIsFeeling.SetActive(true);
                displayPatienCommunicationSymbol = true;
            }
            
            // With the EWS checked, dialogue 16 is offered unless 17 has already played, in which
            // case 18 is offered until it has played. Without the check, 17 is offered until it
            // has played.
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS) == true)
            {
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_17.ToString()) == true)
                {
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_18.ToString()) == false)
                    {
                        _objectScenario4_state2_reportPatientsEWSToNurseDialogue18.SetActive(true);
                        displayNurseCommunicationSymbol = true;
                    }
                }else{
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_16.ToString()) == false)
                    {
                        _objectScenario4_state2_reportPatientsStateToNurseDialogue16.SetActive(true);
                        displayNurseCommunicationSymbol = true;
                    }
                }
            }else{
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_17.ToString()) == false)
                {
                    _objectScenario4_state2_reportPatientsStateToNurseDialogue17.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }
            }

            // The paracetamol report (dialogue 19) is hidden once dialogue 16 or 19 has played, and
            // it needs the prescription chart flag to be set.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_16.ToString()) == false &&
                _scenarioManager.ContainsPlayedDialogue("newstroke_dialogue_19") == false)
            {
                if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_checkedPrescriptionChart) == true)
                {
                    _objectScenario4_state2_reportPrescribedParacetamolDialogue19.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }
            }
            
            
        }
        
        
        
        else if (_scenarioState == 3)
        {
            // State 3 offers one patient and one nurse dialogue. The pair depends on whether water
            // was given: 20 and 22 if it was, 21 and 23 if not.
            if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_gavePatientWater) == true)
            {
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_20.ToString()) == false)
                {
                    _objectScenario4_state3_communicateToPatientDialogue20.SetActive(true);
                    displayPatienCommunicationSymbol = true;
                }

                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_22.ToString()) == false)
                {
                    _objectScenario4_state3_callNurseFinnForHelpDialogue22.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }
            }
            else
            {
                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_23.ToString()) == false)
                {
                    _objectScenario4_state3_callNurseFinnForHelpDialogue23.SetActive(true);
                    displayNurseCommunicationSymbol = true;
                }

                if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_21.ToString()) == false)
                {
                    _objectScenario4_state3_communicateToPatientDialogue21.SetActive(true);
                    displayPatienCommunicationSymbol = true;
                }
            }
        }
        
        
        
        else if (_scenarioState == 5)
        {
            // State 5 offers patient dialogue 26 and the doctor call 27, each until it has played.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_26.ToString()) == false)
            {
                _objectScenario4_state5_communicateToPatientDialogue26.SetActive(true);
                displayPatienCommunicationSymbol = true;
            }

            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_27.ToString()) == false)
            {
                _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_27.ToString(), DatabaseDialogues.newstroke_dialogue_27.ToString(), "Report to doctor Jordan"));
                isCallingDoctorActuallyAllowed = true;
            }
        }
        
        
        
        
        
        else if (_scenarioState == 6)
        {
            // State 6 offers only patient dialogue 28. No call is added, so the phone canvas is
            // hidden here.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_28.ToString()) == false)
            {
                _objectScenario4_state6_communicateToPatientDialogue28.SetActive(true);
                displayPatienCommunicationSymbol = true;
            }
        }
        
        
        
        
        
        else if (_scenarioState == 7)
        {
            // Patient dialogue 29 comes first, and nurse options appear only after it. With
            // scenario4_state7_checkedEWS set, dialogue 30 is offered. Without it, dialogue 32 is
            // offered while 30 has not played, and 31 is offered once 30 has played.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_29.ToString()) == false)
            {
                _objectScenario4_state7_communicateToPatientDialogue29.SetActive(true);
                displayPatienCommunicationSymbol = true;
            }else{
                if (GameStateVariableManager.Instance.GetGameStateVariable(GameStateVariable.scenario4_state7_checkedEWS) == false)
                {
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_30.ToString()) == false)
                    {
                        if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_32.ToString()) == false)
                        {
                            _objectScenario4_state7_askNurseFinnForHelpDialogue32.SetActive(true);
                            displayNurseCommunicationSymbol = true;
                        }
                    }else{
                        if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_31.ToString()) == false)
                        {
                            _objectScenario4_state7_askNurseFinnForHelpDialogue31.SetActive(true);
                            displayNurseCommunicationSymbol = true;
                        }
                    }
                }else{
                    if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_30.ToString()) == false)
                    {
                        _objectScenario4_state7_reportEWSToNurseFinnDialogue30.SetActive(true);
                        displayNurseCommunicationSymbol = true;
                    }
                }
            }

            // Call 33 is offered in state 7 until it has played, independent of the patient and
            // nurse options.
            if (_scenarioManager.ContainsPlayedDialogue(DatabaseDialogues.newstroke_dialogue_33.ToString()) == false)
            {
                _phoneManager.AddPhoneCall(new PhoneCall(DatabaseDialogues.newstroke_dialogue_33.ToString(), DatabaseDialogues.newstroke_dialogue_33.ToString(), "Contact doctor to come urgently to the ward"));
                isCallingDoctorActuallyAllowed = true;
            }
        }
        
        
        
        
        // The patient button uses the shared _objectButtonCommunication. When it is hidden with
        // its panel open, the panel is closed and the patient action buttons come back.
        if (displayPatienCommunicationSymbol)
        {
            _objectButtonCommunication.SetActive(true);
        }
        else
        {
            _objectButtonCommunication.SetActive(false);
            if(_objectButtonCommunicationPatientExpand.activeSelf){
                _objectButtonCommunicationPatientExpand.SetActive(false);
                _objectButtonPatientActions.SetActive(true);
            }
        }

        // The nurse button follows its flag. Its expanded panel is closed on every rebuild in both
        // cases.
        if (displayNurseCommunicationSymbol == false)
        {
            _objectButtonCommunicationNurse.SetActive(false);
            _objectButtonCommunicationNurseExpand.SetActive(false);
        }else{
            _objectButtonCommunicationNurse.SetActive(true);
            _objectButtonCommunicationNurseExpand.SetActive(false);
        }

        // With no call added, the phone's current call is reset and its canvas hidden. Otherwise
        // the canvas is shown.
        if (isCallingDoctorActuallyAllowed == false)
        {
            _phoneManager.ResetCurrentPhone();
            _objectCanvasPhone.SetActive(false);
        }else{
            _objectCanvasPhone.SetActive(true);
        }
        
    }

    /// <summary>
    /// Queues a fade whose type returns to the title.
    /// </summary>
    public void EndScenario()
    {
        TransitionManager.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.backToTitle, "");
    }
    
    /// <summary>
    /// Zeroes _timerNoAction.
    /// </summary>
    public void ResetNoActionTimer()
    {
        _timerNoAction = 0;
    }
    
    
    /// <summary>
    /// Ended events are ignored, and the empty Update leaves all per-step work to FixedUpdate.
    /// </summary>
    public override void EventEnded(GameEvent endedEvent){}
    public override void Update(){}
}
