/*
 * Drives scenario 5 with scripted input commands and checks the dialogue, scenario state, object
 * positions, sounds and tracking entries at each step. The constructor starts scenario 5 from the
 * title and waits a tenth of a second, so every test begins in the room with dialogue schmidt2_0
 * open. The helpers read Scenario5 fields, scene markers, audio sources and the tracking manager's
 * action list directly. Each test is one long chain in which every assertion depends on the
 * events, answers and waits before it, so moving a step changes which dialogue or state is
 * current.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Scenario 5, Mr Schmidt and his daughter, in "room_module1_scenario2" as example/Play builds it.
public class Room5Tests : GameTest
{
    public Room5Tests()
    {
        // xUnit builds a new instance for each test, so this start click and short wait run before
        // every test.
        Run("click StartViewController StartScenario 5", "wait 0.1");
    }

    /// <summary>
    /// Calls Find on every access rather than caching, so it always returns the Scenario5 object in
    /// the scene that is loaded at that moment.
    /// </summary>
    private static Scenario5 Scenario { get { return Find<Scenario5>("Scenario5"); } }

    private static void ComplaintsOff()
    {
        // Stores 0 under the scenario-1 patient-complaint setting in PlayerPrefs. The two tests
        // that use it call it before any other step.
        PlayerPrefs.SetInt(SettingsItem.settings_scenario1_patientComplains.ToString(), 0);
    }

    private static void AssertAt(string place, GameObject go)
    {
        // Assert.Equal uses Vector3.Equals, which is exact, so the object must sit exactly on the
        // named marker and not merely near it.
        Assert.Equal(GameObject.Find(place).transform.position, go.transform.position);
    }

    private static bool Playing(string sound)
    {
        // Reports whether the source is playing at the instant of the call, not whether it has
        // ever played.
        return Find<AudioSource>(sound).isPlaying;
    }

    private static bool Tracked(string text)
    {
        // Compares the whole text of each tracked action, so the argument must match the logged
        // string exactly.
        return Singleton<TrackingManager>.Instance.GetTrackingActions().Any(a => a.GetText() == text);
    }

    [Fact]
    public void TheRunGoesFromTheBriefingThroughTheStatesToTheEnd()
    {
        ComplaintsOff();
        AssertDialogue("schmidt2_0");
        // The player starts at StartSpawn and is back there once state 6 is reached, near the end
        // of the test.
        AssertAt("StartSpawn", GameObject.Find("Player"));
        Answer();
        // Events named for scenario 3 drive scenario 5 here. After the door, infusion and catheter
        // events the scenario is in state 1 with schmidt2_13 open.
        Event("interaction_doorPatientRoom");
        Event("scenario3_finishedInfusion");
        Event("scenario3_finishedCatheter");
        AssertState(1);
        AssertDialogue("schmidt2_13");
        Answer();
        AssertState(2);
        AssertAt("PoseSittingAtBed", Scenario._schmidtObject);

        // Steps from state 2 to state 3: talk to Anna, open the safe (its animator then plays the
        // "open" clip), and put the purse into its dropzone.
        Event("scenario3_talkToAnna");
        AssertDialogue("schmidt2_15");
        Answer();
        Run("wait 0.1");
        Event("scenario3_openSafe");
        Assert.Equal("open", Scenario._safeAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        AssertDialogue("schmidt2_14");
        Answer();
        // Each hand step is grab, touch the dropzone, then release. The release puts the item in
        // place and opens the next dialogue.
        Run("grab Purse right", "touch DropzonePurse Purse", "release Purse");
        AssertDialogue("schmidt2_18");
        Answer();
        AssertState(3);
        AssertDialogue("schmidt2_18b");
        Answer();
        Event("scenario5_daughterTalk");
        AssertDialogue("schmidt2_62");
        Answer();
        // DaughterStanding appears some time after the answer, so the test polls for it instead of
        // checking at once.
        WaitUntil(() => GameObject.Find("DaughterStanding") != null);
        Run("grab Shoes left", "touch DropzoneShoes Shoes", "release Shoes");
        AssertDialogue("schmidt2_57");
        // The mobilize button is already active while schmidt2_57 is still open and unanswered.
        Assert.True(Scenario._objectButtonMobilize.activeSelf);
        Answer();
        Run("grab WalkingAssistance left", "touch DropzoneWalkingAssistance WalkingAssistance", "release WalkingAssistance");
        AssertDialogue("schmidt2_23");
        Answer();
        AssertState(4);
        AssertDialogue("schmidt2_26");
        Answer();
        AssertAt("PoseSittingAtTable", Scenario._schmidtObject);
        Assert.True(Scenario._objectWalkingAssistanceStaticTable.activeSelf && Scenario._objectCanvasActions.activeSelf);

        // Raised before the food is grabbed. Dropping the food in its dropzone moves the scenario
        // to state 5, whose dialogue id is schmidt2_26 again.
        Event("scenario5_enableFood");
        Run("grab Food right", "touch DropzoneFood Food", "release Food");
        AssertState(5);
        AssertDialogue("schmidt2_26");
        Answer();
        Assert.True(Scenario._objectFoodStaticAtBed.activeSelf && Scenario._objectDaughterSittingBed.activeSelf);
        Event("scenario5_state4_state5_talk_tellTruth");
        AssertDialogue("schmidt2_32");
        Answer();
        AssertState(6);
        AssertDialogue("schmidt2_33");
        AssertAt("StartSpawn", GameObject.Find("Player"));
        Answer();
        // WaitUntil polls for the end scene, and the assertion after it states the expected scene
        // directly.
        WaitUntil(() => Scene == "end");
        Assert.Equal("end", Scene);
        // Both the purse handover and the change to state 6 must appear in the tracking list.
        Assert.True(Tracked("Gave patient his Valuable") && Tracked("Scenario state changed to 6"));
    }

    [Fact]
    public void InStateTwoAnIdlePatientComplainsAfterAMinute()
    {
        Answer();
        Event("interaction_doorPatientRoom");
        // Silences the alarm, then jumps straight to state 2 with the goToState2 event.
        Event("scenario5_switchOffAlarm");
        Event("goToState2");
        AssertState(2);
        // Brackets the one-minute limit: there is no complaint after 59 s, and it has appeared by
        // 61 s.
        Run("wait 59");
        Assert.DoesNotContain("schmidt2_17", Log);
        Run("wait 2");
        AssertDialogue("schmidt2_17");
        Assert.True(Tracked("Complained because of no action"));
    }

    [Fact]
    public void AnIdlePatientComplainsFallsAndIsBroughtBackToTheStateBeforeTheFall()
    {
        Answer();
        Event("interaction_doorPatientRoom");
        Event("scenario5_switchOffAlarm");
        Event("goToState3");
        AssertDialogue("schmidt2_18b");
        Answer();
        // The first idle minute in state 3 brings the complaint schmidt2_34. A second idle minute
        // after answering it leads to the fall, state 7.
        Run("wait 60");
        AssertDialogue("schmidt2_34");
        Answer();
        Run("wait 60");
        AssertState(7);
        AssertDialogue("schmidt2_53");
        AssertAt("PoseFallen", Scenario._schmidtObject);
        Assert.True(Scenario._objectDaughterKneeling.activeSelf);
        Answer();
        Assert.True(Scenario._objectCanvasFallActions.activeSelf);
        Event("scenario5_fall_checkPain");
        AssertDialogue("schmidt2_45");
        Answer();

        // During the fall, the alarm event brings the nurse and gives state 8. Moving the patient
        // back to bed returns the scenario to state 3, the state before the fall, and the kneeling
        // daughter is hidden.
        Event("scenario5_fall_alarm");
        AssertState(8);
        AssertDialogue("schmidt2_49");
        AssertAt("LocationNursePatient", Scenario._nurseObject);
        Answer();
        Event("scenario5_fall_backToBed");
        AssertDialogue("schmidt2_49_2");
        AssertAt("PoseInBed", Scenario._schmidtObject);
        Answer();
        AssertState(3);
        Assert.False(Scenario._objectDaughterKneeling.activeSelf);
        // The nurse moves back to the station over time, so the test polls for the position before
        // the exact check.
        WaitUntil(() => Scenario._nurseObject.transform.position == GameObject.Find("LocationNurseStation").transform.position);
        AssertAt("LocationNurseStation", Scenario._nurseObject);
    }

    [Fact]
    public void TheEmergencyCallBringsAnnaAndTheAlarmLeftOnBringsAColleague()
    {
        ComplaintsOff();
        Answer();
        // The alarm sound is already playing right after the first answer.
        Assert.True(Playing("SoundAlarm"));
        Event("interaction_doorPatientRoom");
        // The first alarm event starts the emergency sound and brings the nurse with schmidt2_59.
        // A second alarm event stops that sound.
        Event("scenario5_fall_alarm");
        Assert.True(Playing("SoundEmergency"));
        AssertDialogue("schmidt2_59");
        AssertAt("LocationNursePatient", Scenario._nurseObject);
        Answer();
        Event("scenario5_fall_alarm");
        Assert.False(Playing("SoundEmergency"));

        // With the alarm left on for 110 s, schmidt2_60 opens and a colleague object is spawned.
        // After the answer, the alarm turns off, its sound stops and the colleague object is
        // removed.
        Run("wait 110");
        AssertDialogue("schmidt2_60");
        Assert.True(GameObject.Find("objectBorrowColleague") != null);
        Answer();
        WaitUntil(() => !Scenario._alarmSystem.IsAlarmOn());
        Assert.False(Playing("SoundAlarm"));
        Assert.Null(GameObject.Find("objectBorrowColleague"));
    }

    [Fact]
    public void TheRadioPlaysAndTheBedRemoteBeepsAndSetsTheBed()
    {
        Answer();
        Event("interaction_doorPatientRoom");
        // interaction_music toggles the radio. The first call starts the music and the switch
        // sound, and the second call stops the music.
        Event("interaction_music");
        Assert.True(Playing("SoundMusic") && Playing("SoundRadioSwitch"));
        // bedRest20 beeps at once. The pillow object appears later, so the test polls for it, then
        // checks the bed clip, the patient animator's angle of 20 and the tracking entry.
        Event("bedRest20");
        Assert.True(Playing("SoundBeep"));
        WaitUntil(() => Scenario._objectPillow20.activeSelf);
        Assert.Equal("bed20", Scenario._bedAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        Assert.Equal(20, Scenario._schmidtAnimator.GetInteger("angle"));
        Assert.True(Tracked("Bedrest was set to 20°"));
        Event("interaction_music");
        Assert.False(Playing("SoundMusic"));
    }

    [Fact]
    public void CallsThatNobodyAnswersAreAllOfferedAndSoundBusy()
    {
        Answer();
        Event("goToState4");
        AssertState(4);
        Run("click Phone OpenPhone");
        // The four offered calls appear as one string in this order. Clicking the clone at index
        // [4] plays the busy sound.
        Assert.Equal("Arzt anrufen Anna anrufen Station 5A anrufen Labor anrufen", Screen("PhoneManager/PhoneInterface/PhoneCallItems/"));
        Run("click PhoneCallItem(Clone)[4] OnPhoneCallItemClicked");
        Assert.True(Playing("SoundBusy"));
    }

    [Fact]
    public void TheScenario3StepsItQueuesActOnScenario5()
    {
        Answer();
        Event("scenario3_nurseCall");
        WaitUntil(() => Log.Contains("Start Dialogue smith_12b"));
        // The nurse call event reaches the nurse location and opens smith_12b on scenario 5.
        AssertAt("LocationNursePatient", Scenario._nurseObject);
        Answer();
        Event("scenario3_start");
        WaitUntil(() => Scenario._nurseObject.transform.position == GameObject.Find("LocationNurseStation").transform.position);
        AssertAt("LocationNurseStation", Scenario._nurseObject);
        // Handling the queued scenario-3 steps must leave no InvalidCastException in the log.
        Assert.DoesNotContain("InvalidCastException", Log);
    }

    [Fact]
    public void EveryDialogueTheScenarioStartsHasItsFile()
    {
        // Each listed id must build a Dialogue with _isValid set. The id is passed as the
        // assertion message, so a failure names the missing one.
        foreach (string id in new[] { "0", "1", "6", "8", "9", "10", "11", "12", "13", "14", "15", "16", "17", "18", "18b", "19", "20", "21", "23",
            "24", "25", "26", "27", "28", "29", "30", "31", "32", "33", "34", "38", "39", "40", "41", "42", "43", "44", "45", "46", "47", "48", "49",
            "49_2", "50", "53", "54b", "55", "56", "57", "58", "59", "60", "61", "62", "63" })
        {
            Assert.True(new Dialogue("schmidt2_" + id)._isValid, id);
        }
    }

    [Fact]
    public void TheGlucometerIsRefusedBeforeTheGlucosePenAndMeasuresAfterIt()
    {
        AssertDialogue("schmidt2_0");
        Answer();
        Run("grab Glucometer right", "touch DropzoneGlucometer Glucometer", "release Glucometer");
        // Before the pen is used, the glucometer only sets this warning.
        Assert.Equal("Make sure to use the injection pen first.", Text("InformationInterfaceController/_textInformation"));
        Run("grab GlucosePen left", "touch DropzoneFingertip GlucosePen", "release GlucosePen");
        Run("grab Glucometer right", "touch DropzoneGlucometer Glucometer", "release Glucometer");
        // The expected string holds literal backslash-n pairs, because C# "\\n" is a backslash and
        // an n. After the pen, new lines are appended and the earlier warning stays first.
        Assert.Equal("Make sure to use the injection pen first.\\nYou can now use the Glucometer\\nBlood glucose = 8 mmol/L",
            Text("InformationInterfaceController/_textInformation"));
        Assert.True(Tracked("Used Glucose Pen"));
    }
}
