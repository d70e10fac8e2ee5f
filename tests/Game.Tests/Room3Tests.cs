/*
 * Plays scenario 3 through the GameTest helpers. The constructor turns off the colleague, vomiting
 * and valuables settings and starts the scenario, and a test that needs one of them sets it back
 * to 1 before the handover. Handover answers the opening dialogue and waits until Nurse Anna is in
 * place with no transition left running. The tests then wait, raise events or press keys, and
 * check the state, the opened dialogue, logged lines and scene objects. Both the infusion and the
 * catheter must be finished before the state leaves 0 for 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Scenario 3, Mr Smith, in "room_module1_scenario1" as example/Play builds it.
public class Room3Tests : GameTest
{
    public Room3Tests()
    {
        // With the three interruptions off, the timed tests see only the complaint sequence unless
        // a test turns one back on.
        foreach (SettingsItem item in new[] { SettingsItem.settings_scenario1_colleagueBorrowsGlucometer, SettingsItem.settings_scenario1_patientNeedsToVomit,
            SettingsItem.settings_scenario1_patientWantsValues })
        {
            PlayerPrefs.SetInt(item.ToString(), 0);
        }
        Run("click StartViewController StartScenario 3", "wait 0.1");
    }

    private static Scenario3 Scenario { get { return Find<Scenario3>("Scenario3"); } }

    // The handover, then the player at the patient.
    private static void Handover()
    {
        AssertDialogue("smith_01");
        Answer();
        // Polls for Anna at x 10 and an empty transition queue together; the dialogue being
        // answered is not enough.
        WaitUntil(() => GameObject.Find("NurseAnna").transform.position.x == 10f && Singleton<TransitionManager>.Instance.CountProcesses() == 0);
    }

    [Fact]
    public void TheHandoverStartsTheScenarioAndTheTubesDoneGiveStateOne()
    {
        Scenario.TeleportNurseToPatient();
        Handover();
        // Even with the nurse teleported to the patient first, Anna ends the handover at (10, 0,
        // 1).
        Assert.Equal(new Vector3(10f, 0f, 1f), GameObject.Find("NurseAnna").transform.position);
        Event("scenario3_finishedInfusion");
        // The infusion alone leaves state 0; the catheter after it gives 1.
        Assert.Equal(0, State);
        Event("scenario3_finishedCatheter");
        Assert.Equal(1, State);
        Event("backToTitle");
        WaitUntil(() => Scene == "end");
        Assert.Equal("end", Scene);
    }

    [Fact]
    public void UntendedTheComplaintsEscalateToTheHardEnd()
    {
        Handover();
        // With nothing done after the handover, the state is still 0 at 90 s and 2 by 100.1 s,
        // with smith_10. Each further 100.1 s brings state 4 with smith_12, then smith_13 and the
        // end scene.
        Run("wait 90");
        Assert.Equal(0, State);
        Run("wait 10.1");
        Assert.Equal(2, State);
        AssertDialogue("smith_10");
        Answer();
        Run("wait 100.1");
        Assert.Equal(4, State);
        AssertDialogue("smith_12");
        Answer();
        Run("wait 100.1");
        AssertDialogue("smith_13");
        Answer();
        WaitUntil(() => Scene == "end");
        Assert.Equal("end", Scene);
    }

    [Fact]
    public void AfterStateOneCheckingOnThePatientHoldsTheComplaintsOff()
    {
        PlayerPrefs.SetInt(SettingsItem.settings_scenario1_patientWantsValues.ToString(), 1);
        Handover();
        Event("scenario3_finishedInfusion");
        Event("scenario3_finishedCatheter");
        // Checking the blood flow 99 s after state 1 holds the state at 1 for another 99 s. 1.1 s
        // later it becomes 3, not the 2 of the untended run, and smith_10 opens.
        Run("wait 99");
        Event("scenario3_checkBloodFlow");
        Run("wait 99");
        Assert.Equal(1, State);
        Run("wait 1.1");
        Assert.Equal(3, State);
        AssertDialogue("smith_10");
    }

    [Fact]
    public void AssessmentsWaitForTheTubesAndFillTheTablet()
    {
        Handover();
        // Before the tubes are done, the thermometer opens smith_03 and touching the wrist starts
        // triedAssessmentButFailed. After both tubes, the thermometer event shows 37.4 in the
        // information text.
        Run("grab Thermometer right", "touch DropzoneEar Thermometer", "release Thermometer");
        AssertDialogue("smith_03");
        Answer();
        Run("touch PatientWrist LeftHand");
        Assert.Contains("Starting Event triedAssessmentButFailed", Log);
        Answer();
        Event("scenario3_finishedInfusion");
        Event("scenario3_finishedCatheter");
        Event("patientInteraction_thermometer");
        Assert.Contains("Temperature = 37.4", Text("InformationInterfaceController/_textInformation"));
        // The glucose meter needs the glucose pen first. The reading goes to the tablet through
        // the overlay's add button before the tablet view is opened.
        Event("patientInteraction_glucoseMeter");
        Assert.Contains("Make sure to use the injection pen first.", Log);
        Run("grab GlucosePen left", "touch DropzoneFingertip GlucosePen", "release GlucosePen");
        Event("patientInteraction_glucoseMeter");
        Run("click AssessmentInformationOverlay ButtonAddClicked", "click Tablet ShowViewAssessment");
        Assert.Equal("8 mmol/L", Text("Tablet/ViewAssessment/AssessmentInterface/_textBloodGlucose"));
    }

    [Fact]
    public void TheColleagueBorrowsTheGlucometer()
    {
        PlayerPrefs.SetInt(SettingsItem.settings_scenario1_colleagueBorrowsGlucometer.ToString(), 1);
        Handover();
        Event("scenario3_finishedInfusion");
        Event("scenario3_finishedCatheter");
        // With the colleague setting on, smith_20 opens 120.1 s after state 1 with the colleague
        // present. Once it is answered, the colleague leaves and the glucometer is gone from the
        // scene.
        Run("wait 120.1");
        AssertDialogue("smith_20");
        Assert.True(GameObject.Find("objectBorrowColleague") != null);
        Answer();
        WaitUntil(() => GameObject.Find("objectBorrowColleague") == null);
        Assert.Null(GameObject.Find("Glucometer"));
    }

    [Fact]
    public void TheValuablesComeOutOfTheSafeWithTheCodeFromAnna()
    {
        PlayerPrefs.SetInt(SettingsItem.settings_scenario1_patientWantsValues.ToString(), 1);
        Handover();
        Event("scenario3_finishedInfusion");
        Event("scenario3_finishedCatheter");
        // Two 90 s rounds each end with a pain check and its answer; smith_18 then opens after a
        // further 60.1 s.
        for (int i = 0; i < 2; i++)
        {
            Run("wait 90");
            Event("scenario3_checkPain");
            Answer();
        }
        Run("wait 60.1");
        AssertDialogue("smith_18");
        Answer();
        Event("scenario3_openSafe");
        // Opening the safe before talking to Anna only logs the no-code message. After Anna's
        // dialogue is answered, the safe opens, and placing the patient's phone at the valuables
        // dropzone opens smith_19.
        Assert.Contains("Du hast keinen Code", Log);
        Event("scenario3_talkToAnna");
        Answer();
        Event("scenario3_openSafe");
        Run("grab PatientPhone right", "touch DropzoneValuable PatientPhone", "release PatientPhone");
        AssertDialogue("smith_19");
    }

    [Fact]
    public void ThePatientVomitsIntoTheBagAndThePlayerCleansUp()
    {
        PlayerPrefs.SetInt(SettingsItem.settings_scenario1_patientNeedsToVomit.ToString(), 1);
        Handover();
        // The Z key brings the vomiting on, so smith_21 opens after 10.1 s. The sickness bag
        // placed at its dropzone opens smith_22 and sets hadVomit.
        Run("key Z", "wait 10.1");
        AssertDialogue("smith_21");
        Answer();
        Run("grab SicknessBag left", "touch DropzoneSicknessBag SicknessBag", "release SicknessBag");
        AssertDialogue("smith_22");
        Answer();
        Assert.True(Singleton<GameStateVariableManager>.Instance.GetGameStateVariable(GameStateVariable.scenario3_hadVomit));
        Event("scenario3_vomitCleanBedsheets");
        Event("scenario3_vomitCleanPatient");
        // The vomit handling object stays after the bedsheets and the patient are cleaned, and
        // goes only once the bag is disposed.
        Assert.NotNull(GameObject.Find("interfaceObjectHandleVomit"));
        Event("scenario3_vomitDisposeBag");
        Assert.Null(GameObject.Find("interfaceObjectHandleVomit"));
    }

    [Fact]
    public void WithoutABagThePatientVomitsAndAtLastAnnaComesOnce()
    {
        PlayerPrefs.SetInt(SettingsItem.settings_scenario1_patientNeedsToVomit.ToString(), 1);
        Handover();
        Run("key Z", "wait 10.1");
        AssertDialogue("smith_21");
        Answer();
        // Without the bag, smith_22 follows after 30.1 s, and then each 40.1 s wait opens the next
        // of smith_24, smith_27 and smith_13.
        Run("wait 30.1");
        AssertDialogue("smith_22");
        Answer();
        foreach (string id in new[] { "smith_24", "smith_27", "smith_13" })
        {
            Run("wait 40.1");
            AssertDialogue(id);
            Answer();
        }
        Run("wait 0.5");
        // Half a second later, the log must hold exactly one start of smith_13.
        Assert.Single(Log.Split('\n'), l => l.Trim() == "Start Dialogue smith_13");
        WaitUntil(() => Scene == "end");
        Assert.Equal("end", Scene);
    }

    [Fact]
    public void TheBedRemoteBeepsAndTheBedTakesItsPosition()
    {
        Handover();
        // The 45 degree bed rest plays the remote's beep. Once the pillow is swapped, the patient
        // animator's angle is 45.
        Event("bedRest45");
        Assert.True(Find<BedRemote>("BedRemote")._soundBeep.isPlaying);
        WaitUntil(() => GameObject.Find("_objectPillow45") != null);
        Assert.Null(GameObject.Find("_objectPillow0"));
        Assert.Equal(45, GameObject.Find("_animatorPatient").GetComponent<Animator>().GetInteger("angle"));
    }

    [Fact]
    public void KeysSwitchTheLanguageForceStateFiveAndHurryTheVomiting()
    {
        Handover();
        // Alpha3 selects da and Alpha2 selects de; T forces state 5, and Z sets the vomit timer to
        // 460.
        Run("key Alpha3");
        Assert.Equal("da", Singleton<LanguageManager>.Instance.GetCurrentLanguageKey());
        Run("key Alpha2");
        Assert.Equal("de", Singleton<LanguageManager>.Instance.GetCurrentLanguageKey());
        Run("key T");
        Assert.Equal(5, State);
        Run("key Z");
        Assert.Equal(460f, Scenario._timerVomit);
    }

    [Fact]
    public void TheTubesRunBetweenTheirAnchorsInTheirMaterials()
    {
        // After the bed remote rope is generated, all ropes in the scene, children included, must
        // number five and be matched by their sorted material names. The catheter must start at
        // its bed anchor.
        Run("click Scenario3RopeManager GenerateRopeBedRemote", "wait 0.1");
        RopeBetweenTwoPoints[] tubes = Object.FindObjectsOfType<RopeBetweenTwoPoints>();
        Assert.Equal(new[] { "BedRemote", "BedsideAlarm", "Catheter", "Drainage", "Infusion" },
            tubes.Select(t => t.GetComponent<LineRenderer>().material.name).OrderBy(n => n));
        LineRenderer catheter = tubes.Single(t => t.GetComponent<LineRenderer>().material.name == "Catheter").GetComponent<LineRenderer>();
        Assert.Equal(GameObject.Find("_objectAnchorCatheterBed").transform.position, catheter.GetPosition(0));
    }

    [Fact]
    public void EveryDialogueTheScenarioStartsHasItsFile()
    {
        foreach (string id in new[] { "smith_01", "smith_02", "smith_03", "smith_04", "smith_05", "smith_06", "smith_07", "smith_08", "smith_09", "smith_10",
            "smith_11", "smith_11_phone", "smith_12", "smith_12b", "smith_13", "smith_14", "smith_15", "smith_18", "smith_19", "smith_19a", "smith_20",
            "smith_21", "smith_22", "smith_24", "smith_25", "smith_25b", "smith_26", "smith_27", "smith_27b", "smith_28", "smith_29" })
        {
            // Each id is the assert message, so a failure names its dialogue.
            Assert.True(new Dialogue(id)._isValid, id);
        }
    }
}
