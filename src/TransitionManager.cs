/*
 * Runs a queue of screen transitions over a black full-screen image and, as each one finishes,
 * carries out the scenario change tied to it while the screen is still in that state. Other code
 * queues steps with AddProcess or replaces the whole queue with SetProcess. FixedUpdate advances
 * only the first step on each physics tick. When that step reports done, FixedUpdate dispatches on
 * its done action, usually appends a fade-out step, and then drops the finished step. The manager
 * survives scene loads, so the overlay and text are found by object name in FetchLinks at startup
 * and found again once a scene load has destroyed them. Most handlers look up the ScenarioManager
 * by name and call into one of the scenario objects it returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds a first-in, first-out list of TransitionProcess entries plus the two UI links. Other code
/// reaches the single instance through the same Singleton&lt;T&gt;.Instance access this class uses
/// for its own managers.
/// </summary>
[System.Serializable]
public class TransitionManager : Singleton<TransitionManager>
{
    /// <summary>
    /// Pending transitions in run order. Index 0 is the only entry FixedUpdate advances, and every
    /// handler appends to the end. The list is public, so it appears in the Inspector and other
    /// code can read it, but entries added straight to it skip the log line in AddProcess.
    /// </summary>
    public List<TransitionProcess> processes = new List<TransitionProcess>();
    /// <summary>
    /// Overlay this class sets to opaque black when it is fetched, and to fully transparent in
    /// ClearAll and right after a refetch. A null value, which includes one destroyed by a scene
    /// load, makes FixedUpdate search for it again.
    /// </summary>
    private Image _transitionImage;
    /// <summary>
    /// Text on the overlay; it is reset to an empty string each time the links are fetched.
    /// </summary>
    private TMP_Text _transitionText;

    /// <summary>
    /// The order matters. Fetching first makes the overlay opaque, then a fade-out step is queued,
    /// so the first scene starts covered and the queue reveals it. DontDestroyOnLoad then keeps
    /// this object and its queue alive across scene loads.
    /// </summary>
    void Awake()
    {
        FetchLinks();

        // Zero wait time and an unset done action, so once this step finishes it matches no
        // handler in FixedUpdate and is just removed.
        AddProcess(TransitionAction.fadeOut, 0.0f, TransitionType.unset);

        // Only the GameObject carrying this component persists. The overlay objects found by name
        // belong to the scene and are destroyed on each load, which is why FixedUpdate fetches
        // them again.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Finds both UI objects by their exact GameObject names. GameObject.Find returns only active
    /// objects, so an inactive overlay counts as missing. A missing piece is logged and its link is
    /// left as it was. Called from Awake and again from FixedUpdate whenever the image link is
    /// null.
    /// </summary>
    public void FetchLinks()
    {
        GameObject image = GameObject.Find("TransitionImage");

        // No overlay in this scene: the image link stays null, and FixedUpdate will repeat this
        // search.
        if (image == null)
        {
            Debug.Log("TransitionManager::Awake() Cannot find 'TransitionImage' in scene.");
        }
        else
        {
            // The named object exists but may lack an Image component; that case is logged below
            // and also leaves the link null.
            _transitionImage = image.GetComponent<Image>();

            if (_transitionImage == null)
            {
                Debug.Log("TransitionManager::Awake() Cannot get Image component from 'TransitionImage'");
            }
            else
            {
                // Alpha 1 covers the screen in opaque black on every successful fetch. FixedUpdate
                // clears this straight after a refetch, so only the Awake path keeps the scene
                // covered.
                _transitionImage.color = new Color(0, 0, 0, 1);
            }
        }

        // The text lookup runs whether or not the image was found, so the two links can be fetched
        // independently.
        GameObject text = GameObject.Find("TransitionText");

        if (text == null)
        {
            Debug.Log("TransitionManager::Awake() Cannot find 'TransitionText' in scene.");
            // Returning here keeps whatever text link was held before.
            return;
        }

        _transitionText = text.GetComponent<TMP_Text>();
        // Emptied so no leftover message shows when the overlay is next drawn.
        _transitionText.text = "";
    }

    /// <summary>
    /// Drops every queued step, including the one currently running, so none of their done-action
    /// handlers run. It also makes the overlay fully transparent at once, with no fade. It uses the
    /// cached image directly, so FetchLinks must already have found it.
    /// </summary>
    public void ClearAll()
    {
        // Each slot is set to null before the list is emptied; the list is empty afterwards in
        // every case.
        for (int index = 0; index < this.processes.Count; index++)
        {
            this.processes[index] = null;
        }
        // Done before the list is cleared; the scene becomes visible immediately instead of
        // through a fade-out step.
        _transitionImage.color = new Color(0, 0, 0, 0);
        this.processes.Clear();
    }

    /// <summary>
    /// Runs on Unity's fixed physics timestep rather than once per rendered frame, so each step
    /// advances once per fixed tick. A completed head step is always removed at the bottom, whether
    /// or not one of the branches matched its done action.
    /// </summary>
    public void FixedUpdate()
    {
        // There is always a render pass each time the scene is loaded, so the links are fetched here instead of fading in automatically at scene start.
        if (_transitionImage == null)
        {
            // While the overlay is still missing, this search and its log message repeat on every
            // fixed tick.
            FetchLinks();

            if (_transitionImage != null)
            {
                // Undoes the opaque black that FetchLinks applies, so a freshly loaded scene is
                // not left covered.
                _transitionImage.color = new Color(0, 0, 0, 0);
            }
        }

        // An empty list means no transition is active, and this method only does the link check
        // above.
        if (this.processes.Count > 0)
        {
            // Only the head is updated. Later steps wait untouched, so queued steps run strictly
            // one after another.
            this.processes[0].Update();
            // Checked right after the update, so a step can finish on the same tick it makes its
            // last progress.
            if (this.processes[0].IsDone())
            {

                // Dispatch on the finished step's done action. Example: with queue
                // [X(done=effect)], X finishes, the queue becomes [X, fadeOut 2s], X is then
                // removed, leaving [fadeOut 2s]. That step becomes the head next tick, and since
                // its done action is unset, it is simply removed when it ends.
                if (this.processes[0].GetDoneAction() == TransitionType.effect)
                {
                    // Most branches follow the fade-out with a 2.0f wait; washHands below uses
                    // 6.0f.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.washHands)
                {
                    // Same pattern as effect, but the queued fade-out has three times the wait.
                    AddProcess(TransitionAction.fadeOut, 6.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_hardEnd)
                {
                    // Uses the typed GetScenario3 accessor, so the Scenario3 members are checked
                    // at compile time.
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario3 scenario = scenarioManager.GetScenario3();

                    if (scenarioManager != null)
                    {
                        // The nurse is moved next to the patient before the dialogue starts at the
                        // patient anchor.
                        scenario.TeleportNurseToPatient();
                        scenarioManager.StartDialogue(
                            "smith_13",
                            scenario.GetPatientAnchor().transform,
                            0
                        );
                    }

                    // Queued after the scene work; the new step only starts advancing on a later
                    // tick once this head is removed.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_borrowItem)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();

                    if (scenarioManager != null)
                    {
                        Scenario3 scenario = scenarioManager.GetScenario3();

                        // Makes the colleague object visible while the screen is in the
                        // finished-step state.
                        scenario.GetObjectBorrowColleague().SetActive(true);
                        // Loads the prefab from a Resources folder path and places the new
                        // instance at the colleague's position.
                        GameObject doorOpenAudioSource = GameObject.Instantiate(Resources.Load<GameObject>("Sounds/DoorOpen"));
                        doorOpenAudioSource.transform.position = scenario.GetObjectBorrowColleague().transform.position;

                        // Dialogue is anchored at the colleague's dialogue anchor rather than at
                        // the patient.
                        scenarioManager.StartDialogue(
                            "smith_20",
                            scenario.GetAnchorDialogueBorrowColleague().transform,
                            0
                        );
                    }

                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_borrowItemEnd)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();

                    if (scenarioManager != null)
                    {
                        // Declared dynamic, so GetObjectBorrowColleague is resolved at run time.
                        // Whatever object GetCurrentScenario returns must have that method, or the
                        // call throws.
                        dynamic scenario = scenarioManager.GetCurrentScenario();
                        // Counterpart of the borrowItem branch: the colleague object is hidden
                        // again.
                        scenario.GetObjectBorrowColleague().SetActive(false);

                        // Same spawn-and-position pattern as the door-open sound, using a
                        // different prefab.
                        GameObject doorCloseAudioSource = GameObject.Instantiate(Resources.Load<GameObject>("Sounds/DoorClose"));
                        doorCloseAudioSource.transform.position = scenario.GetObjectBorrowColleague().transform.position;
                    }

                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_moveNurseToPatient)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();

                    if (scenarioManager != null)
                    {
                        Scenario3 scenario = scenarioManager.GetScenario3();
                        // Only the teleport happens here; no dialogue is started, unlike hardEnd.
                        scenario.TeleportNurseToPatient();
                    }

                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_vomitMoveNurseToPatient)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();

                    if (scenarioManager != null) {
                        // Runtime-bound like the other dynamic branches, so the current scenario
                        // must provide the three members called below.
                        dynamic scenario = scenarioManager.GetCurrentScenario();

                        scenario.TeleportNurseToPatient();
                        // Anchored at the nurse's dialogue anchor, which sits wherever the
                        // teleport above has just placed the nurse.
                        scenarioManager.StartDialogue(
                            "smith_29",
                            scenario.GetNurseDialogueAnchor().transform,
                            0
                        );
                    }

                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_moveNurseToStation)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();

                    if (scenarioManager != null)
                    {
                        dynamic scenario = scenarioManager.GetCurrentScenario();
                        // Moves the nurse the other way, to the station, with no dialogue.
                        scenario.TeleportNurseToStation();
                    }

                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_vomits)
                {
                    // The fade-out is queued before the scene work. It cannot start until a later
                    // tick, so this ordering does not change when it plays.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    dynamic scenario = scenarioManager.GetCurrentScenario();

                    // The flag is written before the scenarioManager check, so it is set even when
                    // the rest of the branch is skipped.
                    Singleton<GameStateVariableManager>.Instance.SetGameStateVariable(GameStateVariable.scenario3_hadVomit, true);

                    if (scenarioManager != null){
                        scenarioManager.StartDialogue(
                            "smith_22",
                            scenario.GetPatientAnchor().transform,
                            0
                        );

                        // The vomit sound prefab is placed at the patient anchor.
                        GameObject vomitAudioSource = GameObject.Instantiate(Resources.Load<GameObject>("Sounds/Vomit"));
                        vomitAudioSource.transform.position = scenario.GetPatientAnchor().transform.position;

                        // The sickness-bag drop zone is switched off, then the material and
                        // function changes are applied, and finally the patient animator's vomit
                        // trigger fires.
                        scenario.DisableDropzoneSicknessBag();
                        scenario.GiveSchmidtVomitMaterial();
                        scenario.GiveSchmidtVomitFunctions();
                        scenario.GetPatientAnimator().SetTrigger("vomit");
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_vomitsInBag)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario3 scenario = scenarioManager.GetScenario3();

                    // Sets the same hadVomit flag as the scenario3_vomits branch, so later checks
                    // of that flag cannot tell the two outcomes apart.
                    Singleton<GameStateVariableManager>.Instance.SetGameStateVariable(GameStateVariable.scenario3_hadVomit, true);

                    if (scenarioManager != null)
                    {
                        GameObject vomitAudioSource = GameObject.Instantiate(Resources.Load<GameObject>("Sounds/Vomit"));
                        vomitAudioSource.transform.position = scenario.GetPatientAnchor().transform.position;

                        scenario.DisableDropzoneSicknessBag();
                        scenario.GiveSchmidtVomitFunctions();

                        scenarioManager.StartDialogue(
                            "smith_22",
                            scenario.GetPatientAnchor().transform,
                            0
                        );

                        scenario.GetPatientAnimator().SetTrigger("vomit");
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_vomitComplaint) {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    dynamic scenario = scenarioManager.GetCurrentScenario();

                    if (scenarioManager != null) {
                        scenarioManager.StartDialogue(
                            "smith_27b",
                            scenario.GetPatientAnchor().transform,
                            0
                        );
                        scenario.TeleportNurseToPatient();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario3_complaint)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    dynamic scenario = scenarioManager.GetCurrentScenario();

                    if (scenarioManager != null)
                    {
                        scenarioManager.StartDialogue(
                            "smith_12b",
                            scenario.GetPatientAnchor().transform,
                            0
                        );
                        scenario.TeleportNurseToPatient();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.backToTitle)
                {
                    // A non-additive LoadScene finishes on a later frame. The fade-out added next
                    // therefore stays in the persistent queue and plays in the new scene. That
                    // scene's overlay is found by the null check at the top of this method and set
                    // transparent.
                    SceneManager.LoadScene("end");

                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_insertUrinaryCatheter)
                {
                    // Plays after the catheter is shown, because the fade-out only advances on
                    // later ticks.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();

                    if (scenarioManager != null) {
                        // The catheter object is activated before its rope is generated.
                        scenario.GetObjectUrinaryCatheter().SetActive(true);
                        scenario.GenerateCatheterRope();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_oxygenHumidifier)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();

                    if (scenarioManager != null)
                    {
                        // Only toggles the humidifier object on; no event or dialogue is involved.
                        scenario.GetObjectOxygenHumidifier().SetActive(true);
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_cough)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();

                    if (scenarioManager != null)
                    {
                        // Cough behaviour is delegated entirely to the scenario object.
                        scenario.HandleMakeCoughBehaviour();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_doctorComes)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();

                    if (scenarioManager != null)
                    {
                        // The doctor's arrival is delegated to Scenario2.DoctorComes.
                        scenario.DoctorComes();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_endTimelapse)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();

                    if (scenarioManager != null)
                    {
                        // First timelapse end; the second one below calls AfterTimelapse2 instead.
                        scenario.AfterTimelapse1();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_endTimelapse2)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();

                    if (scenarioManager != null)
                    {
                        // Second timelapse end.
                        scenario.AfterTimelapse2();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.giveMedicine)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    // Reads a medicine name stored in PlayerPrefs by other code. A missing key or
                    // a string that is not a GameEvent member name makes Enum.Parse throw, and the
                    // parse is case-sensitive.
                    GameEvent medicine = (GameEvent)System.Enum.Parse(typeof(GameEvent), PlayerPrefs.GetString("medicine_to_give"));
                    // Start and End are called in the same tick, so listeners see the medicine
                    // event begin and finish together.
                    Singleton<EventManager>.Instance.StartEvent(medicine);
                    Singleton<EventManager>.Instance.EndEvent(medicine);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    // The tablet's last medicine object is cleared in every scenario, not only in
                    // Scenario2.
                    scenarioManager.GetTabletInterface().ClearLastMedicineObject();

                    // The three checks below are independent. A given event sets at most one flag,
                    // and CheckState8Conditions runs after any medicine, including ones that set
                    // none.
                    if (scenarioManager.GetCurrentScenario() == scenarioManager.GetScenario2()) {
                        Scenario2 scenario2 = scenarioManager.GetScenario2();
                        // Each medicine sets its own flag.
                        if (medicine == GameEvent.scenario2_giveMedicineMorphine_2_5mg)
                            scenario2._gaveMorphine_2_5mg = true;
                        if (medicine == GameEvent.scenario2_giveParacetamol_1g)
                            scenario2._gaveParacetamol = true;
                        if (medicine == GameEvent.scenario2_givePipercallin)
                            scenario2._gavePipercillin = true;

                        // Re-evaluated after every medicine, so the flag for this dose is already
                        // set when the check reads it.
                        scenario2.CheckState8Conditions();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_niv)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();
                    // Here the scenario work runs before the fade-out is queued; as in the other
                    // branches, the order does not affect timing.
                    scenario.HandleNIV();
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_cpap)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();
                    // Starts CPAP; the cpapEnd branch below calls FinishCPAP.
                    scenario.HandleCPAP();
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_cpapEnd)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();
                    scenario.FinishCPAP();
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_timelapseToEndDialogue)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();
                    // Starts the closing dialogue while the screen is in the finished-step state.
                    scenario.PlayEndDialogue();
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_transitionIntoProperBedrest)
                {
                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();
                    scenario.MakeHenrikSit();
                    // Starts one event and ends a different one: the properBedrest event begins as
                    // the transition event closes.
                    Singleton<EventManager>.Instance.StartEvent(GameEvent.scenario2_properBedrest);
                    Singleton<EventManager>.Instance.EndEvent(GameEvent.scenario2_transitionIntoProperBedrest);

                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario4_stateTransition)
                {
                    // The ScenarioManager is looked up by name and used in one chained expression.
                    Scenario4 scenario = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>().GetScenario4();

                    Debug.Log("Last Scenario State is " + scenario.GetScenarioState().ToString());

                    // The thresholds add up. For example, state 5 raises the bed and swaps the
                    // pillows, puts on no mask, and fires "state5". State 7 does all of that, adds
                    // the mask, and fires "state7". States 1 to 3 change only the animator.
                    if(scenario.GetScenarioState() >= 4)
                    {
                        //hinten pillow aus, vorne pillow an
                        scenario.GetBedAnimator().SetTrigger("bed70");
                        // Logged after the bed trigger fires; the pillow swap and collider follow.
                        Debug.Log("Moving Bed up");
                        scenario.GetState1Pillow().gameObject.SetActive(false);
                        scenario.GetState2Pillow().gameObject.SetActive(true);
                        // Enabled only together with the raised-bed trigger, so the upright
                        // collider matches the bed pose.
                        scenario.EnableBedUprightCollider();
                    }
                    if(scenario.GetScenarioState() >= 6)
                    {
                        // Only states 6 and above get the mask, on top of the bed changes applied
                        // above.
                        scenario.GetMaskManager().PutOnMask();
                    }
                    if (scenario.GetScenarioState() != 0)
                    {
                        Debug.Log("Setting Animator to state" + scenario.GetScenarioState().ToString());
                        // The trigger name is built by string concatenation, so the patient
                        // animator needs a trigger named "stateN" for every reachable state number
                        // above zero.
                        scenario.GetPatientAnimator().SetTrigger("state" + scenario.GetScenarioState().ToString());
                    }
                    else
                    {
                        // State 0 is mapped to "state1", so states 0 and 1 end in the same pose.
                        scenario.GetPatientAnimator().SetTrigger("state1");
                    }
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario4_sitPatientUprightNurseComes)
                {

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario4 scenario = scenarioManager.GetScenario4();
                    // Copies position and Euler rotation from the spawner, placing the nurse
                    // exactly on that marker.
                    scenario._objectNurse.transform.position = scenario._objectNurseSpawnerPatient.transform.position;
                    scenario._objectNurse.transform.eulerAngles = scenario._objectNurseSpawnerPatient.transform.eulerAngles;

                    // The anchor field is passed directly instead of through .transform, unlike
                    // the Scenario3 branches.
                    scenarioManager.StartDialogue(
                        "stroke_nurse_sit_up",
                        scenario._anchorDialogue_patient,
                        0
                    );
                    // Zero wait time, unlike the 2.0f used by the neighbouring branches.
                    AddProcess(TransitionAction.fadeOut, 0.0f, TransitionType.unset);
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_deployAirOxyblender)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    Scenario2 scenario = scenarioManager.GetScenario2();

                    if (scenarioManager != null)
                    {
                        // Only the visuals are shown; no event is raised here.
                        scenario.ShowAirOxyblenderVisuals();
                    }
                } 
                else if (this.processes[0].GetDoneAction() == TransitionType.bedRest0)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        // The bed-rest value is passed as a string matching the done action's
                        // suffix, to whatever scenario is current.
                        scenarioManager.GetCurrentScenario().SetBedRest("0");
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.bedRest20)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        // Same as bedRest0 with "20".
                        scenarioManager.GetCurrentScenario().SetBedRest("20");
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.bedRest45)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        // Same as bedRest0 with "45".
                        scenarioManager.GetCurrentScenario().SetBedRest("45");
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.bedRest90)
                {
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        // Same as bedRest0 with "90".
                        scenarioManager.GetCurrentScenario().SetBedRest("90");
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_relativeCallStart)
                {
                    // The relative-call branches cast the current scenario to Scenario2, so that
                    // cast throws InvalidCastException if a different scenario type is current.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if(scenarioManager != null)
                    {
                        ((Scenario2)scenarioManager.GetCurrentScenario()).ActivateRelativeCallStart();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_relativeCallAccepts)
                {
                    // Same cast pattern as relativeCallStart.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario2)scenarioManager.GetCurrentScenario()).AcceptRelativeCall();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario2_relativeCallEnd)
                {
                    // Ends the call begun by the two branches above.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario2)scenarioManager.GetCurrentScenario()).EndRelativeCall();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_patientFalls)
                {
                    // The scenario5 branches cast to Scenario5, so each one needs a Scenario5 to
                    // be current.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).MakePatientFall();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_patientComplains)
                {
                    // Triggers the patient complaint while the screen is in the finished-step
                    // state.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).MakePatientComplain();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_patientSitsTableWheelchair)
                {
                    // Moves the patient to the table and wheelchair setup.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).MakePatientSitAtTable();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_patientSitsBedWithFood)
                {
                    // Seats the patient at the bed with food.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).MakePatientSitAtBedWithFood();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_fallPatientBackToBed)
                {
                    // Returns the fallen patient to bed.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).FallPatientBackToBed();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_patientFallsGetAnnaForcedEnd)
                {
                    // Runs the forced-end path after a fall.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).GetAnnaForcedEnd();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_patientSitsAtBedSafe)
                {
                    // Seats the patient safely at the bed.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).MakePatientSitAtBedSafe();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_daughterComes) 
                {
                    // Brings the daughter into the room.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).MakeDaughterEnterRoom();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_daughterMovesWithPlayerToNurseRoom)
                {
                    // Moves the daughter and the player together to the nurse room.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).MakeDaughterMoveToNurseRoomWithPlayer();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_fallBringBackNurse)
                {
                    // Brings the nurse back after the transition.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).BringBackNurseAfterTransition();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_getAnnaFalseAlarm)
                {
                    // Handles the false-alarm path after the transition.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).GetAnnaFalseAlarmAfterTransition();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_colleagueComes)
                {
                    // The colleague arrives; the next branch is its counterpart.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).ColleagueComesAfterTransition();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_colleagueLeaves)
                {
                    // The colleague leaves.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).ColleagueLeavesAfterTransition();
                    }
                }
                else if (this.processes[0].GetDoneAction() == TransitionType.scenario5_daughterStepAway)
                {
                    // The daughter steps away.
                    AddProcess(TransitionAction.fadeOut, 2.0f, TransitionType.unset);

                    ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
                    if (scenarioManager != null)
                    {
                        ((Scenario5)scenarioManager.GetCurrentScenario()).DaughterStepAwayTransition();
                    }
                }

                // Reached for every completed step, matched or not. Handlers only append, so index
                // 0 is still the finished step here.
                this.processes[0] = null;
                this.processes.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// The count includes the step currently running at index 0.
    /// </summary>
    public int CountProcesses() {
        return this.processes.Count;
    }

    /// <summary>
    /// Appends to the end, so the new step runs only after everything already queued. The optional
    /// text defaults to an empty string.
    /// </summary>
    public void AddProcess(TransitionAction currentAction, float waitTime, TransitionType doneAction, string text = "") {
        Debug.Log("Adding Transition Process");
        this.processes.Add(new TransitionProcess(currentAction, waitTime, doneAction, text));
    }

    /// <summary>
    /// Returns the step that will run last, so callers can reach what they just queued. It returns
    /// null and logs when the queue is empty, so callers must check.
    /// </summary>
    public TransitionProcess GetLastProcess() {
        if (this.processes.Count > 0) {
            return this.processes[this.processes.Count - 1];
        }
        Debug.Log("TransitionManager::GetLastProcess() There is no last process to return");
        return null;
    }

    /// <summary>
    /// Replaces the whole queue, including the running head, with a single new step. The discarded
    /// steps' done actions never run, and the overlay is left as it currently is.
    /// </summary>
    public void SetProcess(TransitionAction currentAction, float waitTime, TransitionType doneAction, string text = "") {
        this.processes.Clear();
        this.processes.Add(new TransitionProcess(currentAction, waitTime, doneAction, text));
    }
}
