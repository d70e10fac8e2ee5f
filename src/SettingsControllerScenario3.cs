/*
 * Saves and restores the third scenario's single toggle and patient skin index in PlayerPrefs
 * under "settings_scenario3_" keys: StoreSettings writes 1 or 0, Refresh reads them back, and
 * SetSkinColor saves the skin choice and shows its preview at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsControllerScenario3 : SettingsController
{
    [SerializeField] private UnityEngine.UI.Toggle _toggleGlassWater;
    [SerializeField] private List<Sprite> _skinColorPreviews = new List<Sprite>();
    [SerializeField] private UnityEngine.UI.Image _skinColorImage;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetSkinColor(int color)
    {
        PlayerPrefs.SetInt("settings_scenario3_patientSkin", color);
        _skinColorImage.sprite = _skinColorPreviews[color];
    }

    public void StoreSettings()
    {
        if (_toggleGlassWater.isOn)
            PlayerPrefs.SetInt("settings_scenario3_glassWater", 1);
        else
            PlayerPrefs.SetInt("settings_scenario3_glassWater", 0);
    }

    public override void Refresh()
    {
        base.Refresh();

        if (PlayerPrefs.GetInt("settings_scenario3_glassWater") == 1)
            _toggleGlassWater.isOn = true;
        else
            _toggleGlassWater.isOn = false;

        // An unset skin key gives index 0, so the preview list needs at least one sprite.
        _skinColorImage.sprite = _skinColorPreviews[PlayerPrefs.GetInt("settings_scenario3_patientSkin")];
    }

    // Update is called once per frame
    new void Update()
    {
        
    }
}
