/*
 * Drives the start screen. Start clears earlier event observers, seeds default settings on the
 * first run and registers this controller for events. Menu buttons switch between the title panel
 * and one briefing panel, or store the chosen scenario id and load its scene. On the first Update
 * the language dropdown is filled from LanguageManager's list, so dropdown index i matches list
 * index i; ChangeLanguage and AdjustLanguageDropdown both rely on that. A languageChanged event
 * then moves the dropdown selection to the current language.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

#region StartViewController.cs
/// <summary>
/// Sets up the Start Screen for the Scenario
/// </summary>
public class StartViewController : ViewController, IEventObserver
{
    public GameObject _titleObject;
    public List<GameObject> _briefingObjects = new List<GameObject>();

    public TMP_Dropdown _dropdownLanguages;

    private bool _adjustedLanguageDropdown = false;

    private void Start()
    {
        // Observers from an earlier scene are cleared before this controller registers at the end
        // of Start.
        Singleton<EventManager>.Instance.ResetObservers();

        // GetInt returns 0 for a missing key, so this branch runs only until the flag is stored.
        // On that first run it sets every SettingsItem value to 1 as the default.
        if (PlayerPrefs.GetInt("didInitialize") == 0)
        {
            foreach (SettingsItem settingsItem in System.Enum.GetValues(typeof(SettingsItem)))
            {
                PlayerPrefs.SetInt(settingsItem.ToString(), 1);
            }

            PlayerPrefs.SetInt("didInitialize", 1);
        }

        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    public void ChangeLanguage()
    {
        // The dropdown value is used as an index into the available languages, in the same order
        // in which Update added the options.
        Debug.Log("Setting language to " + Singleton<LanguageManager>.Instance.GetAvailableLanguages()[_dropdownLanguages.value].GetLanguageKey());
        Singleton<LanguageManager>.Instance.SetLanguage(Singleton<LanguageManager>.Instance.GetAvailableLanguages()[_dropdownLanguages.value].GetLanguageKey(), true);
        UpdateLabelsAndTexts();
    }


    public void HideAll()
    {
        _titleObject.SetActive(false);

        foreach (GameObject go in _briefingObjects)
        {
            go.SetActive(false);
        }
    }

    #region Menu Button functions

    public void BackToTitleScene()
    {
        SceneManager.LoadScene("title");
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void BackToTitle()
    {
        HideAll();
        _titleObject.SetActive(true);
    }

    public void ShowBriefing(int scenarioId)
    {
        // HideAll runs first, so only one panel is visible. Ids map to briefing slots as 1→0, 2→1
        // and 4→3. Any other id, such as 3, falls to slot 2.
        HideAll();
        if (scenarioId == 1)
        {
            _briefingObjects[0].SetActive(true);
        }
        else if (scenarioId == 2)
        {
            _briefingObjects[1].SetActive(true);
        }
        else if (scenarioId == 4)
        {
            _briefingObjects[3].SetActive(true);
        }
        else
        {
            _briefingObjects[2].SetActive(true);
        }
    }

    public void StartScenario(int scenarioId)
    {
        PlayerPrefs.SetInt("currentScenario", scenarioId); //essential for room switch

        // Ids 0 to 5 each load one scene. Any other id is still stored in PlayerPrefs, but no
        // scene is loaded.
        if (scenarioId == 5)
        {
            SceneManager.LoadScene("room_module1_scenario2");
        }
        if (scenarioId == 4)
        {
            SceneManager.LoadScene("room_module3_scenario1");
        }
        if (scenarioId == 3)
        {
            SceneManager.LoadScene("room_module1_scenario1");
        }
        if (scenarioId == 2)
        {
            SceneManager.LoadScene("room_module2_scenario1");
        }
        if (scenarioId == 1)
        {
            SceneManager.LoadScene("roomnew");
        }
        if (scenarioId == 0)
        {
            SceneManager.LoadScene("tutorial");
        }
    }
    #endregion

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            StartScenario(0); //fast debug start for tutorial scenario
        }

        // Runs once, on the first frame. It fills the dropdown with each language's display value
        // in list order.
        if (!_adjustedLanguageDropdown)
        {
            List<LanguageData> languages = Singleton<LanguageManager>.Instance.GetAvailableLanguages();

            List<string> values = new List<string>();
            foreach (LanguageData languageData in languages)
            {
                values.Add(languageData.GetValue());
            }

            _dropdownLanguages.ClearOptions();
            _dropdownLanguages.AddOptions(values);

            // Re-applies the current language key, with the same flag that ChangeLanguage passes.
            Singleton<LanguageManager>.Instance.SetLanguage(Singleton<LanguageManager>.Instance.GetCurrentLanguageKey(), true);

            _adjustedLanguageDropdown = true;
        }

        //q: English
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Because of the else-if chain, only one of Q, W and E takes effect in a frame, with Q
            // checked first.
            Singleton<LanguageManager>.Instance.SetLanguage("en", true);
        }
        //w: German
        else if (Input.GetKeyDown(KeyCode.W))
        {
            Singleton<LanguageManager>.Instance.SetLanguage("de", true);
        }
        //e: Danish
        else if (Input.GetKeyDown(KeyCode.E))
        {
            Singleton<LanguageManager>.Instance.SetLanguage("da", true);
        }
    }

    public void AdjustLanguageDropdown()
    {
        
        for(int i = 0; i < Singleton<LanguageManager>.Instance.GetAvailableLanguages().Count; i++)
        {
            // SetValueWithoutNotify moves the selection without firing the dropdown's change
            // callback. If no key matches, the selection stays as it was.
            if(Singleton<LanguageManager>.Instance.GetCurrentLanguageKey() == Singleton<LanguageManager>.Instance.GetAvailableLanguages()[i].GetLanguageKey())
            {
                _dropdownLanguages.SetValueWithoutNotify(i);
                Debug.Log("Setting language of dropdown to " + i + ", " + Singleton<LanguageManager>.Instance.GetAvailableLanguages()[i].GetLanguageKey());
            }
        }
    }

    public override void EventStarted(GameEvent startedEvent)
    {
        base.EventStarted(startedEvent);

        if (startedEvent == GameEvent.settings_languageChanged)
        {
            // Keeps the dropdown in step whenever the language changes, including changes made
            // with the Q, W and E keys.
            AdjustLanguageDropdown();
        }
    }

    /// <summary>
    /// This screen has nothing to refresh, so the call from ChangeLanguage has no effect here.
    /// </summary>
    protected override void UpdateLabelsAndTexts()
    {
    }
}
#endregion
