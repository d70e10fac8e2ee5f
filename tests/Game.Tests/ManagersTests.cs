/*
 * Tests the game's managers in a running game. Some tests drive it through Host commands and
 * simulated waits; others call a manager directly and check its state. Each test starts on the
 * screen that Host.Start leaves, where the title canvas and its scenario editor are shown. Tests
 * that need the clock or a room's sounds call Room, or start a scenario themselves. The skin tests
 * click the editor first, so the room they then start wears the stored skin. The audio tests build
 * their own tracks and hand them to AudioManager, so they need no room.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The clock and its timers, the audio, the scenario settings editor, the tracking list and the
// patients' skin and sounds.
public class ManagersTests : GameTest
{
    // What a scenario that waits for a timer does: it keeps the ids it was told.
    private class Timers : ITimeStopObserver
    {
        /// <summary>
        /// Ids are added in the order the clock reports them, so a test can compare the list with
        /// an exact array.
        /// </summary>
        public readonly List<int> _triggered = new List<int>();

        public void TimerTriggered(int timerID)
        {
            _triggered.Add(timerID);
        }
    }

    /// <summary>
    /// Starts scenario 1, then lets 0.1 s pass so the room has loaded before its TimeManager is
    /// looked up by name.
    /// </summary>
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
        // In scenario 1 the clock starts at 6:00.
        Assert.Equal((6, 0), (clock.GetHour(), clock.GetMinute()));
        // The keys come to one UpArrow and one RightArrow in net. 6:00 becomes 7:15, so an up step
        // is an hour and a right step a quarter hour, which matches the midnight test's single
        // UpArrow going from 23:45 to 0:45.
        foreach (string key in new[] { "UpArrow", "UpArrow", "DownArrow", "RightArrow", "RightArrow", "LeftArrow" })
        {
            Key(key);
        }
        Assert.Equal((7, 15), (clock.GetHour(), clock.GetMinute()));

        Timers timers = new Timers();
        clock.RegisterTimeStopObserver(timers);
        // Each call returns a new id. With the clock at 7:15, this timer has not fired after one
        // second of play but has fired by 2.1 s, when the clock reads 7:17.
        int timer = clock.AddTimeStopEvent(1);
        int cancelled = clock.AddTimeStopEvent(1);
        // A removed timer never reaches the observer, so the list afterwards holds only the first
        // id.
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
        // At this rate, 1.3 s of play moves the clock one minute, from 22:30 to 22:31.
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
        // Set at 23:45, these two timers fall at 23:55 and 0:05, on either side of midnight.
        int beforeMidnight = clock.AddTimeStopEvent(10);
        int afterMidnight = clock.AddTimeStopEvent(20);
        // A single hour jump passes both timers and midnight, so the day count moves to 2.
        Key("UpArrow");
        Assert.Equal((0, 45, 2), (clock.GetHour(), clock.GetMinute(), clock.GetDay()));
        // Sorted by id because the test checks which timers fired, not in what order.
        Assert.Equal(new[] { beforeMidnight, afterMidnight }, timers._triggered.OrderBy(id => id));

        // Running through midnight.
        clock.SetHour(23);
        clock.SetMinute(59);
        // From 23:59, 2.5 s of play runs the clock through midnight to 0:01 on day 3, passing this
        // timer on the way.
        int next = clock.AddTimeStopEvent(1);
        Run("wait 2.5");
        Assert.Equal((0, 1, 3), (clock.GetHour(), clock.GetMinute(), clock.GetDay()));
        Assert.Contains(next, timers._triggered);
    }

    // A track on its own object with its sound, named as in the inspector.
    private static AudioTrack Track(string name)
    {
        // Each track gets its own object, an AudioSource and a 10-second clip with the same name.
        // The test then reads playing state and volume from _source.
        GameObject go = new GameObject(name);
        AudioTrack track = go.AddComponent<AudioTrack>();
        track._source = go.AddComponent<AudioSource>();
        track._source.clip = new AudioClip { name = name, length = 10f };
        // Stores the name under _name through Scenes.Set. The Play and Pause calls below address
        // each track by this name.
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
        // Starting a second BGM stops the first one, and the volume argument ends up on the new
        // track's source.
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
        // Ward is paused, then Night is started, and ResumeBGM acts on Night. Ward stays silent.
        audio.PlayBGM("Ward");
        audio.PauseBGM();
        audio.PlayBGM("Night");
        audio.ResumeBGM();
        Assert.True(night.IsPlaying() && !ward.IsPlaying());
        audio.StopBGM();

        // The volume is drawn between the two bounds, so any value from 0.2 to 0.4 passes.
        audio.PlayRandomizedVolumeGeneralEffect("Click", 0.2f, 0.4f);
        Assert.True(click.IsPlaying());
        Assert.InRange(click._source.volume, 0.2f, 0.4f);
        audio.PauseAllGeneralEffects();
        Assert.False(click.IsPlaying());
        audio.ResumeAllGeneralEffects();
        Assert.True(click.IsPlaying());

        // The bounds are given high first. The test expects about 0.5, the second bound, allowing
        // 0.01 below it for float rounding.
        audio.PlayRandomizedVolumeGameEffect("Monitor", 0.8f, 0.5f);
        Assert.True(monitor.IsPlaying());
        Assert.InRange(monitor._source.volume, 0.49f, 0.5f);
        audio.PauseAllGameEffects();
        // For game effects the test checks that the track is paused, not only that it has stopped
        // playing as it does for general effects.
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
        // A total of three means no list was emptied when the same instance was set a second time.
        // The play calls below still find each track.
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
        // The Host command calls PlayGenericSoundObject with SoundButton, which makes a
        // SoundButton(Clone). That clone's AudioSource is still playing after 0.5 s and has
        // stopped by 1.1 s.
        Run("click SoundManager PlayGenericSoundObject SoundButton");
        AudioSource source = Find<GameSound>("SoundButton(Clone)").GetComponentInChildren<AudioSource>();
        Run("wait 0.5");
        Assert.True(source.isPlaying);
        Run("wait 0.6");
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void SoundsPlayWhenTheGameEnablesOrMakesThemAndNotBefore()
    {
        Room();
        // The sounds command logs each playing sound as "object: clip". That is why the checks
        // below look for those pairs.
        Run("sounds");
        Assert.Contains("SoundMoaning: SoundMoaning", Log);
        Assert.DoesNotContain("SoundDoor:", Log);
        // Before the door and the phone are used, neither the door's sound nor any sound under the
        // phone is playing.
        Assert.DoesNotContain("Phone/", Log);
        // The door event turns on SoundDoor, and clicking the phone's call item makes a
        // PhoneCall(Clone) that plays its clip.
        Run("click PatientInteractionWindowManager CallEvent interaction_doorPatientRoom", "click Phone OpenPhone",
            "click PhoneCallItem(Clone) OnPhoneCallItemClicked", "sounds");
        Assert.Contains("SoundDoor: SoundDoor", Log);
        Assert.Contains("PhoneCall(Clone): PhoneCall", Log);
    }

    [Fact]
    public void TheSettingsEditorShowsAScenariosPanelAndStoresItsSettings()
    {
        const string Editor = "TitleCanvas/ScenarioEditor/";
        Assert.Equal("Scenario 1", Text(Editor + "DropdownScenario/Caption"));
        // Index 1 is the second scenario. Only SettingsScenario2 is then active, so
        // GameObject.Find returns null for the other panels.
        Run("select DropdownScenario 1");
        Assert.Null(GameObject.Find("SettingsScenario1"));
        Assert.Null(GameObject.Find("SettingsScenario3"));
        GameObject panel = GameObject.Find("SettingsScenario2");
        Toggle complains = panel.transform.Find("_toggleHenrikComplains").GetComponent<Toggle>();
        // Henrik's complaint is switched on before anything has been stored.
        Assert.True(complains.isOn);

        Run("toggle _toggleHenrikComplains", "click SettingsScenario2 StoreSettings");
        // StoreSettings writes each setting as 0 or 1 under its enum name. The toggled-off
        // complaint gives 0 and the untouched daughter call keeps 1.
        Assert.Equal(0, PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikComplains.ToString()));
        Assert.Equal(1, PlayerPrefs.GetInt(SettingsItem.settings_scenario2_henrikDaughterCall.ToString()));
        // SetSkinColor writes its index to the panel's skin key and shows the matching sprite.
        Run("click SettingsScenario2 SetSkinColor 2");
        Assert.Equal(2, PlayerPrefs.GetInt("settings_scenario2_patientSkin"));
        Assert.Equal("SkinColor2", panel.transform.Find("_skinColorImage").GetComponent<Image>().sprite.name);

        // Choosing another scenario and then coming back refills the panel from what was stored.
        // The toggle stays off and skin 2 stays shown.
        Run("select DropdownScenario 0", "select DropdownScenario 1");
        Assert.False(complains.isOn);
        Assert.Equal("SkinColor2", panel.transform.Find("_skinColorImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ThePatientsSkinIsTheOneSetInTheEditor()
    {
        // The skin is picked on the title screen before scenario 5 loads. Its BodyArms then takes
        // that skin on its first two materials and keeps the clothes on the third.
        Run("click SettingsScenario1 SetSkinColor 1", "click StartViewController StartScenario 5", "wait 0.1");
        Assert.Equal(new[] { "SkinColor1", "SkinColor1", "Clothes" }, Find<SkinnedMeshRenderer>("BodyArms").materials.Select(m => m.name));
        Assert.Equal(new[] { "SkinColor1" }, Find<SkinnedMeshRenderer>("Legs").materials.Select(m => m.name));
        Assert.Contains("Skin Color Index is: 1", Log);
    }

    // Margrethe's and Smith's rooms wire their own renderers and none of the other patient's.
    private static void WithoutWagnerRenderers()
    {
        // Subscribed before the scenario is started, so the handler runs as the room loads. It
        // clears the other patient's renderer fields on every SkinColorChanger found.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            foreach (SkinColorChanger skin in Object.FindObjectsOfType<SkinColorChanger>())
            {
                skin._wagnerBodyArms = skin._wagnerLegs = null;
            }
        };
    }

    [Fact]
    public void MargretheWearsTheSkinSetInTheEditor()
    {
        WithoutWagnerRenderers();
        // Index 1 shows SettingsScenario2, so its SetSkinColor button can be clicked. Scenario 2
        // then wears skin 2 on all three BodyArms materials.
        Run("select DropdownScenario 1", "click SettingsScenario2 SetSkinColor 2", "click StartViewController StartScenario 2", "wait 0.1");
        Assert.Equal(new[] { "SkinColor2", "SkinColor2", "SkinColor2" }, Find<SkinnedMeshRenderer>("BodyArms").materials.Select(m => m.name));
    }

    [Fact]
    public void SmithWearsTheSkinSetInTheEditor()
    {
        WithoutWagnerRenderers();
        // Index 2 shows SettingsScenario3, whose skin applies in scenario 4.
        Run("select DropdownScenario 2", "click SettingsScenario3 SetSkinColor 1", "click StartViewController StartScenario 4", "wait 0.1");
        Assert.Equal(new[] { "SkinColor1", "SkinColor1", "Clothes" }, Find<SkinnedMeshRenderer>("BodyArms").materials.Select(m => m.name));
        Assert.Equal(new[] { "SkinColor1" }, Find<SkinnedMeshRenderer>("Legs").materials.Select(m => m.name));
    }

    [Fact]
    public void TheStrokePatientBreathesInHisRoomAndCoughsWhileHisAnimationIsACough()
    {
        Run("click StartViewController StartScenario 4", "wait 0.1", "click PatientInteractionWindowManager CallEvent goToPatientRoom", "sounds");
        Assert.Contains("SoundBreath: SoundBreath", Log);
        Animator animator = Find<Animator>("Smith");
        // The cough trigger swaps SoundBreath's clip to SoundCough within 0.04 s of play.
        animator.SetTrigger("cough");
        Run("wait 0.04", "sounds");
        Assert.Contains("SoundBreath: SoundCough", Log);
        animator.SetTrigger("state1");
        Run("wait 0.04");
        // After the state1 trigger, the only sound playing on SoundBreath is the breathing clip
        // again.
        Assert.Equal(new[] { "SoundBreath: SoundBreath" }, Host.Sounds().Where(t => t.StartsWith("SoundBreath")));
    }
}
