/*
 * Checks the title scene: language switching by key and by dropdown, first-start settings,
 * briefing panels, scenario loading, leaving, saving and loading, and the game-state manager.
 * Host.Start restarts with the same data path, so tests use it to see what PlayerPrefs and the
 * save file carry into the next start.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    /// <summary>
    /// Hierarchy paths read with Text. Text returns null for the heading while a briefing is shown.
    /// </summary>
    private const string Heading = "TitleCanvas/Title/title_heading";
    private const string Caption = "TitleCanvas/Title/DropdownLanguages/captionText";

    [Fact]
    public void LanguageKeysSwitchTheTitleAndAnUnknownKeyLeavesIt()
    {
        Assert.Equal("Nursing simulation", Text(Heading));
        // W, E and Q choose German, Danish and English. Any other key, such as X, keeps the
        // current language.
        Run("key W");
        Assert.Equal("Pflegesimulation", Text(Heading));
        Assert.Equal("Deutsch", Text(Caption));
        Run("key E");
        Assert.Equal("Sygeplejesimulation", Text(Heading));
        Run("key X");
        Assert.Equal("Sygeplejesimulation", Text(Heading));
        Run("key Q");
        Assert.Equal("Nursing simulation", Text(Heading));
        Assert.Equal("English", Text(Caption));
    }

    [Fact]
    public void DropdownChoiceIsShownAndKeptForTheNextStart()
    {
        // Dropdown index 1 is German. It is stored as "de" under "language" and is still in effect
        // after a restart.
        Run("select DropdownLanguages 1");
        Assert.Equal("Pflegesimulation", Text(Heading));
        Assert.Equal("de", PlayerPrefs.GetString("language"));

        Host.Start(_dataPath);
        Assert.Equal("Pflegesimulation", Text(Heading));
        Assert.Equal("Deutsch", Text(Caption));
        // A key with no entry comes back wrapped in braces.
        Assert.Equal("{nothing}", Singleton<GameManager>.Instance.GetTranslation("nothing"));
        Assert.Equal("Szenario 1", Singleton<GameManager>.Instance.GetTranslation("title_scenario1"));
    }

    [Fact]
    public void FirstStartSwitchesEverySettingOnOnce()
    {
        // On the first start every SettingsItem value is 1. A value changed afterwards survives a
        // restart, so the defaults do not overwrite it on later starts.
        foreach (SettingsItem item in System.Enum.GetValues(typeof(SettingsItem)))
        {
            Assert.Equal(1, PlayerPrefs.GetInt(item.ToString()));
        }
        PlayerPrefs.SetInt(SettingsItem.settings_scenario2_henrikComplains.ToString(), 0);

        Host.Start(_dataPath);
        Assert.Equal(0, PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikComplains.ToString()));
    }

    [Fact]
    public void BriefingsShowOneAtATimeAndBackShowsTheTitle()
    {
        StartViewController view = Find<StartViewController>("StartViewController");
        // Each pair is a scenario and the briefing index it shows. Scenarios 3, 5 and 0 share
        // briefing 2, only that one of the four panels is active, and the heading is gone.
        foreach ((int scenario, int briefing) in new[] { (1, 0), (2, 1), (4, 3), (3, 2), (5, 2), (0, 2) })
        {
            Run("click StartViewController ShowBriefing " + scenario);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(i == briefing, view._briefingObjects[i].activeSelf);
            }
            Assert.Null(Text(Heading));
        }
        Run("click StartViewController BackToTitle");
        Assert.Equal("Nursing simulation", Text(Heading));
        Assert.All(view._briefingObjects, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void StartScenarioLoadsItsSceneAndStoresTheId()
    {
        (int id, string scene)[] scenarios = { (1, "roomnew"), (2, "room_module2_scenario1"), (3, "room_module1_scenario1"),
            (4, "room_module3_scenario1"), (5, "room_module1_scenario2"), (0, "tutorial") };
        // Each id starts from a fresh Host.Start, so every click is made from the title. Id 6
        // stays on the title, and key P loads the tutorial.
        foreach ((int id, string scene) in scenarios)
        {
            Host.Start(_dataPath);
            Run("click StartViewController StartScenario " + id);
            Assert.Equal(scene, Scene);
            Assert.Equal(id, PlayerPrefs.GetInt("currentScenario"));
        }

        Host.Start(_dataPath);
        Run("click StartViewController StartScenario 6");
        Assert.Equal("title", Scene);
        Run("key P");
        Assert.Equal("tutorial", Scene);
    }

    [Fact]
    public void BackToTitleSceneAndExit()
    {
        // Clicked right after starting scenario 1, BackToTitleScene leaves the scene at roomnew.
        // After a restart it shows "title", and Exit sets QuitRequested.
        Run("click StartViewController StartScenario 1", "click StartViewController BackToTitleScene");
        Assert.Equal("roomnew", Scene);
        Host.Start(_dataPath);
        Run("click StartViewController BackToTitleScene");
        Assert.Equal("title", Scene);
        Run("click StartViewController Exit");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ACommandRightAfterASceneLoadMeetsTheSceneStarted()
    {
        // Both events are issued in the same Run as the scene load. No exception may be logged,
        // and Mr Jones's dialogue must be open.
        Run("click StartViewController StartScenario 1", "click PatientInteractionWindowManager CallEvent interaction_doorPatientRoom",
            "click PatientInteractionWindowManager CallEvent patientInterface_talk");
        Assert.DoesNotContain("Exception", Log);
        Assert.Equal("Mr Jones", Text("DialogueViewController/DialogueCanvas/NpcName/Name"));
    }

    [Fact]
    public void SaveIsLoadedAtTheNextStartAndADamagedFileIsLogged()
    {
        // The first start finds no save. SaveGame writes saves/1/save.rcc under the data path.
        Assert.Contains("could not find file", Log);
        Singleton<GameManager>.Instance.SaveGame();
        string file = Path.Combine(_dataPath, "saves", "1", "save.rcc");
        Assert.True(File.Exists(file));

        Host.Start(_dataPath);
        // Only the log after the last "Supported Languages" line is searched, so earlier starts
        // don't count.
        Assert.DoesNotContain("returned false upon loading", Log.Substring(Log.LastIndexOf("Supported Languages")));

        // An unreadable save is logged at start, and the title still shows English.
        File.WriteAllText(file, "not a save");
        Host.Start(_dataPath);
        Assert.Contains("tried to deserialize but failed", Log);
        Assert.Equal("Nursing simulation", Text(Heading));
    }

    [Fact]
    public void GameStateLoadedBeforeItsManagerStartsIsKept()
    {
        // The asdf counter, set to 5, is captured and then loaded right after a restart, before
        // the manager's start has run. It must still read 5 after the wait.
        Singleton<GameStateVariableManager>.Instance.SetGameStateCounter(GameStateCounter.asdf, 5);
        GameStateManagerSaveData data = Singleton<GameStateVariableManager>.Instance.GetSaveData();

        Host.Start(_dataPath);
        Singleton<GameStateVariableManager>.Instance.LoadDataFromSave(data);
        Run("wait 0.1");
        Assert.Equal(5, Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.asdf));
    }

    [Fact]
    public void BackToMainMenuAnnouncesTheSwitchAndLoadsTheMainMenu()
    {
        // The sceneAboutToSwitch event is logged at once, and MainMenuScene is loaded within 0.1
        // s.
        Singleton<GameManager>.Instance.BackToMainMenu();
        Assert.Contains("Starting Event gameManagement_sceneAboutToSwitch", Log);
        Run("wait 0.1");
        Assert.Equal("MainMenuScene", Scene);
        Assert.Equal("Nursing simulation", Text(Heading));
    }
}
