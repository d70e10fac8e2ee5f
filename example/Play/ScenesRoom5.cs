using UnityEngine;
using UnityEngine.SceneManagement;

// Scenario 5's scene: the common ward (Scenes.Ward) with Mr Schmidt's own objects.
public static partial class Scenes
{
    static partial void RegisterRoom5()
    {
        SceneManager.RegisterBuilder("room_module1_scenario2", Room5);
    }

    // Scenario 5, Mr Schmidt, who is at risk of falling, and his daughter: the alarm panel, the bed
    // remote and its cable, the radio, the safe and the purse, the nurse Anna and a colleague, the
    // mobility aids and the food with their dropzones.
    private static void Room5()
    {
        Scenario5 scenario = Ward<Scenario5>("Scenario5");
        // The player starts at the station, where Anna gives the briefing.
        scenario._startSpawn = Place("StartSpawn", new Vector3(10f, 0f, -1f));
        scenario._anchorNurse = GameObject.Find("AnchorDialogueNurse").transform;
        scenario._anchorPatient = GameObject.Find("AnchorDialoguePatient").transform;

        // Mr Schmidt, his bed and the places he is moved to.
        scenario._schmidtObject = Place("Schmidt", new Vector3(0f, 0.5f, 0.5f));
        scenario._schmidtAnimator = scenario._schmidtObject.AddComponent<Animator>();
        Skin(scenario._schmidtObject, 1);
        Set(scenario, "_animatorPatient", scenario._schmidtAnimator);
        scenario._bedAnimator = Place("Bed", new Vector3(0f, 0f, 0.5f)).AddComponent<Animator>();
        scenario._objectSchmidtTransformNormalInBed = Place("PoseInBed", new Vector3(0f, 0.5f, 0.5f)).transform;
        scenario._objectSchmidtTransformSittingBed = Place("PoseSittingAtBed", new Vector3(0.6f, 0.5f, 0.5f)).transform;
        scenario._objectSchmidtTransformSittingTable = Place("PoseSittingAtTable", new Vector3(2f, 0.5f, 2f)).transform;
        scenario._objectSchmidtTransformFallen = Place("PoseFallen", new Vector3(1f, 0f, 0.5f)).transform;

        scenario._alarmSystem = Child("AlarmSystem", null).AddComponent<AlarmSystem>();
        scenario._alarmSystem._soundAlarm = Sound("SoundAlarm", true);
        scenario._alarmSystem._soundEmergency = Sound("SoundEmergency", true);
        scenario._bedRemote = Place("BedRemote", new Vector3(0.5f, 1f, 0f)).AddComponent<BedRemote>();
        scenario._bedRemote._soundBeep = Sound("SoundBeep", false);
        scenario._scenario5RopeManager = Child("Scenario5RopeManager", null).AddComponent<Scenario5RopeManager>();
        Set(scenario._scenario5RopeManager, "_objectAnchorBedsideAlarmRemote", Child("AnchorCable", scenario._bedRemote.transform));
        Set(scenario._scenario5RopeManager, "_objectAnchorBedsideAlarmStation", Place("AnchorCableWall", new Vector3(-0.5f, 1f, 0f)));
        Set(scenario._scenario5RopeManager, "_materialBedsideAlarm", Blank("BedsideAlarm"));
        scenario._radio = Child("Radio", null).AddComponent<Radio>();
        scenario._radio._soundMusic = GameObject.Find("SoundMusic").GetComponent<AudioSource>();
        scenario._radio._soundInterface = GameObject.Find("SoundRadioSwitch").GetComponent<AudioSource>();

        // The safe, which is empty, and the purse that is elsewhere in the room.
        GameObject safe = Place("Safe", new Vector3(-1f, 1f, 2f));
        scenario._safeAnimator = safe.AddComponent<Animator>();
        scenario._safeSound = Sound("SoundSafe", false);
        scenario._safeLogicObject = Child("SafeLogic", safe.transform);
        Device<WelnoroThrowable>("Purse", PatientItemType.purse, new Vector3(3f, 0.5f, 2f));
        scenario._dropzonePurse = Dropzone("DropzonePurse", PatientItemType.purse, new Vector3(0.5f, 1f, 0.2f), GameEvent.scenario3_gavePatientValuable).gameObject;

        // Anna at the station, the places she is moved to, and the colleague who comes for the alarm.
        scenario._nurseObject = Place("NurseAnna", new Vector3(10f, 0f, 1f));
        scenario._nurseDialogueAnchor = Child("AnchorDialogueAnna", scenario._nurseObject.transform);
        scenario._locationNurseNurseRoom = Place("LocationNurseStation", new Vector3(10f, 0f, 1f)).transform;
        scenario._locationNursePatientRoom = Place("LocationNursePatient", new Vector3(1f, 0f, 1f)).transform;
        scenario._anchorDialogueBorrowColleague = Place("AnchorDialogueColleague", new Vector3(1f, 1.5f, -1f)).transform;

        // The daughter: in the room, in the way or standing, then at the table, at the bed,
        // kneeling by her fallen father, or with the player at the station.
        scenario._objectDaughterPatientRoom = Place("DaughterPatientRoom", new Vector3(1.5f, 0f, -0.5f));
        scenario._daughterObjectStandingInWay = Child("DaughterStandingInWay", scenario._objectDaughterPatientRoom.transform);
        scenario._daughterObjectStanding = Child("DaughterStanding", scenario._objectDaughterPatientRoom.transform);
        scenario._daughterObjectStandingInWayDialogueAnchor = scenario._daughterObjectStandingInWay.transform;
        scenario._daughterObjectStandingDialogueAnchor = scenario._daughterObjectStanding.transform;

        // The mobility aids and the food: what stands in the room, what the player carries, and
        // where it is given.
        scenario._objectShoesThrowable = Device<WelnoroThrowable>("Shoes", PatientItemType.shoes, new Vector3(-1f, 0f, 1f)).gameObject;
        scenario._objectDropzoneShoes = Dropzone("DropzoneShoes", PatientItemType.shoes, new Vector3(0.6f, 0f, 0.2f), GameEvent.scenario5_gaveShoes).gameObject;
        scenario._objectWalkingAssistanceStatic = Place("WalkingAssistanceStatic", new Vector3(-1f, 0f, -1f));
        scenario._objectWalkingAssistanceThrowable = Device<WelnoroThrowable>("WalkingAssistance", PatientItemType.walkingAssistance, new Vector3(-1f, 0f, -1f)).gameObject;
        scenario._objectDropzoneWalkingAssistance = Dropzone("DropzoneWalkingAssistance", PatientItemType.walkingAssistance, new Vector3(0.8f, 0f, 0f),
            GameEvent.scenario5_gaveWalkingAssistance).gameObject;
        scenario._objectWheelchairStatic = Place("WheelchairStatic", new Vector3(-1.5f, 0f, -1f));
        scenario._objectWheelchairThrowable = Device<WelnoroThrowable>("Wheelchair", PatientItemType.wheelchair, new Vector3(-1.5f, 0f, -1f)).gameObject;
        scenario._objectDropzoneWheelchair = Dropzone("DropzoneWheelchair", PatientItemType.wheelchair, new Vector3(0.8f, 0f, 0.8f), GameEvent.scenario5_gaveWheelchair).gameObject;
        scenario._objectChair = Place("Chair", new Vector3(2f, 0f, 2f));
        scenario._objectFoodThrowable = Device<WelnoroThrowable>("Food", PatientItemType.food, new Vector3(9f, 1f, 2f)).gameObject;
        Dropzone("DropzoneFood", PatientItemType.food, new Vector3(0.5f, 1f, 0.8f), GameEvent.scenario5_gaveFood);

        // The measuring devices, the glucometer that a colleague may borrow, and the glucose pen.
        MeasuringDevices();
        scenario._glucoseMeasurementObject = GameObject.Find("Glucometer");
        GlucosePen(GameEvent.useGlucosePen);

        // What the scenario shows later: the daughter, the aids and food to carry, the canvases
        // and buttons, the colleague.
        foreach (GameObject later in new[] { scenario._daughterObjectStandingInWay, scenario._daughterObjectStanding, scenario._objectWalkingAssistanceThrowable,
            scenario._objectWheelchairThrowable, scenario._objectFoodThrowable })
        {
            later.SetActive(false);
        }
        foreach (string hidden in new[] { "_objectCanvasActions", "_objectCanvasFallActions", "_objectCanvasMobilize", "_objectButtonMobilize",
            "_objectButtonTalkToNurse", "_buttonDialogue_state4_state5_talk_acceptReality", "_buttonDialogue_state4_state5_talk_tellTruth",
            "_patientPhoneObject", "_objectBorrowColleague", "_daughterObjectSitting", "_objectDaughterPatientRoomTable", "_objectDaughterSittingBed",
            "_objectDaughterKneeling", "_objectDaughterNursingRoom", "_objectShoesStatic", "_objectWalkingAssistanceStaticTable",
            "_objectWheelchairStaticTable", "_objectFoodStaticAtBed", "_vomitInterface", "_interfaceObjectHandleVomit" })
        {
            GameObject go = Child(hidden.TrimStart('_'), scenario.transform);
            Set(scenario, hidden, go);
            go.SetActive(false);
        }

        // Whole keys, except Mr Schmidt's schmidt2_1, schmidt2_6 and schmidt2_18, which start
        // other people's keys too; the doctor, the laboratory and ward 5A are heard only on the phone.
        Highlight("MrSchmidt", "schmidt2_8", "schmidt2_9", "schmidt2_13", "schmidt2_14", "schmidt2_17", "schmidt2_23", "schmidt2_24", "schmidt2_25",
            "schmidt2_26", "schmidt2_30", "schmidt2_31", "schmidt2_32", "schmidt2_34", "schmidt2_38", "schmidt2_39", "schmidt2_43", "schmidt2_44",
            "schmidt2_45", "schmidt2_46", "schmidt2_47", "schmidt2_48", "schmidt2_55", "schmidt2_57", "schmidt2_58", "smith_04");
        Highlight("Anna", "schmidt2_0", "schmidt2_10", "schmidt2_15", "schmidt2_19", "schmidt2_20", "schmidt2_27", "schmidt2_28", "schmidt2_42",
            "schmidt2_49", "schmidt2_54b", "schmidt2_56", "schmidt2_59");
        Highlight("Daughter", "schmidt2_18b", "schmidt2_33", "schmidt2_53", "schmidt2_61", "schmidt2_62", "schmidt2_63");
        Highlight("Colleague", "schmidt2_60");
        Highlight("Phone", "schmidt2_11", "schmidt2_12", "schmidt2_16", "schmidt2_21", "schmidt2_29", "schmidt2_40", "schmidt2_41", "schmidt2_50");
    }
}
