/*
 * Runs a bedside patient-care scenario in Unity. A counter named scenario_state, held by
 * GameStateVariableManager, stands for the patient's condition. Each game event either reports
 * findings for the current state or writes a new state to that counter, and CheckState is called
 * after most moves into states 20 to 28. Update copies the counter into the class once it changes,
 * and RefreshScenarioState then reloads pulse, temperature, glucose and the doctor call on the
 * phone. After the first entry into the patient room, Update also runs two no-action timers: 180 s
 * in states 1 or 4 escalates to 6, and 240 s in state 7 moves to 28.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base behaviour for a scenario. It keeps the patient's vital signs and reacts to game events by
/// moving the shared scenario_state counter between states. The counter is the single source of
/// truth, and the field _scenarioState only mirrors it once per frame.
/// </summary>
public class Scenario : MonoBehaviour, IEventObserver  // rather then referencing Scenario_XX everywhere we could have a base scenario class (which we do) and just overwrite its functions. We only need to references the Scenario_XX when scenarios are switched
{
    /// <summary>
    /// Target of messages, dialogues, teleports and CheckState calls. It must be assigned before
    /// Start runs, because Start calls it directly; SetScenarioManager can replace it later.
    /// </summary>
    public ScenarioManager _scenarioManager;
    /// <summary>
    /// Seconds spent in states 1 and 4 after the scenario started, summed over every stay because
    /// it is only ever added to. Example: 100 s in state 1, then a stay in state 3, then 80 s in
    /// state 4 gives 180 and triggers the escalation to state 6.
    /// </summary>
    private float _noActionTimer = 0;
    /// <summary>
    /// Seconds spent in state 7 after the scenario started; at 240 Update moves the counter to 28.
    /// Like the other timer it only grows, so that move happens at most once.
    /// </summary>
    private float _noActionTimerPoisoning = 0;

    #region VITAL SIGNS
    protected float _temperature;
    /// <summary>
    /// Holds 1 until RefreshScenarioState handles a listed state, or until a pulse check in an
    /// unlisted state sets it to 120.
    /// </summary>
    protected int _pulse = 1;
    protected string _bloodPressure;
    /// <summary>
    /// These "?" strings are what the getters return until something assigns them;
    /// RefreshScenarioState never touches the respiration, pain, oxygen or systolic values.
    /// </summary>
    protected string _respirationRate = "?";
    protected string _bloodGlucose;
    protected string _painScale = "?";
    protected string _oxygenSaturation = "?";
    protected string _ews;
    protected string _systolicBloodPressure = "?";
    #endregion

    #region SCENARIO VARS
    protected int _startHour;
    protected int _startMinute;
    protected int _startSecond;
    #endregion

    #region GAMEOBJECTS
    /// <summary>
    /// Camera whose transform LookAt rotates.
    /// </summary>
    public GameObject _vrCamera;
    #endregion

    #region DIALOGUE
    /// <summary>
    /// Dialogue key that Update checks against the manager's played dialogues to decide whether the
    /// communication button is shown; an empty string hides the button.
    /// </summary>
    protected string _currentPatientDialogue;
    #endregion
    #region DIALOGUE

    /// <summary>
    /// Stocked with medicines and assessment types in Start, and given naxolon08mg when the phone
    /// is used in state 7.
    /// </summary>
    public MainTabletInterface _tabletController;
    public AudioSource _soundMoaning;

    /// <summary>
    /// When true, Update keeps the communication button visible only while _currentPatientDialogue
    /// has not been played yet.
    /// </summary>
    public bool _playPatientDialoguesOnce = true;
    #endregion
    /// <summary>
    /// Copy of the shared scenario_state counter as of the last Update; RefreshScenarioState
    /// switches on this copy, not on the counter.
    /// </summary>
    protected int _scenarioState;

    protected bool _running = true;

    public bool _patientReadyForGlucometer = false;

    public bool _hasGlucoseStitch = false;

    public Animator _bedAnimator;
    /// <summary>
    /// _handsWashed is set by the washHands event and _blanketRemoved by removeBlanket; this class
    /// never clears either one.
    /// </summary>
    protected bool _handsWashed = false;
    protected bool _blanketRemoved = false;

    
    
    [SerializeField]
    private GameObject _objectButtonRemoveBlanket;        // stitch that has to be taken away to check vital signs
    /// <summary>
    /// Hidden in Start and shown again by the removeBlanket event.
    /// </summary>
    [SerializeField]
    private GameObject _objectButtonAssessments;
    /// <summary>
    /// Offers the single doctor call chosen in RefreshScenarioState.
    /// </summary>
    [SerializeField]
    private PhoneManager _phoneManager;
    /// <summary>
    /// Receives the overdose, unaffectedSide, affectedSide and reliefed_onBack triggers from
    /// EventStarted.
    /// </summary>
    [SerializeField]
    protected Animator _animatorPatient;
    /// <summary>
    /// Receives the pulse, glucose and temperature values as strings when those checks run.
    /// </summary>
    [SerializeField]
    private AssessmentInterface _assessmentInterface;
    [SerializeField]
    public GameObject _objectButtonCommunication;
    public GameObject _blanketObject;        // Blanket that has to be removed in order to measure the body temperature

    protected PlayerLocationType _playerLocationType;
    private GameObject _objectNaloxon;

    /// <summary>
    /// Virtual so a derived scenario can supply its own value; this version returns the stored _ews
    /// string unchanged.
    /// </summary>
    public virtual string GetEWS()
    {
        return _ews;
    }

    /// <summary>
    /// Returns the mirrored value, which can lag behind the shared counter after a state change
    /// until the next Update.
    /// </summary>
    public int GetScenarioState()
    {
        return _scenarioState;
    }

    public Animator GetBedAnimator()
    {
        return _bedAnimator;
    }

    public void SetPatientReadyForGlucometer(bool b)
    {
        _patientReadyForGlucometer = b;
    }

    public bool IsPatientReadyForGlucometer()
    {
        return _patientReadyForGlucometer;
    }

    public string GetOxygenSaturation()
    {
        return _oxygenSaturation;
    }

    /// <summary>
    /// Does nothing in this class; a derived scenario can override it to handle a bed angle given
    /// as a string.
    /// </summary>
    public virtual void SetBedRest(string angle)
    {
    }

    /// <summary>
    /// Stays false until the first interaction_doorPatientRoom event; both no-action timers in
    /// Update only count while it is true.
    /// </summary>
    public bool _startedScenario = false;

    /// <summary>
    /// Registers for game events so that EventStarted receives them. It then stocks the tablet with
    /// three medicines and three assessment types and moves the player into the patient room.
    /// _tabletController, _soundMoaning, _scenarioManager and _objectButtonAssessments are all used
    /// directly, so all of them must be assigned.
    /// </summary>
    public void Start()
    {
        Singleton<EventManager>.Instance.RegisterObserver(this);
        _soundMoaning.gameObject.SetActive(true);

        _tabletController.AddMedItemIfNotAvailable(MedType.morphine10mg);
        _tabletController.AddMedItemIfNotAvailable(MedType.morphine20mg);
        _tabletController.AddMedItemIfNotAvailable(MedType.paracetamol);
        _tabletController.AddAssessmentType(AssessmentType.temperature);
        _tabletController.AddAssessmentType(AssessmentType.bloodGlucose);
        _tabletController.AddAssessmentType(AssessmentType.pulse);

        // Moves the player into the patient room without setting _startedScenario, so the timers
        // start only after the patient-room door event.
        _scenarioManager.TeleportPlayerToMrJonesRoom();

        _objectButtonAssessments.SetActive(false);
    }

    /// <summary>
    /// Sets the vitals and the single doctor call for the mirrored state _scenarioState. The call
    /// list is always cleared first, so any state without a case has no call offered. The default
    /// case also leaves the vitals as they were, so states such as 20, 25 or 28 keep the last values
    /// that were set.
    /// </summary>
    public void RefreshScenarioState()
    {
        // Each case adds exactly one call after this clear, so at most one doctor call is offered
        // after any refresh.
        _phoneManager.ClearAvailableCalls();
        switch (_scenarioState)
        {
            default: break;
            case 1:  // jones_call_01 ~~ heard voice talks audible moaning, hands/feet are very cold
                _temperature = 38.0f;
                _pulse = 120;
                _bloodGlucose = "10";
                _phoneManager.AddPhoneCall(new PhoneCall("jones_call_01", "jones_call_01", "Call Doctor"));
                break;
            // States 2 and 3 share temperature 37.4 and glucose 8 and differ only in pulse, 110
            // against 100.
            case 2:  // jones_call_state_2 ~~ 15, then 25, says he feels colder, hands and feet are cold, pulse rate has increased 110, still restless, with eyes wide open 
                _temperature = 37.4f;
                _pulse = 110;
                _bloodGlucose = "8";
                _phoneManager.AddPhoneCall(new PhoneCall("jones_call_state_2", "jones_call_state_2", "Call Doctor"));
                break;
            case 3:  // jones_call_state_3 ~~ constantly moaning, stay quiet, feels cold, hands cool damp and blue, feet also, pulse rate 100 (or others, such as 120)
                _temperature = 37.4f;
                _pulse = 100;
                _bloodGlucose = "8";
                _phoneManager.AddPhoneCall(new PhoneCall("jones_call_state_3", "jones_call_state_3", "Call Doctor"));
                break;
            // State 4 loads the same vitals and call as state 1, so moving between the two leaves
            // the tablet values unchanged.
            case 4:  // jones_call_01
                _temperature = 38.0f;
                _pulse = 120;
                _bloodGlucose = "10";
                _phoneManager.AddPhoneCall(new PhoneCall("jones_call_01", "jones_call_01", "Call Doctor"));
                break;
            // From state 1 through 5 to 6, temperature and pulse climb step by step: 38.0/120,
            // then 38.2/125, then 38.4/140.
            case 5:  // jones_call_state_5
                _temperature = 38.2f;
                _pulse = 125;
                _bloodGlucose = "10";
                _phoneManager.AddPhoneCall(new PhoneCall("jones_call_state_5", "jones_call_state_5", "Call Doctor"));
                break;
            case 6:  // jones_call_state_6
                _temperature = 38.4f;
                _pulse = 140;
                _bloodGlucose = "10";
                _phoneManager.AddPhoneCall(new PhoneCall("jones_call_state_6", "jones_call_state_6", "Call Doctor"));
                break;
            // This state is entered through the overdose animation from either morphine event; its
            // pulse of 49 matches what the pulse check reports for state 7.
            case 7:  // jones_morphine_poisoning  ~~ vitals, is fine,  pulse rate is around 48
                _temperature = 37.5f;
                _pulse = 49;
                _bloodGlucose = "8";
                _phoneManager.AddPhoneCall(new PhoneCall("jones_call_state_7", "jones_call_state_7", "Call Doctor"));
                break;
        }
    }

    /// <summary>
    /// The start time fields are returned as stored; this class never assigns them.
    /// </summary>
    public int GetStartHour()
    {
        return _startHour;
    }

    public int GetStartMinute()
    {
        return _startMinute;
    }

    public int GetStartSecond()
    {
        return _startSecond;
    }

    public virtual bool IsAssessmentPossible()    // in case there are conditions for certain vital signs to be check later on
    {
        return true;
    }
    public bool IsBlanketRemoved()
    {
        return _blanketRemoved;
    }
    public int GetPulse()
    {
        return _pulse;
    }

    public string GetBloodPressure()
    {
        return _bloodPressure;
    }

    public string GetRespirationRate()
    {
        return _respirationRate;
    }

    public string GetBloodGlucose()
    {
        return _bloodGlucose;
    }

    public string GetPainScale()
    {
        return _painScale;
    }

    public PlayerLocationType GetPlayerLocationType()
    {
        return _playerLocationType;
    }

    /// <summary>
    /// Virtual so a derived scenario can compute the temperature; here it returns whatever the
    /// refresh or the last thermometer event stored.
    /// </summary>
    public virtual float GetTemperature()
    {
        return _temperature;
    }

    public virtual void SetScenarioManager(ScenarioManager manager)
    {
        _scenarioManager = manager;
    }

    /// <summary>
    /// Turns the VR camera so its forward axis points at the target's position; obj must not be
    /// null.
    /// </summary>
    public void LookAt(GameObject obj)
    {
        _vrCamera.transform.LookAt(obj.transform);
    }

    /// <summary>
    /// Each frame runs three independent steps: syncing the mirror, showing or hiding the
    /// communication button, and advancing the no-action timers. A derived class that overrides
    /// Update must call this base version, or state changes stop reaching RefreshScenarioState.
    /// </summary>
    public virtual void Update()
    {
        // Refreshes only when the counter differs, so the phone call list is rebuilt once per
        // change rather than every frame. Example: an event sets the counter from 3 to 7; on the
        // next Update the mirror becomes 7 and _pulse becomes 49.
        if (_scenarioState != Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state))
        {
            _scenarioState = Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state);
            RefreshScenarioState();
        }
        if (_playPatientDialoguesOnce && _objectButtonCommunication != null)
        {
            // A dialogue that was already played hides the button; activeSelf is checked so that
            // SetActive is called only when visibility actually changes.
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
                if (!_objectButtonCommunication.activeSelf)
                {
                    _objectButtonCommunication.SetActive(true);
                }
            }
        }
        else if (_playPatientDialoguesOnce && _objectButtonCommunication == null)
        {
            // Logs on every frame for as long as the flag is set and no button is assigned.
            Debug.Log("Scenario::Update() _playPatientDialogueOnce is set to true but there is no communication button assigned");
        }

        // The below-180 guard stops the timer once it reaches the limit, so the escalation below
        // fires at most once per scenario instance.
        if (_noActionTimer < 180.0f && _startedScenario)
        {
            // Only states 1 and 4 count; time spent in any other state pauses the timer without
            // resetting it.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 1 || Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 4)
            {
                _noActionTimer += Time.deltaTime;
                Debug.Log("NoActionTimer: " + _noActionTimer.ToString());


                if (_noActionTimer >= 180.0f)
                {
                    // Jumps straight to state 6 and starts the emergency patient dialogue. Scene
                    // objects named AnchorDialoguePatient, SoundMoaning, SoundMoaning2 and
                    // SoundBreath are required, because GameObject.Find returns null when no
                    // active object has that name.
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 6);

                    Transform myTransform = GameObject.Find("AnchorDialoguePatient").transform;
                    _scenarioManager.StartDialogue("jones_patient_06", myTransform, 0); // jones_patient_06 ~~ EMERGENCY STATE PATIENT TALK

                    GameObject.Find("SoundMoaning").GetComponent<AudioSource>().Stop();
                    GameObject.Find("SoundMoaning2").GetComponent<AudioSource>().Play();
                    GameObject.Find("SoundBreath").GetComponent<AudioSource>().Stop();
                }
            }
           
        }
        // Same pattern as the timer above, applied to state 7 with a 240-second limit.
        if(_noActionTimerPoisoning < 240.0f && _startedScenario)
        {
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _noActionTimerPoisoning += Time.deltaTime;
                Debug.Log("NoActionTimerPoisoning: " + _noActionTimerPoisoning.ToString());
                if(_noActionTimerPoisoning >= 240.0f)
                {
                    // CheckState is called right after the write, as with most moves into states
                    // 20 to 28 in this class.
                    Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 28);
                    this._scenarioManager.CheckState();
                }
            }
        }
    }

    /// <summary>
    /// Writes only the shared counter. The _scenarioState field and the vitals follow on the next
    /// Update.
    /// </summary>
    public virtual void ChangeScenarioState(int state)
    {
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, state);
    }

    /// <summary>
    /// Ended events are ignored here; a derived scenario can override this.
    /// </summary>
    public virtual void EventEnded(GameEvent endedEvent)
    {
    }

    /// <summary>
    /// Each event has its own if block, and most blocks return after acting, so one call normally
    /// runs one block. State-dependent blocks read the shared counter rather than _scenarioState,
    /// so they see a change made earlier in the same frame; values taken from _pulse or
    /// _bloodGlucose follow the mirror instead.
    /// </summary>
    public virtual void EventStarted(GameEvent startedEvent)
    {
        if (startedEvent == GameEvent.patientInteraction_morphine10mg)
        {
            // Every 10 mg dose shows this message first. The checks that follow run in order and
            // the first matching state wins: 3, then 2, 6 and 5, then 7, then 1 or 4, then any
            // other state.
            _scenarioManager.DisplayInformation("You gave 10mg of morphine to the patient");
            // Check if he's in state 3 (jones_patient_state_3) : constantly moaning ~~ 06042023
            if(Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                // In state 3 a second dose leads to overdose: all three patient sounds stop, the
                // overdose trigger fires and the counter goes to 7, which later arms the poisoning
                // timer.
                GameObject.Find("SoundMoaning").GetComponent<AudioSource>().Stop();
                GameObject.Find("SoundMoaning2").GetComponent<AudioSource>().Stop();
                GameObject.Find("SoundBreath").GetComponent<AudioSource>().Stop();
                _animatorPatient.SetTrigger("overdose");
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 7);

                return;
            }
            // States 2, 5 and 6 all lead to 20, with an immediate CheckState.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 20);   // MrJones_Patient_01
                _scenarioManager.CheckState();
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 20);   // MrJones_Patient_01
                _scenarioManager.CheckState();
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 20);   // MrJones_Patient_01
                _scenarioManager.CheckState();
                return;
            }
            // In state 7 the dose only shows the message and leaves the state as it is.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                
                return;
            }
            // States 1 and 4 move to 3 with the patient turned to the unaffected side. Any state
            // not matched above, such as 21 or 25, also moves to 3, but with the reliefed_onBack
            // trigger.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 3);
                GameObject.Find("SoundMoaning").GetComponent<AudioSource>().Stop();
                GameObject.Find("SoundRelieve").GetComponent<AudioSource>().Play();
                GameObject.Find("SoundBreath").GetComponent<AudioSource>().Play();
                _animatorPatient.SetTrigger("unaffectedSide");
                return;
            }

            Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 3);
            GameObject.Find("SoundMoaning").GetComponent<AudioSource>().Stop();
            GameObject.Find("SoundRelieve").GetComponent<AudioSource>().Play();
            GameObject.Find("SoundBreath").GetComponent<AudioSource>().Play();
            _animatorPatient.SetTrigger("reliefed_onBack");
            return;

           
        }
        // Plays the relief sounds and sets 25 without calling CheckState. This block has no
        // return, but the remaining checks compare against other events, so none of them run.
        if (startedEvent == GameEvent.patientInteraction_naloxon)
        {
            GameObject.Find("SoundRelieve").GetComponent<AudioSource>().Play();
            GameObject.Find("SoundBreath").GetComponent<AudioSource>().Play();
            Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 25);
            
        }

        // A 20 mg dose moves to 7 in any state, including states 20 and above, and stops both
        // moaning sounds.
        if (startedEvent == GameEvent.patientInteraction_morphine20mg)
        {
            _scenarioManager.DisplayInformation("You gave 20mg of morphine to the patient");
            GameObject.Find("SoundMoaning").GetComponent<AudioSource>().Stop();
            GameObject.Find("SoundMoaning2").GetComponent<AudioSource>().Stop();
            
            _animatorPatient.SetTrigger("overdose");
            Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 7);

            return;
        }
        // Toggles the music on or off and plays the switch sound on every press.
        if (startedEvent == GameEvent.interaction_music)
        {
            AudioSource audio = GameObject.Find("SoundMusic").GetComponent<AudioSource>();
            GameObject.Find("SoundRadioSwitch").GetComponent<AudioSource>().Play();
            if (audio.isPlaying) { audio.Stop();}
            else { audio.Play(); }
          
        }
        // Starting and then ending disable_patientInterface_changeBedRestA notifies every observer
        // of both within this call. The sounds and the unaffectedSide trigger are the same in
        // every state; only the next state differs: 3 goes to 21 and 6 goes to 22, both with
        // CheckState, and any other state, including 1, 4, 5 or 7, goes to 2.
        if (startedEvent == GameEvent.patientInterface_changeBedRestA)
        {
            _scenarioManager.DisplayInformation("You changed the patient's bed rest");
            Singleton<EventManager>.Instance.StartEvent(GameEvent.disable_patientInterface_changeBedRestA);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.disable_patientInterface_changeBedRestA);
            GameObject.Find("SoundMoaning").GetComponent<AudioSource>().Stop();
            GameObject.Find("SoundMoaning2").GetComponent<AudioSource>().Stop();
            GameObject.Find("SoundRelieve").GetComponent<AudioSource>().Play();
            GameObject.Find("SoundBreath").GetComponent<AudioSource>().Play();
            _animatorPatient.SetTrigger("unaffectedSide");
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 21);   // MrJones_Patient_02
                _scenarioManager.CheckState();
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 22);   // MrJones_Patient_03
                _scenarioManager.CheckState();
                return;
            }
            Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 2);     // MrJones_Patient_01


            return;
        }

        // Moves to 5 in any state and starts the jones_patient_05 dialogue at once; this needs the
        // AnchorDialoguePatient object.
        if (startedEvent == GameEvent.patientInterface_changeBedRestB)
        {
            _scenarioManager.DisplayInformation("You changed the patient's bed rest");
            GameObject.Find("SoundMoaning").GetComponent<AudioSource>().Stop();
            GameObject.Find("SoundMoaning2").GetComponent<AudioSource>().Play();
            GameObject.Find("SoundBreath").GetComponent<AudioSource>().Stop();
            _animatorPatient.SetTrigger("affectedSide");
            Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 5);   // MrJones_Patient_04

            Transform myTransform = GameObject.Find("AnchorDialoguePatient").transform;
            _scenarioManager.StartDialogue("jones_patient_05", myTransform, 0); // jones_patient_05 ~~ blood vessels on my legs and arms  ~~06042023

            
            

            return;
        }

        // Moves to 4 in any state with only a message and no sound or animation change; state 4
        // makes the no-action timer count again.
        if (startedEvent == GameEvent.patientInterface_changeBedRestC)
        {
            
            _scenarioManager.DisplayInformation("You changed the patient's bed rest");
            Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 4);    // MrJones_Patient_05
            return;
        }
        // From state 2 the dose leads to 25 with CheckState. From any other state, including 7,
        // the counter becomes 4, which loads the state-1 vitals on the next Update and resumes the
        // no-action timer.
        if (startedEvent == GameEvent.patientInteraction_paracetamol)
        {
            _scenarioManager.DisplayInformation("You gave paracetamol to the patient.");
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 2)
            {
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 25);   // MrJones_Patient_06
                _scenarioManager.CheckState();
                return;
            }
            Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 4);    // MrJones_Patient_05
            return;
        }


        //START OF PATIENT EVENTS
        if (startedEvent == GameEvent.patientInteraction)
        {
            // Opens the patient interface and changes no state.
            _scenarioManager.DisplayPatientInterface();

            return;
        }

        // Shows one fixed text; the state checks choose only which return runs.
        if (startedEvent == GameEvent.patientInterface_feelHands)
        {
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
                return;
            }
            _scenarioManager.DisplayInformation("Hands & Feet temperature = cold peripheral");
            return;
        }
        if (startedEvent == GameEvent.patientInterface_holdHands)
        {
            // Shows the message and changes nothing else. The block has no return, so control
            // passes over the later event checks, none of which match.
            _scenarioManager.DisplayInformation("You're holding the patient's hand"); 
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                return;
            }

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                return;
            }

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                return;
            }

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                return;
            }

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                return;
            }

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
            }
        }
        // The message shown comes from the state counter. The tablet value, however, comes from
        // _pulse, which follows _scenarioState and therefore the state as it was at the last Update;
        // a state without a case sets _pulse to the 120 that its message shows.
        if (startedEvent == GameEvent.patientInterface_checkPulse)
        {
            // Example: a pulse check in state 6 shows 140; if Update has already mirrored state 6,
            // it also sends "140" to the tablet.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Pulse = 100 BPM");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.DisplayInformation("Pulse = 110 BPM");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Pulse = 140 BPM");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Pulse = 125 BPM");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Pulse = 49 BPM");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.DisplayInformation("Pulse = 120 BPM");
            }
            else
            {
                _scenarioManager.DisplayInformation("Pulse = 120 BPM");
                _pulse = 120;
            }
            _assessmentInterface.PutAvailableForType(AssessmentType.pulse, (_pulse.ToString() ?? ""));
            return;
           
        }
        // Picks the patient dialogue from the counter. Any state not listed, such as 20 to 28,
        // plays the same dialogue as states 1 and 4.
        if (startedEvent == GameEvent.patientInterface_talk)
        {
            UnityEngine.Debug.Log("Talking to Patient");
            Transform myTransform = GameObject.Find("AnchorDialoguePatient").transform;

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.StartDialogue("jones_patient_04", myTransform, 0);
                return;
            }

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.StartDialogue("jones_patient_03", myTransform, 0);
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.StartDialogue("jones_patient_06", myTransform, 0);
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.StartDialogue("jones_patient_05", myTransform, 0);       // jones_patient_05 ~~ blood vessels on my legs and arms
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.StartDialogue("jones_patient_morphine_poisoning", myTransform, 0);       
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.StartDialogue("jones_patient_01", myTransform, 0);      
                return;
            }
            _scenarioManager.StartDialogue("jones_patient_01", myTransform, 0);


            return;
        }
        // States 2 and 3 report 22 breaths, 5 and 6 report 28, and 7 reports 24; these five also
        // add the lung-sound line, which states 1, 4 and the fallback leave out. Nothing is stored
        // or sent to the assessment interface.
        if (startedEvent == GameEvent.patientInterface_checkRespirationRate)
        {
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Respiration rate = 22 breaths / min");
                _scenarioManager.DisplayInformation("Quality of respiration = symmetrical");
                _scenarioManager.DisplayInformation("Quality of respiration = no lung sounds");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.DisplayInformation("Respiration rate = 22 breaths / min");
                _scenarioManager.DisplayInformation("Quality of respiration = symmetrical");
                _scenarioManager.DisplayInformation("Quality of respiration = no lung sounds");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Respiration rate = 28 breaths / min");
                _scenarioManager.DisplayInformation("Quality of respiration = symmetrical");
                _scenarioManager.DisplayInformation("Quality of respiration = no lung sounds");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Respiration rate = 28 breaths / min");
                _scenarioManager.DisplayInformation("Quality of respiration = symmetrical");
                _scenarioManager.DisplayInformation("Quality of respiration = no lung sounds");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Respiration rate = 24 breaths / min");
                _scenarioManager.DisplayInformation("Quality of respiration = symmetrical");
                _scenarioManager.DisplayInformation("Quality of respiration = no lung sounds");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.DisplayInformation("Respiration rate = 24 breaths/min");
                _scenarioManager.DisplayInformation("Quality of respiration = symmetrical");
                return;
            }
            _scenarioManager.DisplayInformation("Respiration rate = 24 breaths/min");
            _scenarioManager.DisplayInformation("Quality of respiration = symmetrical");
            return;
        }
        if (startedEvent == GameEvent.patientInteraction_glucoseMeter)
        {
            // The values shown follow RefreshScenarioState: states 2, 3 and 7 give 8 mmol/L, and
            // states 1, 4, 5 and 6 give 10.
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 10 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 10 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Blood glucose = 8 mmol/L");
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) ==(4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.DisplayInformation("Blood glucose = 10 mmol/L");
            }
            else
            {
                _scenarioManager.DisplayInformation("Blood glucose = 10 mmol/L");
                _bloodGlucose = "10";
            }
            // A listed state sends the value RefreshScenarioState set for _scenarioState; a state
            // without a case above sets _bloodGlucose to the 10 that its message shows.
            _assessmentInterface.PutAvailableForType(AssessmentType.bloodGlucose, (_bloodGlucose ?? ""));
            return;
        }


        // Reports pressure and saturation as messages only; _bloodPressure and _oxygenSaturation
        // are not updated, so their getters keep returning the stored values. Example: state 7
        // shows 88/50 mmHg and 88%.
        if (startedEvent == GameEvent.patientInteraction_bloodMeasurementDevice)
        {

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Blood pressure = 130/70 mmHg");
                _scenarioManager.DisplayInformation("Oxygen saturation = 96%");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.DisplayInformation("Blood pressure = 150/80 mmHg");
                _scenarioManager.DisplayInformation("Oxygen saturation = 94%");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Blood pressure = 170/80 mmHg");
                _scenarioManager.DisplayInformation("Oxygen saturation = 90%");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Blood pressure = 155/78 mmHg");
                _scenarioManager.DisplayInformation("Oxygen saturation = 91%");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Blood pressure = 88/50 mmHg");
                _scenarioManager.DisplayInformation("Oxygen saturation = 88%");
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.DisplayInformation("Blood pressure = 150/70 mmHg");
                _scenarioManager.DisplayInformation("Oxygen saturation = 92%");
                return;
            }
            _scenarioManager.DisplayInformation("Blood pressure = 150/70 mmHg");
            _scenarioManager.DisplayInformation("Oxygen saturation = 92%");
            return;
        }


        // Unlike the pulse and glucose checks, this block sets _temperature from the counter
        // itself, so the tablet receives the shown value even before Update mirrors a new state.
        // Example: counter 5 shows 38,2°C and stores 38.2.
        if (startedEvent == GameEvent.patientInteraction_thermometer)
        {

            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.DisplayInformation("Temperature = 37,4°C");
                _temperature = 37.4f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.DisplayInformation("Temperature = 37,4°C");
                _temperature = 37.4f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.DisplayInformation("Temperature = 38,4°C");
                _temperature =38.4f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.DisplayInformation("Temperature = 38,2°C");
                _temperature = 38.2f; 
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.DisplayInformation("Temperature = 37,5°C");
                _temperature = 37.5f;
            }
            else if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.DisplayInformation("Temperature = 38,0°C");
                _temperature = 38.0f;
            }
            else
            {
                _scenarioManager.DisplayInformation("Temperature = 38,0°C");
                _temperature = 38.0f;
            }
            // float.ToString formats with the current culture, so the tablet string may use a
            // point or a comma, while the message text always uses a comma.
            _assessmentInterface.PutAvailableForType(AssessmentType.temperature, (_temperature.ToString() ?? ""));
            return;
        }

        // Plays the ring and picks the call dialogue from the counter; SoundPhone and
        // AnchorDialogueTelephone must exist in the scene.
        if (startedEvent == GameEvent.interaction_telephone)
        {
            GameObject.Find("SoundPhone").GetComponent<AudioSource>().Play();

            Transform myTransform = GameObject.Find("AnchorDialogueTelephone").transform;
            // Checks if Mr. Jones is already in the Serious state ~~06042023
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.StartDialogue("jones_call_state_3", myTransform, 0);
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.StartDialogue("jones_call_state_2", myTransform, 0);
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.StartDialogue("jones_call_state_6", myTransform, 0);
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.StartDialogue("jones_call_state_5", myTransform, 0);
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.StartDialogue("jones_call_state_7", myTransform, 0);
                // Only a call made in state 7 adds naxolon08mg to the tablet; Start does not stock
                // it.
                _tabletController.AddMedItemIfNotAvailable(MedType.naxolon08mg);
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.StartDialogue("jones_call_01", myTransform, 0);
                return;
            }
            _scenarioManager.StartDialogue("jones_call_01", myTransform, 0);
            return;
        }

        // Uses the same state mapping as the telephone but with nurse dialogue keys: states 2, 3,
        // 5, 6 and 7 each have their own key, and states 1 and 4 and every other state share
        // jones_nurse_01.
        if (startedEvent == GameEvent.interaction_experiencedNurse)
        {
            Transform myTransform = GameObject.Find("AnchorDialogueNurse").transform;
            //Check for the actual scenario state and start a dialogue accordingly
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 3)
            {
                _scenarioManager.StartDialogue("jones_nurse_state_3", myTransform, 0);    
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (2))
            {
                _scenarioManager.StartDialogue("jones_nurse_state_2", myTransform, 0);    
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 6)
            {
                _scenarioManager.StartDialogue("jones_nurse_state_6", myTransform, 0);    
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 5)
            {
                _scenarioManager.StartDialogue("jones_nurse_state_5", myTransform, 0);    
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == 7)
            {
                _scenarioManager.StartDialogue("jones_nurse_state_7", myTransform, 0);    
                return;
            }
            if (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (4) || (Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state) == (1)))
            {
                _scenarioManager.StartDialogue("jones_nurse_01", myTransform, 0);
                return;
            }
            _scenarioManager.StartDialogue("jones_nurse_01", myTransform, 0);    


            return;
        }

        if (startedEvent == GameEvent.interaction_doorNursingRoom)
        {
            // Plays the door sound and moves the player to the nursing room without touching the
            // state or the timers.
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();
            _scenarioManager.TeleportPlayerToNursingRoom();
            return;
        }

        // The first entry into the patient room starts the scenario: it arms both timers and sets
        // the state to 1. Later entries only move the player and keep the state.
        if (startedEvent == GameEvent.interaction_doorPatientRoom)
        {
            GameObject.Find("SoundDoor").GetComponent<AudioSource>().Play();


            if (!_startedScenario)
            {
                _startedScenario = true;
                Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.scenario_state, 1);
            }
            _scenarioManager.TeleportPlayerToMrJonesRoom();


            return;
        }
        if (startedEvent == GameEvent.washHands)
        {
            // Marks the hands as washed and queues a fade-in effect through TransitionManager.
            _handsWashed = true;
            Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.effect, "");
            return;
        }
        if (startedEvent == GameEvent.removeBlanket)
        {
            // Hides the blanket and its button and shows the assessments button that Start hid, so
            // the assessments button appears only after this event.
            _blanketObject.gameObject.SetActive(false);
            _blanketRemoved = true;
            _objectButtonRemoveBlanket.SetActive(false);
            _objectButtonAssessments.SetActive(true);
            return;
        }
    }
}
