/*
 * Drives scenario 2 through the GameTest helpers. The constructor starts the scenario from the
 * start view, and each test then feeds scripted clicks, grabs, events and waits. Each test checks
 * the scenario state number, the dialogue that opens, tablet texts and the tracked actions. Many
 * waits sit just past the moment the scenario acts, so a changed timer moves the expected dialogue
 * or state. Answer closes each dialogue before the next step, and several tests switch Henrik's
 * interruptions off in PlayerPrefs so that only the dialogues they assert can open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Scenario 2, Margrethe, in "room_module2_scenario1" as example/Play builds it.
public class Room2Tests : GameTest
{
    public Room2Tests()
    {
        // Every test begins from this started scenario, with 0.1 s passed after the start click.
        Run("click StartViewController StartScenario 2", "wait 0.1");
    }

    /// <summary>
    /// Each read calls Find again, so a test always gets the Scenario2 object present at that
    /// moment.
    /// </summary>
    private static Scenario2 Scenario { get { return Find<Scenario2>("Scenario2"); } }

    private static void Call(int item)
    {
        // Opens the phone, clicks the call entry at the given index, then waits 2.1 s before the
        // caller checks which dialogue the call started.
        Run("click Phone OpenPhone", "click PhoneCallItem(Clone)[" + item + "] OnPhoneCallItemClicked", "wait 2.1");
    }

    [Fact]
    public void TheRunGoesThroughItsStagesToTheEnd()
    {
        // Henrik's talk at the start and his complaint are switched off, so neither opens a
        // dialogue between the ones this run asserts.
        PlayerPrefs.SetInt(SettingsItem.settings_scenario2_henrikTalksAtBeginning.ToString(), 0);
        PlayerPrefs.SetInt(SettingsItem.settings_scenario2_henrikComplains.ToString(), 0);
        Run("click Phone AcceptIncomingCall");
        AssertDialogue("margrethe_1");
        Answer();
        Event("interaction_doorPatientRoom");
        Run("wait 0.1");
        // Entering the patient room gives state 1 within the 0.1 s wait, and the bedrest
        // transition gives 3 after 2.1 s.
        Assert.Equal(1, State);
        Event("scenario2_transitionIntoProperBedrest");
        Run("wait 2.1");
        Assert.Equal(3, State);
        Run("grab OxygenHumidifier right", "touch DropzoneOxygenWall OxygenHumidifier", "release OxygenHumidifier");
        // At this point placing the humidifier leaves the state at 3, unlike
        // MedicinesCoughingAndTheHeatedHumidifierReachStageEight where it gives 4, and it opens
        // margrethe_10.
        Assert.Equal(3, State);
        AssertDialogue("margrethe_10");
        Answer();
        AssertDialogue("margrethe_11");
        Answer();
        Event("scenario2_calmPatientDown");
        Answer();
        Run("wait 0.1");
        // Calming the patient after the two humidifier dialogues gives state 5.
        Assert.Equal(5, State);

        Call(1);
        AssertDialogue("margrethe_14");
        Answer();
        // Answering the first phone call's dialogue is what unlocks the doctor actions checked
        // here.
        Assert.True(Scenario._doctorActionsUnlocked);
        Event("scenario2_giveParacetamol_1g");
        Run("wait 0.1");
        // Paracetamol at state 5 moves the run to 7, and after the next call's margrethe_08 the
        // state reads 6.
        Assert.Equal(7, State);
        Call(1);
        AssertDialogue("margrethe_08");
        Answer();
        AssertState(6);
        // The air oxyblender is not yet in the scene at this point, so the test polls until it
        // exists before grabbing it.
        WaitUntil(() => GameObject.Find("AirOxyblender") != null);
        Run("grab AirOxyblender left", "touch DropzoneAirOxyblender AirOxyblender", "release AirOxyblender", "wait 0.1");
        // Placing the oxyblender gives 8 and opens margrethe_17. margrethe_18 follows after 22.5
        // s, margrethe_19 2.1 s after the flow goes to 4, and the closing pair after the NIV cure.
        Assert.Equal(8, State);
        AssertDialogue("margrethe_17");
        Answer();
        Run("wait 22.5");
        AssertDialogue("margrethe_18");
        Answer();
        Event("scenario2_increaseAirOxyblenderFlowTo4");
        Run("wait 2.1");
        AssertDialogue("margrethe_19");
        Answer();
        Event("scenario2_startNIVCure");
        Run("wait 12.5");
        AssertDialogue("margrethe_20_21");
        Answer();
        Run("wait 2.1");
        AssertDialogue("margrethe_20_21b");
        Answer();
        WaitUntil(() => Scene == "end");
        Assert.Equal("end", Scene);
        // The tracking list must hold Henrik sitting down with a time in the 13:00 minute, the
        // same clock the end list in the next test starts from.
        Assert.Contains(Singleton<TrackingManager>.Instance.GetTrackingActions(), a => a.GetText() == "Henrik sits down" && a.GetTimeAsString().StartsWith("13:00:"));
    }

    [Fact]
    public void TheEndSceneListsWhatTheNurseDidAndGoesBackToTheTitle()
    {
        // Each step is followed by a one-second wait, so the tracked actions fall on successive
        // seconds, 13:00:00 through 13:00:03.
        Event("interaction_doorPatientRoom");
        Run("wait 1");
        Event("scenario2_makePatientCough");
        Run("wait 1");
        Event("scenario2_giveParacetamol_1g");
        Run("wait 1", "click Tablet ShowViewPrescriptionTable", "wait 1");
        Event("backToTitle");
        WaitUntil(() => Scene == "end");
        // Texts under EndCanvas/Items/ are cut after ": ", and Chunk(2) pairs each action with its
        // time, so "Moved to patient room" and "13:00:00" become one entry. The state change to 1
        // is listed as an action of its own.
        Assert.Equal(new[] { "Moved to patient room 13:00:00", "Scenario state changed to 1 13:00:00", "Tried to make the patient cough. 13:00:01",
            "Paracetamol 1g has been given to the patient. 13:00:02", "Checked Prescription Chart 13:00:03" },
            Host.Texts().Where(t => t.StartsWith("EndCanvas/Items/")).Select(t => t.Substring(t.IndexOf(": ") + 2)).Chunk(2).Select(p => p[0] + " " + p[1]));
        // Leaving the end scene goes to the title, whose scenario title must read Scenario 2.
        Run("click StartViewController BackToTitleScene");
        Assert.Equal("title", Scene);
        Assert.Equal("Scenario 2", Text("TitleCanvas/Title/title_scenario2"));
    }

    [Fact]
    public void HenrikSpeaksAndComplainsWhenTheSettingsAreOn()
    {
        // No setting is changed here. Henrik's start talk comes 15.1 s after entering the room,
        // and his complaint comes between 44 and 45.5 s after margrethe_04 is answered; the two
        // waits bracket that moment.
        Event("interaction_doorPatientRoom");
        Run("wait 15.1");
        AssertDialogue("margrethe_04");
        Answer();
        Run("wait 44");
        Assert.DoesNotContain("margrethe_15", Log);
        Run("wait 1.5");
        AssertDialogue("margrethe_15");
    }

    [Fact]
    public void NothingInterruptsWhenTheSettingsAreOff()
    {
        PlayerPrefs.SetInt(SettingsItem.settings_scenario2_henrikTalksAtBeginning.ToString(), 0);
        PlayerPrefs.SetInt(SettingsItem.settings_scenario2_henrikComplains.ToString(), 0);
        PlayerPrefs.SetInt(SettingsItem.settings_scenario2_henrikDaughterCall.ToString(), 0);
        // With all three Henrik settings at 0, the 70 s after the humidifier is placed must pass
        // with no message shown.
        Event("interaction_doorPatientRoom");
        Event("scenario2_transitionIntoProperBedrest");
        Run("grab OxygenHumidifier right", "touch DropzoneOxygenWall OxygenHumidifier", "release OxygenHumidifier");
        Run("wait 70");
        Assert.Equal("", Message());
    }

    [Fact]
    public void EveryDialogueTheScenarioStartsHasItsFile()
    {
        foreach (string id in new[] { "margrethe_1", "margrethe_02", "margrethe_03", "margrethe_04", "margrethe_05", "margrethe_06", "margrethe_07",
            "margrethe_08", "margrethe_09", "margrethe_10", "margrethe_11", "margrethe_12", "margrethe_13", "margrethe_14", "margrethe_15",
            "margrethe_16", "margrethe_17", "margrethe_18", "margrethe_19", "margrethe_20_21", "margrethe_20_21b", "scenario2_relative1" })
        {
            // Each id is passed as the assert message, so a failing run names the dialogue whose
            // file did not load as valid.
            Assert.True(new Dialogue(id)._isValid, id);
        }
    }

    [Fact]
    public void MedicinesCoughingAndTheHeatedHumidifierReachStageEight()
    {
        PlayerPrefs.SetInt(SettingsItem.settings_scenario2_henrikTalksAtBeginning.ToString(), 0);
        // Only the start talk is switched off. Here the humidifier, placed right after entering
        // the room, gives state 4 and its water object.
        Event("interaction_doorPatientRoom");
        Run("grab OxygenHumidifier right", "touch DropzoneOxygenWall OxygenHumidifier", "release OxygenHumidifier");
        AssertState(4);
        Assert.True(GameObject.Find("HumidifierWater") != null);
        Event("scenario2_giveMedicineMorphine_2_5mg");
        // Morphine gives 5, and pipercillin followed by paracetamol gives 7.
        AssertState(5);
        Event("scenario2_givePipercallin");
        Event("scenario2_giveParacetamol_1g");
        AssertState(7);
        Event("scenario2_makePatientCough");
        Answer();
        // The doctor actions are unlocked directly rather than through a phone call; after that,
        // placing the oxyblender reaches 8.
        Scenario.UnlockDoctorActions();
        Run("wait 0.1", "grab AirOxyblender left", "touch DropzoneAirOxyblender AirOxyblender", "release AirOxyblender");
        AssertState(8);
    }

    [Fact]
    public void AMedicineGivenThroughItsTransitionSetsOnlyItsOwnFlag()
    {
        // The medicine is named in PlayerPrefs before the giveMedicine transition is added
        // straight to the TransitionManager. The test waits for the morphine flag, then checks
        // that the paracetamol and pipercillin flags stay false.
        PlayerPrefs.SetString("medicine_to_give", "scenario2_giveMedicineMorphine_2_5mg");
        Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.giveMedicine, "");
        WaitUntil(() => Scenario._gaveMorphine_2_5mg);
        Assert.True(Scenario._gaveMorphine_2_5mg);
        Assert.False(Scenario._gaveParacetamol || Scenario._gavePipercillin);
    }

    [Fact]
    public void TheTabletRequestsRaiseTheirEventsAndAreMarkedDone()
    {
        Scenario.UnlockDoctorActions();
        Run("click Tablet ShowViewActions");
        // Once the doctor actions are unlocked, the texts after ": " of the action items, joined
        // with spaces, must list the three requests in this order.
        Assert.Equal("Request EKG Request BCT Request ABG", string.Join(" ", Host.Texts().Where(t => t.Contains("RemoteActionItem(Clone)/_textAction")).Select(t => t.Substring(t.IndexOf(": ") + 2))));
        // The clicked item must start the BCT request event and log that the remote action
        // finished with True.
        Run("click RemoteActionItem(Clone)[2] OnClick");
        Assert.Contains("Starting Event scenario2_tablet_requestBCT", Log);
        Assert.Contains("Remote Action finished: True", Log);
    }

    // The tubes made from the prefab (the mask manager's placeholder one is its child).
    private static RopeBetweenTwoPoints[] Tubes()
    {
        return Object.FindObjectsOfType<RopeBetweenTwoPoints>().Where(r => r.transform.parent == null).ToArray();
    }

    [Fact]
    public void TubesRunBetweenTheirAnchorsAndAreReplacedOrRemoved()
    {
        // At the start there is exactly one root tube. After the humidifier is placed there is
        // still one, and its first point sits on the humidifier mask anchor.
        Assert.Single(Tubes());
        Run("grab OxygenHumidifier right", "touch DropzoneOxygenWall OxygenHumidifier", "release OxygenHumidifier", "wait 0.1");
        RopeBetweenTwoPoints tube = Assert.Single(Tubes());
        LineRenderer line = tube.GetComponent<LineRenderer>();
        Assert.Equal(GameObject.Find("_objectAnchorHumidifierMask").transform.position, line.GetPosition(0));
        // Deleting the humidifier mask through the rope manager leaves no root tube after 0.1 s.
        Scenario.GetRopeManager().DeleteHumidifierMask();
        Run("wait 0.1");
        Assert.Empty(Tubes());

        // Putting the mask on and installing the humidifier through the mask manager builds one
        // tube again. Its last point, at positionCount - 1, sits on the oxygen humidifier anchor.
        Run("click MaskManager PutOnMask", "click MaskManager InstallOxygenHumidifier", "wait 0.1");
        tube = Assert.Single(Tubes());
        Assert.Equal(GameObject.Find("_anchorOxygenHumidifier").transform.position, tube.GetComponent<LineRenderer>().GetPosition(tube.GetComponent<LineRenderer>().positionCount - 1));
    }

    [Fact]
    public void TheGlucometerWorksAfterTheInsulinPen()
    {
        Event("interaction_doorPatientRoom");
        // Measuring glucose before the insulin pen only logs the reminder; after the pen event,
        // the tablet shows 8 mmol/L.
        Event("patientInteraction_glucoseMeter");
        Assert.Contains("Make sure to use the injection pen first.", Log);
        Event("insulinPenUsed");
        Event("patientInteraction_glucoseMeter");
        Run("click Tablet ShowViewAssessment");
        Assert.Equal("8 mmol/L", Text("Tablet/ViewAssessment/AssessmentInterface/_textBloodGlucose"));
    }

    [Fact]
    public void TheDevicesMeasureAndTheGlucometerAfterTheGlucosePen()
    {
        Event("interaction_doorPatientRoom");
        // A glucometer placed before the glucose pen logs the same reminder. The thermometer at
        // the ear and the cuff at the arm then fill in temperature and pressure, and the
        // glucometer reads only after the pen.
        Run("grab Glucometer right", "touch DropzoneGlucometer Glucometer", "release Glucometer");
        Assert.Contains("Make sure to use the injection pen first.", Log);
        Run("grab Thermometer right", "touch DropzoneEar Thermometer", "release Thermometer");
        Run("grab BloodPressureDevice right", "touch DropzoneArm BloodPressureDevice", "release BloodPressureDevice");
        Run("grab GlucosePen left", "touch DropzoneFingertip GlucosePen", "release GlucosePen");
        Run("grab Glucometer right", "touch DropzoneGlucometer Glucometer", "release Glucometer");
        Run("click Tablet ShowViewAssessment");
        Assert.Equal("39.6°C", Text("Tablet/ViewAssessment/AssessmentInterface/_textTemperature"));
        Assert.Equal("165", Text("Tablet/ViewAssessment/AssessmentInterface/_textBloodPressure"));
        Assert.Equal("8 mmol/L", Text("Tablet/ViewAssessment/AssessmentInterface/_textBloodGlucose"));
    }
}
