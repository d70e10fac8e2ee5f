using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The clock and its timers, the audio, the scenario settings editor, the tracking list and the
// patients' skin and sounds.
public class ManagersTests : GameTest
{
    // What a scenario that waits for a timer does: it keeps the ids it was told.
    private class Timers : ITimeStopObserver
    {
        public readonly List<int> _triggered = new List<int>();

        public void TimerTriggered(int timerID)
        {
            _triggered.Add(timerID);
        }
    }

    private static TimeManager Room()
    {
        Run("click StartViewController StartScenario 1", "wait 0.1");
        return Find<TimeManager>("TimeManager");
    }

    // A key released in the frame after it is pressed.
    private static void Key(string key)
    {
        Run("key " + key, "wait 0.02");
    }

    [Fact]
    public void TheClockRunsTheArrowKeysMoveItAndATimerFiresWhenTheClockReachesIt()
    {
        TimeManager clock = Room();
        Assert.Equal((6, 0), (clock.GetHour(), clock.GetMinute()));
        foreach (string key in new[] { "UpArrow", "UpArrow", "DownArrow", "RightArrow", "RightArrow", "LeftArrow" })
        {
            Key(key);
        }
        Assert.Equal((7, 15), (clock.GetHour(), clock.GetMinute()));

        Timers timers = new Timers();
        clock.RegisterTimeStopObserver(timers);
        int timer = clock.AddTimeStopEvent(1);
        int cancelled = clock.AddTimeStopEvent(1);
        clock.RemoveTimeStopEvent(cancelled);
        Run("wait 1");
        Assert.Empty(timers._triggered);
        Run("wait 1.1");
        Assert.Equal(new[] { timer }, timers._triggered);
        Assert.Equal((7, 17), (clock.GetHour(), clock.GetMinute()));
    }

    [Fact]
    public void SetHourAndSetMinuteSetTheClock()
    {
        TimeManager clock = Room();
        clock.SetHour(22);
        clock.SetMinute(30);
        Assert.Equal((22, 30), (clock.GetHour(), clock.GetMinute()));
        Run("wait 1.3");
        Assert.Equal((22, 31), (clock.GetHour(), clock.GetMinute()));
    }

    [Fact]
    public void TimersAcrossMidnightFireWhenTheClockPassesThem()
    {
        TimeManager clock = Room();
        Timers timers = new Timers();
        clock.RegisterTimeStopObserver(timers);
        clock.SetHour(23);
        clock.SetMinute(45);
        int beforeMidnight = clock.AddTimeStopEvent(10);
        int afterMidnight = clock.AddTimeStopEvent(20);
        Key("UpArrow");
        Assert.Equal((0, 45, 2), (clock.GetHour(), clock.GetMinute(), clock.GetDay()));
        Assert.Equal(new[] { beforeMidnight, afterMidnight }, timers._triggered.OrderBy(id => id));

        // Running through midnight.
        clock.SetHour(23);
        clock.SetMinute(59);
        int next = clock.AddTimeStopEvent(1);
        Run("wait 2.5");
        Assert.Equal((0, 1, 3), (clock.GetHour(), clock.GetMinute(), clock.GetDay()));
        Assert.Contains(next, timers._triggered);
    }

    // A track on its own object with its sound, named as in the inspector.
    private static AudioTrack Track(string name)
    {
        GameObject go = new GameObject(name);
        AudioTrack track = go.AddComponent<AudioTrack>();
        track._source = go.AddComponent<AudioSource>();
        track._source.clip = new AudioClip { name = name, length = 10f };
        Scenes.Set(track, "_name", name);
        return track;
    }

    [Fact]
    public void TheAudioListsPlayPauseResumeAndStopByName()
    {
        AudioManager audio = Singleton<AudioManager>.Instance;
        AudioTrack ward = Track("Ward"), night = Track("Night"), click = Track("Click"), monitor = Track("Monitor");
        audio.SetBGMs(new List<AudioTrack> { ward, night });
        audio.SetGeneralEffects(new List<AudioTrack> { click });
        audio.SetGameEffects(new List<AudioTrack> { monitor });

        audio.PlayBGM("Ward");
        Assert.True(ward.IsPlaying() && ward.Loops());
        audio.PlayBGM("Night", 0.5f);
        Assert.False(ward.IsPlaying());
        Assert.True(night.IsPlaying());
        Assert.Equal(0.5f, night._source.volume);
        audio.PauseBGM();
        Assert.True(night.IsPaused() && !night.IsPlaying());
        audio.ResumeBGM();
        Assert.True(night.IsPlaying());
        audio.StopBGM();
        Assert.False(night.IsPlaying());

        audio.PlayRandomizedVolumeGeneralEffect("Click", 0.2f, 0.4f);
        Assert.True(click.IsPlaying());
        Assert.InRange(click._source.volume, 0.2f, 0.4f);
        audio.PauseAllGeneralEffects();
        Assert.False(click.IsPlaying());
        audio.ResumeAllGeneralEffects();
        Assert.True(click.IsPlaying());

        audio.PlayRandomizedVolumeGameEffect("Monitor", 0.8f, 0.5f);
        Assert.True(monitor.IsPlaying());
        Assert.InRange(monitor._source.volume, 0.49f, 0.5f);
        audio.PauseAllGameEffects();
        Assert.True(monitor.IsPaused());
        audio.ResumeAllGameEffects();
        Assert.True(monitor.IsPlaying());
    }

    [Fact]
    public void SettingTheSameListAgainKeepsItsTracks()
    {
        AudioManager audio = Singleton<AudioManager>.Instance;
        List<AudioTrack> bgms = new List<AudioTrack> { Track("Ward") };
        List<AudioTrack> general = new List<AudioTrack> { Track("Click") };
        List<AudioTrack> game = new List<AudioTrack> { Track("Monitor") };
        for (int i = 0; i < 2; i++)
        {
            audio.SetBGMs(bgms);
            audio.SetGeneralEffects(general);
            audio.SetGameEffects(game);
        }
        Assert.Equal(3, bgms.Count + general.Count + game.Count);
        audio.PlayBGM("Ward");
        audio.PlayGeneralEffect("Click");
        audio.PlayGameEffect("Monitor");
        Assert.True(bgms[0].IsPlaying() && general[0].IsPlaying() && game[0].IsPlaying());
    }

    [Fact]
    public void AGenericSoundIsMadeFromItsPrefabAndStoppedOnceItHasPlayed()
    {
        Room();
        Run("click SoundManager PlayGenericSoundObject SoundButton");
        GameSound sound = Find<GameSound>("SoundButton(Clone)");
        AudioSource source = sound.GetComponentInChildren<AudioSource>();
        source.clip = new AudioClip { name = "click", length = 0.2f };
        source.Play();
        Run("wait 0.1");
        Assert.True(source.isPlaying);
        Run("wait 0.2");
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void TheSettingsEditorShowsAScenariosPanelAndStoresItsSettings()
    {
        const string Editor = "TitleCanvas/ScenarioEditor/";
        Assert.Equal("Scenario 1", Text(Editor + "DropdownScenario/Caption"));
        Run("select DropdownScenario 1");
        Assert.Null(GameObject.Find("SettingsScenario1"));
        Assert.Null(GameObject.Find("SettingsScenario3"));
        GameObject panel = GameObject.Find("SettingsScenario2");
        Toggle complains = panel.transform.Find("_toggleHenrikComplains").GetComponent<Toggle>();
        Assert.True(complains.isOn);

        complains.isOn = false;
        Run("click SettingsScenario2 StoreSettings");
        Assert.Equal(0, PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikComplains.ToString()));
        Assert.Equal(1, PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikDaughterCall.ToString()));
        Run("click SettingsScenario2 SetSkinColor 2");
        Assert.Equal(2, PlayerPrefs.GetInt("settings_scenario2_patientSkin"));
        Assert.Equal("SkinColor2", panel.transform.Find("_skinColorImage").GetComponent<Image>().sprite.name);

        Run("select DropdownScenario 0", "select DropdownScenario 1");
        Assert.False(complains.isOn);
        Assert.Equal("SkinColor2", panel.transform.Find("_skinColorImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ThePatientsSkinIsTheOneSetInTheEditor()
    {
        Run("click SettingsScenario1 SetSkinColor 1");
        Room();
        Material light = new Material((Shader)null) { name = "light" }, brown = new Material((Shader)null) { name = "brown" };
        Material hair = new Material((Shader)null) { name = "hair" };
        GameObject patient = new GameObject("Wagner");
        SkinColorChanger skin = patient.AddComponent<SkinColorChanger>();
        skin._scenarioId = 1;
        skin._wagnerBodyArms = new GameObject("BodyArms").AddComponent<SkinnedMeshRenderer>();
        skin._wagnerBodyArms.materials = new[] { light, light, hair };
        skin._wagnerLegs = new GameObject("Legs").AddComponent<SkinnedMeshRenderer>();
        skin._wagnerLegs.materials = new[] { light };
        skin._materials1.AddRange(new[] { light, light });
        skin._materials2.AddRange(new[] { brown, brown });
        Run("wait 0.04");
        Assert.Equal(new[] { "brown", "brown", "hair" }, skin._wagnerBodyArms.materials.Select(m => m.name));
        Assert.Equal(new[] { "brown" }, skin._wagnerLegs.materials.Select(m => m.name));
        Assert.Contains("Skin Color Index is: 1", Log);
    }

    [Fact]
    public void ATrackedActionIsShownWithItsTime()
    {
        Room();
        Run("click Tablet ShowViewPrescriptionTable");
        TrackingAction action = Singleton<TrackingManager>.Instance.GetTrackingActions().Last();
        TrackingListItem item = null;
        EngineHost.Build(() => item = new GameObject("TrackingListItem").AddComponent<TrackingListItem>());
        item.SetTrackingAction(action);
        Assert.Equal("Checked Prescription Chart", Text("TrackingListItem/_textAction"));
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Text("TrackingListItem/_textTime"));
    }

    [Fact]
    public void TheStrokePatientCoughsWhileHisAnimationIsACough()
    {
        GameObject patient = new GameObject("StrokePatient");
        StrokePatientAudio audio = patient.AddComponent<StrokePatientAudio>();
        audio._animator = patient.AddComponent<Animator>();
        audio._audioSource = patient.AddComponent<AudioSource>();
        audio._clipBreathing = new AudioClip { name = "breathing" };
        audio._clipCoughing = new AudioClip { name = "coughing" };
        audio._audioSource.clip = audio._clipBreathing;
        audio._audioSource.loop = true;
        audio._audioSource.Play();

        audio._animator.SetTrigger("cough");
        Run("wait 0.04");
        Assert.Equal("coughing", audio._audioSource.clip.name);
        Assert.True(audio._audioSource.isPlaying);
        audio._animator.SetTrigger("lying");
        Run("wait 0.04");
        Assert.Equal("breathing", audio._audioSource.clip.name);
        Assert.True(audio._audioSource.isPlaying);
    }
}
