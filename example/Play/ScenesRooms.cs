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
    }
}
