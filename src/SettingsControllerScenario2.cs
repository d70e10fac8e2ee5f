/*
 * Saves and restores the second scenario's three toggles and its patient skin index in
 * PlayerPrefs, under keys prefixed "settings_scenario2_". StoreSettings writes 1 or 0 for each
 * toggle. Refresh reads the values back, treating any value other than 1 as off, and sets the
 * preview sprite from the saved skin index. SetSkinColor saves and shows a skin choice
 * immediately.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsControllerScenario2 : SettingsController
{
    [SerializeField] private UnityEngine.UI.Toggle _toggleHenrikTalksAtBeginning;
    [SerializeField] private UnityEngine.UI.Toggle _toggleHenrikDaughterCall;
    [SerializeField] private UnityEngine.UI.Toggle _toggleHenrikComplains;
    [SerializeField] private List<Sprite> _skinColorPreviews = new List<Sprite>();
    [SerializeField] private UnityEngine.UI.Image _skinColorImage;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetSkinColor(int color)
    {
        // SkinColorChanger with _scenarioId 2 reads this key and has material lists only for 0, 1
        // and 2.
        PlayerPrefs.SetInt("settings_scenario2_patientSkin", color);
        _skinColorImage.sprite = _skinColorPreviews[color];
    }

    public void StoreSettings()
    {
        if (_toggleHenrikTalksAtBeginning.isOn)
            PlayerPrefs.SetInt("settings_scenario2_henrikTalksAtBeginning", 1);
        else
            PlayerPrefs.SetInt("settings_scenario2_henrikTalksAtBeginning", 0);

        if (_toggleHenrikDaughterCall.isOn)
            PlayerPrefs.SetInt("settings_scenario2_henrikDaughterCall", 1);
        else
            PlayerPrefs.SetInt("settings_scenario2_henrikDaughterCall", 0);

        if (_toggleHenrikComplains.isOn)
            PlayerPrefs.SetInt("settings_scenario2_henrikComplains", 1);
        else
            PlayerPrefs.SetInt("settings_scenario2_henrikComplains", 0);
    }

    public override void Refresh()
    {
        base.Refresh();

        // A missing key reads as 0, so each toggle shows off until StoreSettings has run once.
        if (PlayerPrefs.GetInt("settings_scenario2_henrikTalksAtBeginning") == 1)
            _toggleHenrikTalksAtBeginning.isOn = true;
        else
            _toggleHenrikTalksAtBeginning.isOn = false;

        if (PlayerPrefs.GetInt("settings_scenario2_henrikDaughterCall") == 1)
            _toggleHenrikDaughterCall.isOn = true;
        else
            _toggleHenrikDaughterCall.isOn = false;

        if (PlayerPrefs.GetInt("settings_scenario2_henrikComplains") == 1)
            _toggleHenrikComplains.isOn = true;
        else
            _toggleHenrikComplains.isOn = false;

        // The saved index, or 0 when unset, must fall inside _skinColorPreviews or the indexer
        // throws.
        _skinColorImage.sprite = _skinColorPreviews[PlayerPrefs.GetInt("settings_scenario2_patientSkin")];
    }

    // Update is called once per frame
    new void Update()
    {
        
    }
}
