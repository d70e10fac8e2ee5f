using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Scenario 4's scene: the stroke patient, Mr Smith, and nurse Finn at the station.
public static partial class Scenes
{
    static partial void RegisterRoom4()
    {
        SceneManager.RegisterBuilder("room_module3_scenario1", Room4);
    }

    // The scenario's dialogue options, each with the game event its button raises.
    private static readonly string[,] Room4Options =
    {
        { "_objectScenario4_state0_askPatientHowHeIsFeeling", "scenario4_state0_askPatientHowHeIsFeeling" },
        { "_objectScenario4_state0_reportPatientsStateToNurseDialogue2", "scenario4_state0_reportPatientsStateToNurseDialogue2" },
        { "_objectScenario4_state0_reportPatientsStateToNurseDialogue3", "scenario4_state0_reportPatientsStateToNurseDialogue3" },
        { "_objectScenario4_state0_reportPatientsEWSToNurse", "scenario4_state0_reportPatientsEWSToNurse" },
        { "_objectScenario4_state0_reportParacetamolPrescriptionToNurse", "scenario4_state0_reportParacetamolPrescriptionToNurse" },
        { "_objectScenario4_state0_askNurseCanGiveWaterDialogue6", "scenario4_state0_askNurseCanGiveWaterDialogue6" },
        { "_objectScenario4_state0_askNurseCanGiveWaterDialogue7", "scenario4_state0_askNurseCanGiveWaterDialogue7" },
        { "_objectScenario4_state1_askNurseCanGiveWaterDialogue6", "scenario4_state1AskNurseCanGiveWaterDialogue6" },
        { "_objectScenario4_state1_askNurseCanGiveWaterDialogue7", "scenario4_state1AskNurseCanGiveWaterDialogue7" },
        { "_objectScenario4_state2_reportPatientsStateToNurseDialogue16", "scenario4_state2_reportPatientsStateToNurseDialogue16" },
        { "_objectScenario4_state2_reportPatientsStateToNurseDialogue17", "scenario4_state2_reportPatientsStateToNurseDialogue17" },
        { "_objectScenario4_state2_reportPatientsEWSToNurseDialogue18", "scenario4_state2_reportPatientsEWSToNurseDialogue18" },
        { "_objectScenario4_state2_reportPrescribedParacetamolDialogue19", "scenario4_state2_reportPrescribedParacetamolDialogue19" },
        { "_objectScenario4_state3_communicateToPatientDialogue20", "scenario4_state3_communicateToPatientDialogue20" },
        { "_objectScenario4_state3_communicateToPatientDialogue21", "scenario4_state3_communicateToPatientDialogue21" },
        { "_objectScenario4_state3_callNurseFinnForHelpDialogue22", "scenario4_state3_callNurseFinnForHelpDialogue22" },
        { "_objectScenario4_state3_callNurseFinnForHelpDialogue23", "scenario4_state3_callNurseFinnForHelpDialogue23" },
        { "_objectScenario4_state5_communicateToPatientDialogue26", "scenario4_state5_communicateToPatientDialogue26" },
        { "_objectScenario4_state6_communicateToPatientDialogue28", "scenario4_state6_communicateToPatientDialogue28" },
        { "_objectScenario4_state7_communicateToPatientDialogue29", "scenario4_state7_communicateToPatientDialogue29" },
        { "_objectScenario4_state7_reportEWSToNurseFinnDialogue30", "scenario4_state7_reportEWSToNurseFinnDialogue30" },
        { "_objectScenario4_state7_askNurseFinnForHelpDialogue31", "scenario4_state7_askNurseFinnForHelpDialogue31" },
        { "_objectScenario4_state7_askNurseFinnForHelpDialogue32", "scenario4_state7_askNurseFinnForHelpDialogue32" },
    };

    // The action buttons by the patient, each with the game event it raises.
    private static readonly string[,] Room4Actions =
    {
        { "_objectButtonCommunication", "patientInterface_talk" },
        { "_objectButtonRemoveBlanket", "removeBlanket" },
        { "_objectButtonOralHygiene", "scenario4_carryOutOralHygiene" },
        { "_objectButtonPatientUpright", "scenario4_sitPatientUprightStarted" },
        { "_objectButtonSuctionOralCavity", "scenario4_suctionPatientsOralCavity" },
        { "_objectButtonHandOnPatientsShoulder", "scenario4_putHandOnPatientsRightShoulder" },
        { "_objectButtonGivePatient5LO2WithMask", "scenario4_putOn5LO2Mask" },
        { "_objectButtonIncreaseOxygenTo10L", "scenario4_increateOxygenTo10L" },
    };

    // Scenario 4, Mr Smith after his stroke: the nurse at the station introduces him, the bed with
    // its pillows, the infusion and the oxygen mask, the devices with their dropzones, and the
    // buttons and dialogue options that the scenario shows and hides. Each button and option shows
    // the game event it raises (click PatientInteractionWindowManager CallEvent EVENT).
    private static void Room4()
    {
        Scenario4 scenario = Ward<Scenario4>("Scenario4");
        ScenarioManager manager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
        manager._scenario4 = scenario;
        scenario._vrCamera = Child("VRCamera", manager._playerObject.transform);
        scenario._startSpawn = Place("StartSpawn", new Vector3(10f, 0f, -1f));
        scenario._objectNurse = Place("Nurse", new Vector3(11f, 0f, 1f));
        scenario._objectNurseSpawnerPatient = Place("NurseSpawnerPatient", new Vector3(1f, 0f, 1f));
        scenario._dialogueAnchorNurse = GameObject.Find("AnchorDialogueNurse").transform;
        scenario._anchorDialogue_patient = GameObject.Find("AnchorDialoguePatient").transform;
        scenario._objectTablet = GameObject.Find("Tablet");
        scenario._patientAudios = new List<AudioSource> { GameObject.Find("SoundBreath").GetComponent<AudioSource>() };

        // Mr Smith in his bed: his skin, his animator, and his breathing, which turns to a cough
        // while his animation is one.
        GameObject smith = Place("Smith", new Vector3(0f, 0.5f, 0.5f));
        Skin(smith, 3);
        StrokePatientAudio audio = smith.AddComponent<StrokePatientAudio>();
        audio._animator = smith.AddComponent<Animator>();
        Set(scenario, "_animatorPatient", audio._animator);
        audio._audioSource = scenario._patientAudios[0];
        audio._clipBreathing = audio._audioSource.clip;
        audio._clipCoughing = new AudioClip { name = "SoundCough" };

        // The bed: the blanket, the pillow of the lying patient and the one of the upright patient.
        scenario._blanketObject = Child("Blanket", null);
        scenario._blanketObjectCollider = Child("BlanketCollider", null);
        scenario._state1Pillow = Child("PillowState1", null);
        scenario._state2Pillow = Child("PillowState2", null);
        scenario._state2Pillow.SetActive(false);
        scenario._bedUprightCollider = Child("BedUprightCollider", null);
        scenario._bedUprightCollider.SetActive(false);
        scenario._objectOxygenMaskOnPatient = Child("OxygenMaskOnPatient", null);
        scenario._objectOxygenMaskOnPatient.SetActive(false);
        scenario._objectGlassWater = Room4Labelled("GlassWater", null, "scenario4_giveMrSmithWater");
        scenario._maskManager = Child("MaskManager", null).AddComponent<MaskManager>();
        scenario._ropeManager = Child("Scenario4RopeManager", null).AddComponent<Scenario4RopeManager>();

        // The devices: bringing one to its place at the patient starts its dialogue, whose answer
        // puts it on.
        scenario._throwableBloodPressure = Device<WelnoroThrowable>("BloodPressureCuff", PatientItemType.bloodPressureCuff, new Vector3(1f, 1f, -1f));
        scenario._dropzoneBloodPressure = Dropzone("DropzoneArm", PatientItemType.bloodPressureCuff, new Vector3(0.3f, 1f, 0.4f), GameEvent.patientInteraction_bloodMeasurementDevice);
        scenario._dropzoneBloodPressure._eventsOnEnter.Add(GameEvent.bloodPressureDialogue);
        PulseOximeter oximeter = Device<PulseOximeter>("PulseOximeter", PatientItemType.PulseOximeter, new Vector3(1f, 1f, -1.5f));
        oximeter._canvasObject = Child("Canvas", oximeter.transform);
        oximeter._textValue = Child("Value", oximeter._canvasObject.transform).AddComponent<TextMeshProUGUI>();
        oximeter._textValue2 = Child("Value2", oximeter._canvasObject.transform).AddComponent<TextMeshProUGUI>();
        scenario._throwableOximeter = oximeter;
        scenario._dropzoneOximeter = Dropzone("DropzoneFinger", PatientItemType.PulseOximeter, new Vector3(0.3f, 1f, 0.3f));
        scenario._dropzoneOximeter._eventsOnEnter.Add(GameEvent.oximeterDialogue);
        scenario._throwableOxygenMask = Device<WelnoroThrowable>("OxygenMask", PatientItemType.oxygenMask, new Vector3(1f, 1f, -2f));
        scenario._objectOxygenMask = scenario._throwableOxygenMask.gameObject;
        scenario._dropzoneOxygenMask = Dropzone("DropzoneMask", PatientItemType.oxygenMask, new Vector3(0f, 1.2f, 0.5f));
        scenario._dropzoneOxygenMask._eventsOnEnter.Add(GameEvent.oxygenMaskDialogue);
        // The thermometer at the ear also starts its dialogue, whose answer measures; the
        // glucometer measures after the glucose pen.
        ThrowableDropzone ear = EarThermometer();
        ear._eventsOnDrop.Clear();
        ear._eventsOnEnter.Add(GameEvent.thermometerDialogue);
        GlucoseMeter();
        GlucosePen(GameEvent.useGlucosePen);

        // At the station: to the patient room and to the nurse, shown after the introduction.
        GameObject station = Child("StationButtons", null);
        scenario._objectButtonGoToPatientRoom = Room4Labelled("ButtonGoToPatientRoom", station.transform, "goToPatientRoom");
        scenario._objectButtonTalkToNurse = Room4Labelled("ButtonTalkToNurse", station.transform, "scenario4_talkToCoordinator");

        scenario._objectButtonPatientActions = Child("PatientActions", null);
        for (int i = 0; i < Room4Actions.GetLength(0); i++)
        {
            Set(scenario, Room4Actions[i, 0], Room4Labelled(Room4Actions[i, 0].Substring("_object".Length), scenario._objectButtonPatientActions.transform, Room4Actions[i, 1]));
        }
        GameObject options = Child("DialogueOptions", null);
        for (int i = 0; i < Room4Options.GetLength(0); i++)
        {
            Set(scenario, Room4Options[i, 0], Room4Labelled(Room4Options[i, 0].Substring("_objectScenario4_".Length), options.transform, Room4Options[i, 1]));
        }

        // The phone's canvas, shown while a call is offered.
        Phone phone = GameObject.Find("Phone").GetComponent<Phone>();
        phone._actionCanvas = Room4Labelled("PhoneCanvas", phone.transform, "click Phone OpenPhone");
        scenario._objectCanvasPhone = phone._actionCanvas;

        // Whole keys for the numbered dialogues, except Finn's newstroke_dialogue_2 and _3, which
        // start the keys _20 to _33 too; the doctors are heard only on the phone.
        Highlight("MrSmith", "stroke_patient_", "newstroke_dialogue_20", "newstroke_dialogue_21", "newstroke_dialogue_26", "newstroke_dialogue_28",
            "newstroke_dialogue_29");
        Highlight("NurseFinn", "stroke_nurse_", "newstroke_dialogue_4", "newstroke_dialogue_5", "newstroke_dialogue_6", "newstroke_dialogue_7",
            "newstroke_dialogue_16", "newstroke_dialogue_17", "newstroke_dialogue_18", "newstroke_dialogue_19", "newstroke_dialogue_22",
            "newstroke_dialogue_23", "newstroke_dialogue_30", "newstroke_dialogue_31", "newstroke_dialogue_32");
        Highlight("Phone", "newstroke_dialogue_8", "newstroke_dialogue_9", "newstroke_dialogue_10", "newstroke_dialogue_11", "newstroke_dialogue_12",
            "newstroke_dialogue_13", "newstroke_dialogue_14", "newstroke_dialogue_15", "newstroke_dialogue_27", "newstroke_dialogue_33");
        Highlight("BloodPressureCuff", "newstroke_bloodPressure");
        Highlight("PulseOximeter", "newstroke_oximeter");
        Highlight("OxygenMask", "newstroke_oxygenMask");
        Highlight("Thermometer", "newstroke_thermometer");
        Highlight("GlassWater", "newstroke_water");
    }

    // An object with a text child that names what it does.
    private static GameObject Room4Labelled(string name, Transform parent, string text)
    {
        GameObject go = Child(name, parent);
        Child("Label", go.transform).AddComponent<TextMeshProUGUI>().text = text;
        return go;
    }
}
