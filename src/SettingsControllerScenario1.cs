/*
 * Backs the first scenario's settings panel by saving five toggles and a patient skin index to
 * PlayerPrefs and reading them back, under keys prefixed "settings_scenario1_". StoreSettings
 * stores each toggle as 1 when on and 0 when off. Refresh does the reverse and also sets the
 * preview sprite from the saved skin index. SetSkinColor saves the index and updates the preview
 * at once, so a skin choice is kept without calling StoreSettings.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsControllerScenario1 : SettingsController
{
    [SerializeField] private UnityEngine.UI.Toggle _toggleColleagueBorrowsGlucometer;
    [SerializeField] private UnityEngine.UI.Toggle _togglePatientWantsValues;
    [SerializeField] private UnityEngine.UI.Toggle _togglePatientNeedsToVomit;
    [SerializeField] private UnityEngine.UI.Toggle _togglePatientComplains;
    [SerializeField] private UnityEngine.UI.Toggle _togglePatientComplainsCallsHeadNurse;
    /// <summary>
    /// Preview sprites indexed by the skin value; a stored index must be a valid position in this
    /// list, e.g. with three sprites only 0, 1 and 2, or the list indexer throws.
    /// </summary>
    [SerializeField] private List<Sprite> _skinColorPreviews = new List<Sprite>();
    [SerializeField] private UnityEngine.UI.Image _skinColorImage;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetSkinColor(int color)
    {
        // SkinColorChanger reads this same key when its _scenarioId is 1 and picks a material set
        // only for the values 0, 1 and 2.
        PlayerPrefs.SetInt("settings_scenario1_patientSkin", color);
        _skinColorImage.sprite = _skinColorPreviews[color];
    }

    /// <summary>
    /// Writing exactly 1 or 0 lets Refresh's == 1 test restore each toggle to the state it had
    /// here.
    /// </summary>
    public void StoreSettings()
    {
        if (_toggleColleagueBorrowsGlucometer.isOn)
            PlayerPrefs.SetInt("settings_scenario1_colleagueBorrowsGlucometer", 1);
        else
            PlayerPrefs.SetInt("settings_scenario1_colleagueBorrowsGlucometer", 0);

        if (_togglePatientWantsValues.isOn)
            PlayerPrefs.SetInt("settings_scenario1_patientWantsValues", 1);
        else
            PlayerPrefs.SetInt("settings_scenario1_patientWantsValues", 0);

        if (_togglePatientNeedsToVomit.isOn)
            PlayerPrefs.SetInt("settings_scenario1_patientNeedsToVomit", 1);
        else
            PlayerPrefs.SetInt("settings_scenario1_patientNeedsToVomit", 0);

        if (_togglePatientComplains.isOn)
            PlayerPrefs.SetInt("settings_scenario1_patientComplains", 1);
        else
            PlayerPrefs.SetInt("settings_scenario1_patientComplains", 0);

        if (_togglePatientComplainsCallsHeadNurse.isOn)
            PlayerPrefs.SetInt("settings_scenario1_patientComplainsCallsHeadNurse", 1);
        else
            PlayerPrefs.SetInt("settings_scenario1_patientComplainsCallsHeadNurse", 0);
    }

    /// <summary>
    /// PlayerPrefs.GetInt gives 0 for a key never written, so before the first StoreSettings every
    /// toggle shows off and the preview uses index 0.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (PlayerPrefs.GetInt("settings_scenario1_colleagueBorrowsGlucometer") == 1)
            _toggleColleagueBorrowsGlucometer.isOn = true;
        else
            _toggleColleagueBorrowsGlucometer.isOn = false;

        if (PlayerPrefs.GetInt("settings_scenario1_patientWantsValues") == 1)
            _togglePatientWantsValues.isOn = true;
        else
            _togglePatientWantsValues.isOn = false;

        if (PlayerPrefs.GetInt("settings_scenario1_patientNeedsToVomit") == 1)
            _togglePatientNeedsToVomit.isOn = true;
        else
            _togglePatientNeedsToVomit.isOn = false;

        if (PlayerPrefs.GetInt("settings_scenario1_patientComplains") == 1)
            _togglePatientComplains.isOn = true;
        else
            _togglePatientComplains.isOn = false;

        if (PlayerPrefs.GetInt("settings_scenario1_patientComplainsCallsHeadNurse") == 1)
            _togglePatientComplainsCallsHeadNurse.isOn = true;
        else
            _togglePatientComplainsCallsHeadNurse.isOn = false;

        // Because an unset key reads as 0, the preview list needs at least one sprite even on
        // first run.
        _skinColorImage.sprite = _skinColorPreviews[PlayerPrefs.GetInt("settings_scenario1_patientSkin")];
    }

    // Update is called once per frame
    new void Update()
    {
        
    }
}
