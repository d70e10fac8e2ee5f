using System.Collections.Generic;
using TMPro;
using UnityEngine;

// The title's scenario settings editor: a dropdown that picks the settings panel of scenario 1, 2
// or 3, and the panels. The placeholder rule gives each panel its toggles and its skin preview
// image, as children named after their fields.
public static partial class Scenes
{
    static partial void SettingsEditor(Transform parent)
    {
        ScenarioEditorController editor = Child("ScenarioEditor", parent).AddComponent<ScenarioEditorController>();
        TMP_Dropdown dropdown = Child("DropdownScenario", editor.transform).AddComponent<TMP_Dropdown>();
        dropdown.captionText = Child("Caption", dropdown.transform).AddComponent<TextMeshProUGUI>();
        dropdown.AddOptions(new List<string> { "Scenario 1", "Scenario 2", "Scenario 3" });
        dropdown.onValueChanged.AddListener(value => editor.DropdownChanged());
        Set(editor, "_dropdownScenario", dropdown);
        Set(editor, "_controller1", SettingsPanel<SettingsControllerScenario1>("SettingsScenario1", editor.transform));
        Set(editor, "_controller2", SettingsPanel<SettingsControllerScenario2>("SettingsScenario2", editor.transform));
        Set(editor, "_controller3", SettingsPanel<SettingsControllerScenario3>("SettingsScenario3", editor.transform));
    }

    // A scenario's settings panel with the previews of the three skin colours.
    private static T SettingsPanel<T>(string name, Transform parent) where T : SettingsController
    {
        T panel = Child(name, parent).AddComponent<T>();
        Set(panel, "_skinColorPreviews", new List<Sprite> { new Sprite { name = "SkinColor0" }, new Sprite { name = "SkinColor1" }, new Sprite { name = "SkinColor2" } });
        return panel;
    }
}
