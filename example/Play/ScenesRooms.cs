using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The ward scenes of scenarios 2 to 5: the common ward (Scenes.Ward) with each scenario's own
// objects.
public static partial class Scenes
{
    private static void RegisterRooms()
    {
        SceneManager.RegisterBuilder("room_module2_scenario1", Room2);
        SceneManager.RegisterBuilder("room_module1_scenario1", Room3);
        RegisterRoom4();
        RegisterRoom5();
    }

    // Scenario 4's scene (ScenesRoom4.cs).
    static partial void RegisterRoom4();

    // Scenario 5's scene (ScenesRoom5.cs).
    static partial void RegisterRoom5();

    // Scenario 2, Margrethe and her husband Henrik: the oxygen equipment and its tubes.
    private static void Room2()
    {
        Scenario2 scenario = Ward<Scenario2>("Scenario2");
        Skin(Place("Margrethe", new Vector3(0f, 0.5f, 0.5f)), 2);
        scenario._ropeManager = Child("Scenario2RopeManager", null).AddComponent<Scenario2RopeManager>();
        Child("MaskManager", null).AddComponent<MaskManager>();
        OxygenHumidifier humidifier = Device<OxygenHumidifier>("OxygenHumidifier", PatientItemType.oxygenHumidifier, new Vector3(9f, 1f, 2f));
        humidifier._attachedExtras.Add(Child("HumidifierWater", humidifier.transform));
        humidifier._attachedExtras[0].SetActive(false);
        Dropzone("DropzoneOxygenWall", PatientItemType.oxygenHumidifier, new Vector3(-0.5f, 1.5f, 0f), GameEvent.scenario2_setUpOxygenHumidifier);
        scenario._objectThrowableAirOxyblender = Device<WelnoroThrowable>("AirOxyblender", PatientItemType.airOxyblender, new Vector3(9f, 1f, 2.5f)).gameObject;
        scenario._objectThrowableAirOxyblender.SetActive(false);
        scenario._dropzoneAirOxyblender = Dropzone("DropzoneAirOxyblender", PatientItemType.airOxyblender, new Vector3(-0.5f, 1.5f, 0.5f),
            GameEvent.scenario2_setUpHeatedHumidifierwithAirOxyblender_2l_min);
        foreach (string hidden in new[] { "_objectDoctor", "_objectRespiratoryPhysiotherapist", "_objectDoctorNursingRoom", "_objectOxygenHumidifer", "_objectCatheter",
            "_objectNIVEquipment", "_objectCPAPEquipment", "_objectAluminiumCup", "_objectAluminiumCupContent", "_objectRelativeCallCoordinator" })
        {
            GameObject go = Child(hidden.TrimStart('_'), scenario.transform);
            Set(scenario, hidden, go);
            go.SetActive(false);
        }
        // The measuring devices; the glucose pen's fingertip raises both events the scenario
        // takes for the pen.
        MeasuringDevices();
        GlucosePen(GameEvent.useGlucosePen, GameEvent.insulinPenUsed);

        // Whole keys, except margrethe_1 (the coordinator's first call), which starts the keys
        // margrethe_10 to margrethe_19 too; the phone is for the voices heard only on it.
        Highlight("Margrethe", "margrethe_03", "margrethe_05", "margrethe_07", "margrethe_09", "margrethe_15", "margrethe_16", "margrethe_17");
        Highlight("Henrik", "margrethe_04", "scenario2_relative1");
        Highlight("Doctor", "margrethe_02", "margrethe_06", "margrethe_12", "margrethe_13", "margrethe_14", "margrethe_18", "margrethe_19", "margrethe_20_21");
        Highlight("Coordinator", "margrethe_10");
        Highlight("Phone", "margrethe_08", "margrethe_11");
    }

    // Scenario 3, Mr Smith after his operation: his tubes, the bed remote, the safe, the nurse Anna
    // and the colleague who borrows the glucometer.
    private static void Room3()
    {
        Scenario3 scenario = Ward<Scenario3>("Scenario3");
        Skin(Place("Schmidt", new Vector3(0f, 0.5f, 0.5f)), 1);
        scenario._ropeManager = Child("Scenario3RopeManager", null).AddComponent<Scenario3RopeManager>();
        foreach (string tube in new[] { "Catheter", "Infusion", "Drainage", "BedsideAlarm", "BedRemote" })
        {
            Set(scenario._ropeManager, "_material" + tube, Blank(tube));
        }
        scenario._bedRemote = Child("BedRemote", null).AddComponent<BedRemote>();
        scenario._bedRemote._soundBeep = Sound("SoundBeep", false);
        scenario._anchorPatient = GameObject.Find("AnchorDialoguePatient").transform;
        scenario._anchorNurse = GameObject.Find("AnchorDialogueNurse").transform;
        scenario._nurseObject = Place("NurseAnna", new Vector3(10f, 0f, 1f));
        scenario._locationNurseNurseRoom = Place("LocationNurseStation", new Vector3(10f, 0f, 1f)).transform;
        scenario._locationNursePatientRoom = Place("LocationNursePatient", new Vector3(1f, 0f, 1f)).transform;
        scenario._pulseSystemSchmidt = GameObject.Find("PulseSystem").GetComponent<PulseSystem>();
        MeasuringDevices();
        scenario._glucoseMeasurementObject = GameObject.Find("Glucometer");
        GlucosePen(GameEvent.useGlucosePen);
        Device<WelnoroThrowable>("SicknessBag", PatientItemType.scenario2IllnessBag, new Vector3(9f, 1f, 2.5f));
        scenario._objectDropzoneSicknessBag = Dropzone("DropzoneSicknessBag", PatientItemType.scenario2IllnessBag, new Vector3(0f, 1f, 0.2f),
            GameEvent.scenario3_gavePatientSicknessBag).gameObject;
        scenario._patientPhoneObject = Device<WelnoroThrowable>("PatientPhone", PatientItemType.scenario2Valuable, new Vector3(3f, 1f, 2f)).gameObject;
        scenario._patientPhoneObject.SetActive(false);
        scenario._objectDropzoneValuable = Dropzone("DropzoneValuable", PatientItemType.scenario2Valuable, new Vector3(0f, 1f, -0.2f),
            GameEvent.scenario3_gavePatientValuable).gameObject;
        foreach (string hidden in new[] { "_objectBorrowColleague", "_interfaceObjectHandleVomit", "_vomitInterface" })
        {
            GameObject go = Child(hidden.TrimStart('_'), scenario.transform);
            Set(scenario, hidden, go);
            go.SetActive(false);
        }

        // Whole keys, except Anna's smith_11 and smith_12, which start smith_11_phone and smith_12b
        // too; the phone is for the voices heard only on it.
        Highlight("MrSmith", "smith_02", "smith_03", "smith_04", "smith_05", "smith_06", "smith_07", "smith_08", "smith_09", "smith_10", "smith_12b",
            "smith_14", "smith_15", "smith_18", "smith_19", "smith_21", "smith_22", "smith_24", "smith_26", "smith_27", "smith_28");
        Highlight("Anna", "smith_01", "smith_13", "smith_29");
        Highlight("Colleague", "smith_20");
        Highlight("Phone", "smith_11_phone", "smith_25");
    }
}
