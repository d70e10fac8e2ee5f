/*
 * Plays scenario 4 from the nurses' station to the end through the GameTest helpers, starting it
 * in the constructor. Call takes the first phone entry and answers its dialogue. PutOn brings a
 * device to its dropzone and then either answers the dialogue the touch opened or releases the
 * device. MeasureEverything raises every assessment and places the cuff and the oximeter, which
 * the tests need before the EWS checked flags are set. The tests check the state number, which
 * buttons and objects are active, tablet texts, positions and the tracked actions.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Scenario 4, Mr Smith after his stroke, in "room_module3_scenario1" as example/Play builds it.
public class Room4Tests : GameTest
{
    public Room4Tests()
    {
        Run("click StartViewController StartScenario 4", "wait 0.1");
    }

    private static Scenario4 Scenario { get { return Find<Scenario4>("Scenario4"); } }

    /// <summary>
    /// Looked up on each read, like Scenario; PutOn asks it whether a dialogue is open.
    /// </summary>
    private static ScenarioManager Manager { get { return Find<ScenarioManager>("ScenarioManager"); } }

    // The first call the phone offers, and its answer.
    private static void Call(string id)
    {
        // No index is given, so the click goes to the PhoneCallItem clone the lookup finds first,
        // and that call's dialogue must be the expected one.
        Run("click Phone OpenPhone", "click PhoneCallItem(Clone) OnPhoneCallItemClicked");
        AssertDialogue(id);
        Answer();
    }

    // A device brought to its place at the patient: the first time its dialogue puts it on, later
    // it is taken off and put back.
    private static void PutOn(string device, string dropzone)
    {
        Run("grab " + device + " right", "touch " + dropzone + " " + device);
        // The check runs after the touch. If a dialogue opened, its answer is clicked and the
        // device is not released; otherwise the device is released at the dropzone.
        Run(Manager.IsInDialogue() ? "click AnswerElement(Clone) ClickAnswer" : "release " + device);
    }

    private static void MeasureEverything()
    {
        // The glucose pen event comes before the glucose meter, the order the meter needs in the
        // other rooms' tests.
        Event("checkPulse");
        Event("patientInterface_checkRespirationRate");
        Event("patientInteraction_thermometer");
        Event("useGlucosePen");
        Event("patientInteraction_glucoseMeter");
        PutOn("BloodPressureCuff", "DropzoneArm");
        PutOn("PulseOximeter", "DropzoneFinger");
    }

    private static bool Variable(GameStateVariable variable)
    {
        return Singleton<GameStateVariableManager>.Instance.GetGameStateVariable(variable);
    }

    [Fact]
    public void TheRunGoesFromTheStationToTheEnd()
    {
        // Before the patient room, the state is -1, the player stands at StartSpawn and the
        // patient room button is hidden.
        Assert.Equal(-1, State);
        Assert.Equal(GameObject.Find("StartSpawn").transform.position, GameObject.Find("Player").transform.position);
        Assert.False(Scenario._objectButtonGoToPatientRoom.activeSelf);
        // No message shows during the first 7.5 s, then the nurse's introduction opens; answering
        // it shows the button.
        Run("wait 7.5");
        Assert.Equal("", Message());
        AssertDialogue("stroke_nurse_introduction");
        Answer();
        Assert.True(Scenario._objectButtonGoToPatientRoom.activeSelf);
        Event("goToPatientRoom");
        AssertState(0);

        Run("click Tablet ShowViewPrescriptionTable", "click Tablet ShowViewMedicine");
        Assert.Equal("1gm of Paracetamol IV", Text("Tablet/ViewMedicine/MedItems/MedItem(Clone)/_textMedicine"));
        // Paracetamol gives 1, and the water with its dialogue gives 3, where the EWS reads 9.
        Event("scenario4_give1gmIVParacetamol");
        AssertState(1);
        Event("scenario4_giveMrSmithWater");
        AssertDialogue("newstroke_water");
        Answer();
        AssertState(3);
        Assert.Equal("9", Scenario.GetEWS());

        // Nurse Finn's dialogue shows the suction button. Sitting the patient up runs two
        // dialogues, puts the nurse at her patient spawn and gives 4, with the upright pillow and
        // the bed collider.
        Event("scenario4_state3_callNurseFinnForHelpDialogue22");
        Answer();
        Assert.True(Scenario._objectButtonSuctionOralCavity.activeSelf);
        Event("scenario4_sitPatientUprightStarted");
        Answer();
        AssertDialogue("stroke_nurse_sit_up");
        Assert.Equal(GameObject.Find("NurseSpawnerPatient").transform.position, GameObject.Find("Nurse").transform.position);
        Answer();
        AssertState(4);
        WaitUntil(() => GameObject.Find("PillowState2") != null);
        Assert.Null(GameObject.Find("PillowState1"));
        Assert.True(Scenario._bedUprightCollider.activeSelf);
        Event("scenario4_suctionPatientsOralCavity");
        Answer();
        // Suction gives state 5.
        AssertState(5);

        Call("newstroke_dialogue_27");
        // The mask's first placement opens its dialogue, which PutOn answers. State 6 then turns
        // to 7 between 59 and 60.5 s.
        PutOn("OxygenMask", "DropzoneMask");
        AssertState(6);
        Assert.True(Scenario._objectOxygenMaskOnPatient.activeSelf);
        Run("wait 59");
        Assert.Equal(6, State);
        Run("wait 1.5");
        Assert.Equal(7, State);
        // The infusion and the mask's oxygen tube.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<RopeBetweenTwoPoints>().Count(r => r.transform.parent == null));

        Call("newstroke_dialogue_33");
        Event("scenario4_increateOxygenTo10L");
        WaitUntil(() => Scene == "end");
        Assert.Equal("end", Scene);
        // Each step text must appear among the tracked actions, in any order.
        string[] tracked = Singleton<TrackingManager>.Instance.GetTrackingActions().Select(a => a.GetText()).ToArray();
        foreach (string step in new[] { "Got introduction by nurse", "Went to patient room", "Gave 1gm of IV paracetamol to patient", "Gave water to patient",
            "Sat patient upright", "Did oral cavity suction", "Gave patient oxygen mask", "Changed scenario to state 7", "Increased oxygen to 10L" })
        {
            Assert.Contains(step, tracked);
        }
    }

    [Fact]
    public void TalkingToThePatientInStateOneTurnsTheTalkButtonOff()
    {
        Event("goToPatientRoom");
        Event("scenario4_give1gmIVParacetamol");
        AssertState(1);
        // In state 1 the talk button is on; answering the patient's dialogue turns it off within
        // 0.1 s.
        Assert.True(Scenario._objectButtonCommunication.activeSelf);
        Event("patientInterface_talk");
        AssertDialogue("stroke_patient_state_0");
        Answer();
        Run("wait 0.1");
        Assert.False(Scenario._objectButtonCommunication.activeSelf);
    }

    [Fact]
    public void TheTabletScoresTheAssessmentsOfStatesZeroAndSeven()
    {
        Event("goToPatientRoom");
        AssertState(0);
        MeasureEverything();
        // Measuring in state 0 shows 91% on both the oximeter and the tablet, with an EWS of 7,
        // and sets the state 0 flag.
        Assert.Equal("91%", Text("PulseOximeter/Canvas/Value"));
        Assert.Equal("91%", Text("Tablet/ViewAssessment/AssessmentInterface/_textOxygenSaturation"));
        Assert.Equal("7", Text("Tablet/ViewAssessment/AssessmentInterface/_textEWS"));
        Assert.True(Variable(GameStateVariable.scenario4_state0_checkedEWS));

        // State 6 after the mask; its talk with every assessment done gives state 7.
        Run("key T");
        // T forces state 5 so that the mask call can follow at once.
        AssertState(5);
        Call("newstroke_dialogue_27");
        PutOn("OxygenMask", "DropzoneMask");
        AssertState(6);
        MeasureEverything();
        Event("patientInterface_talk");
        Answer();
        AssertState(7);
        // The state 7 flag stays false until everything is measured again in state 7, where
        // saturation reads 88% and pressure 90/56.
        Assert.False(Variable(GameStateVariable.scenario4_state7_checkedEWS));
        MeasureEverything();
        Assert.Equal("88%", Text("Tablet/ViewAssessment/AssessmentInterface/_textOxygenSaturation"));
        Assert.Equal("90/56", Text("Tablet/ViewAssessment/AssessmentInterface/_textBloodPressure"));
        Assert.True(Variable(GameStateVariable.scenario4_state7_checkedEWS));
        Event("scenario4_state7_communicateToPatientDialogue29");
        Answer();
        // Talking after the state 7 check shows the object for reporting the EWS to Nurse Finn.
        Assert.True(Scenario._objectScenario4_state7_reportEWSToNurseFinnDialogue30.activeSelf);
    }

    [Fact]
    public void WithTheEWSCheckedTheNurseHearsTheStateThenTheEWSAndTheDoctorIsCalledBack()
    {
        Event("goToPatientRoom");
        MeasureEverything();
        // After measuring, only the state report is offered; the EWS report comes after call
        // newstroke_dialogue_11 and the state report.
        Assert.True(Scenario._objectScenario4_state0_reportPatientsStateToNurseDialogue2.activeSelf);
        Assert.False(Scenario._objectScenario4_state0_reportPatientsEWSToNurse.activeSelf);
        Call("newstroke_dialogue_11");
        Event("scenario4_state0_reportPatientsStateToNurseDialogue2");
        AssertDialogue("newstroke_dialogue_2");
        Answer();
        Assert.False(Scenario._objectScenario4_state0_reportPatientsStateToNurseDialogue2.activeSelf);
        Event("scenario4_state0_reportPatientsEWSToNurse");
        AssertDialogue("newstroke_dialogue_4");
        Answer();
        Run("click Phone OpenPhone");
        // The texts under the phone's call items must list the doctor call and then the call back.
        Assert.Equal("Call doctor and state the urgency of the situation Get back to the duty doctor", Screen("PhoneManager/PhoneInterface/PhoneCallItems/"));
    }

    [Fact]
    public void EveryDialogueHasItsFileAndRaisesWhatTheScenarioWaitsFor()
    {
        // Every name in DatabaseDialogues and each id listed must load as a valid dialogue.
        foreach (string id in Enum.GetNames(typeof(DatabaseDialogues)).Concat(new[] { "stroke_nurse_introduction", "stroke_nurse_state_0",
            "stroke_nurse_state_1", "stroke_nurse_state_2", "stroke_nurse_state_3", "stroke_nurse_state_7", "stroke_nurse_sit_up", "stroke_patient_sit_up",
            "newstroke_dialogue_19", "newstroke_water", "newstroke_thermometer", "newstroke_oximeter", "newstroke_bloodPressure", "newstroke_oxygenMask" }))
        {
            Assert.True(new Dialogue(id)._isValid, id);
        }

        Transform anchor = GameObject.Find("AnchorDialoguePatient").transform;
        foreach (string id in new[] { "stroke_nurse_introduction", "stroke_patient_state_0", "newstroke_dialogue_22", "newstroke_dialogue_27", "newstroke_dialogue_33" })
        {
            // These dialogues are started directly at the patient anchor and answered one after
            // another, without the scenario's steps. The seven buttons and objects must all be
            // shown afterwards.
            Manager.StartDialogue(id, anchor);
            Answer();
        }
        foreach (GameObject shown in new[] { Scenario._objectButtonGoToPatientRoom, Scenario._objectButtonTalkToNurse, Scenario._objectButtonOralHygiene,
            Scenario._objectButtonPatientUpright, Scenario._objectButtonSuctionOralCavity, Scenario._objectOxygenMask, Scenario._objectButtonIncreaseOxygenTo10L })
        {
            // Passing the object's name as the message lets a failure point to the hidden object.
            Assert.True(shown.activeSelf, shown.name);
        }
    }

    [Fact]
    public void TheThermometerAtTheEarAndTheGlucometerAfterTheGlucosePenMeasure()
    {
        Event("goToPatientRoom");
        // Touching the ear with the thermometer opens its dialogue; once it is answered, the
        // thermometer in the right hand shows 37.9°C.
        Run("grab Thermometer right", "touch DropzoneEar Thermometer");
        AssertDialogue("newstroke_thermometer");
        Answer();
        Assert.Equal("37.9°C", Text("Player/RightHand/Thermometer/_textTemperature"));
        Run("grab GlucosePen left", "touch DropzoneFingertip GlucosePen", "release GlucosePen");
        Run("grab Glucometer left", "touch DropzoneGlucometer Glucometer", "release Glucometer");
        Run("click Tablet ShowViewAssessment");
        // The tablet shows the same temperature, and 12.3 mmol/L glucose because the pen was used
        // before the glucometer.
        Assert.Equal("37.9°C", Text("Tablet/ViewAssessment/AssessmentInterface/_textTemperature"));
        Assert.Equal("12.3 mmol/L", Text("Tablet/ViewAssessment/AssessmentInterface/_textBloodGlucose"));
    }
}
