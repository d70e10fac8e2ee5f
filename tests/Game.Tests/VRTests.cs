/*
 * Exercises grabbing with the hands, dropzones, measuring devices, the pulse check, buttons, the
 * tutorial and the laser pointer through scripted grab, touch, release, press and wait commands.
 * Most tests start scenario 1 with Room1, and the last two load the tutorial with key P. Count
 * tallies exact log lines, so a test can check that an event fired a set number of times.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Valve.VR;
using Xunit;

// Hands, dropzones, devices, buttons and the laser pointer, in "roomnew" and the tutorial.
public class VRTests : GameTest
{
    /// <summary>
    /// Read from the singleton on every access.
    /// </summary>
    private static Player Player { get { return Singleton<Player>.Instance; } }

    private static void Room1()
    {
        Run("click StartViewController StartScenario 1", "wait 0.1");
    }

    /// <summary>
    /// Counts non-overlapping occurrences of the exact text. Regex.Escape makes characters such as
    /// '.' and '(' match literally.
    /// </summary>
    private int Count(string line)
    {
        return Regex.Matches(Log, Regex.Escape(line)).Count;
    }

    [Fact]
    public void HandsTakeAndLetGoAndThePlayerKnowsWhatTheyHold()
    {
        Room1();
        Thermometer thermometer = Find<Thermometer>("Thermometer");
        ParticleSystem particles = Find<ThrowableDropzone>("DropzoneEar")._particleSystem;
        // A right-hand grab fills _throwableRight only. The ear dropzone's particles play while
        // the thermometer is held and stop after it is released.
        Run("grab Thermometer right", "wait 0.04");
        Assert.Same(thermometer, Player._throwableRight);
        Assert.Null(Player._throwableLeft);
        Assert.True(Player.IsHoldingItem(PatientItemType.thermometer));
        Assert.True(particles.isPlaying);

        // Grabbing with the other hand moves the item and clears the first hand.
        Run("grab Thermometer left");
        Assert.Same(thermometer, Player._throwableLeft);
        Assert.Null(Player._throwableRight);
        Run("release Thermometer", "wait 0.04");
        Assert.Null(Player._throwableLeft);
        Assert.False(Player.IsHoldingItem(PatientItemType.thermometer));
        Assert.False(particles.isPlaying);
    }

    [Fact]
    public void DropzonesHoldOneAllowedItemAtTheirAnchorAndRaiseTheirEvents()
    {
        Room1();
        ThrowableDropzone ear = Find<ThrowableDropzone>("DropzoneEar");
        // Empties the ear dropzone and adds interaction_music to its enter events, so the music
        // sound shows whether an entry was accepted.
        ear.ReleaseAndResetItem();
        ear._eventsOnEnter.Add(GameEvent.interaction_music);
        Vector3 start = GameObject.Find("Glucometer").transform.position;
        // The glucometer does not count as entering the ear dropzone, but the thermometer does.
        Run("grab Glucometer left", "touch DropzoneEar Glucometer");
        Assert.False(GameObject.Find("SoundMusic").GetComponent<AudioSource>().isPlaying);
        Run("grab Thermometer right", "touch DropzoneEar Thermometer");
        Assert.True(GameObject.Find("SoundMusic").GetComponent<AudioSource>().isPlaying);
        Run("release Thermometer");
        Assert.Same(Find<Thermometer>("Thermometer"), ear._currentHeldItem);
        Assert.Equal(ear._anchor.transform.position, GameObject.Find("Thermometer").transform.position);
        // The information text uses a decimal comma, while the device display uses a point.
        Assert.Equal("Temperature = 38,0°C", Text("InformationInterfaceController/_textInformation"));
        Assert.Equal("38.0°C", Text("Thermometer/_textTemperature"));

        // Releasing the glucometer does not displace the held thermometer.
        Run("release Glucometer");
        Assert.Same(Find<Thermometer>("Thermometer"), ear._currentHeldItem);
        // AddToDropzone puts the glucometer in anyway, and the thermometer leaves.
        // ReleaseAndResetItem then empties the zone and returns the glucometer to its starting
        // position.
        Find<VireThrowable>("Glucometer").AddToDropzone(ear);
        Assert.Equal("Glucometer", ear._currentHeldItem.name);
        Assert.Contains("VireThrowable::OnDropzoneLeave Thermometer", Log);
        ear.ReleaseAndResetItem();
        Assert.False(ear.HasItem());
        Assert.Equal(start, GameObject.Find("Glucometer").transform.position);
    }

    [Fact]
    public void ThePulseOximeterShowsItsValuesAndPutsThemOnTheTablet()
    {
        Room1();
        Run("wait 1", "touch ButtonDoorPatientRoom FingerTip", "wait 0.1");
        Run("grab PulseOximeter left", "touch DropzoneFinger PulseOximeter", "release PulseOximeter");
        // Saturation shows "?" on the device and in the information text, with pulse 120. The
        // tablet overlay offers Pulse, and adding it puts 120 in the assessment view.
        Assert.Equal("?", Text("PulseOximeter/_textValue"));
        Assert.Equal("Oxygen Saturation = ?\\nPulse = 120", Text("InformationInterfaceController/_textInformation"));
        Assert.Equal("Pulse", Text("Tablet/AssessmentInformationOverlay/_textAssessmentType"));
        Run("click AssessmentInformationOverlay ButtonAddClicked", "click Tablet ShowViewAssessment");
        Assert.Equal("120", Text("Tablet/ViewAssessment/AssessmentInterface/_textPulse"));
    }

    [Fact]
    public void AHandAtTheWristFeelsThePulseAndAfterFifteenSecondsChecksIt()
    {
        Room1();
        // A hand at the wrist gives 14 or 15 haptic pulses in 7.5 s, about two per second, and the
        // fill is about half. checkPulse fires exactly once after about 15 s in all (7.5 + 7.6).
        Run("wait 1", "touch ButtonDoorPatientRoom FingerTip", "wait 0.1", "touch PatientWrist RightHand", "wait 7.5");
        Assert.InRange(Count("SteamVR haptic pulse RightHand"), 14, 15);
        Assert.InRange(Find<PulseSystem>("PulseSystem")._canvas._imageFill.fillAmount, 0.45f, 0.55f);
        Assert.DoesNotContain("Starting Event checkPulse", Log);
        Run("wait 7.6");
        Assert.Equal(1, Count("Starting Event checkPulse"));
    }

    [Fact]
    public void ButtonsAnswerTheFingertipOnceASecondAndAreasThePlayer()
    {
        Room1();
        // A touch by Player raises nothing on a button.
        Run("wait 1", "touch ButtonDoorPatientRoom Player");
        Assert.Equal(0, Count("Starting Event interaction_doorPatientRoom"));
        // Two fingertip touches in a row raise the door event only once, which also sets
        // scenario_state to 1. After another second a third touch raises it again.
        Run("touch ButtonDoorPatientRoom FingerTip", "touch ButtonDoorPatientRoom FingerTip");
        Assert.Equal(1, Count("Starting Event interaction_doorPatientRoom"));
        Assert.Equal(1, Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state));
        Run("wait 1", "touch ButtonDoorPatientRoom FingerTip");
        Assert.Equal(2, Count("Starting Event interaction_doorPatientRoom"));
    }

    [Fact]
    public void TheTutorialRunsFromTheNurseToTheEnd()
    {
        Run("key P", "wait 0.1");
        Assert.Equal("tutorial", Scene);
        // Joins the texts whose path contains "/Messages/", keeping the part after the first ": ".
        Assert.Equal("Placeholder for the dialogue tutorial_dialogue_1.", string.Join(" ", Host.Texts().Where(t => t.Contains("/Messages/")).Select(t => t.Substring(t.IndexOf(": ") + 2))));
        Run("click AnswerElement(Clone) ClickAnswer", "click AnswerElement(Clone) ClickAnswer", "click AnswerElement(Clone) ClickAnswer");
        Assert.True(GameObject.Find("ArrowPatient") != null);
        Run("touch PatientArea Player", "click AnswerElement(Clone) ClickAnswer");
        Assert.Null(GameObject.Find("ArrowPatient"));
        Assert.True(GameObject.Find("ArrowThermometer") != null);
        Run("grab Thermometer right");
        Assert.Contains("Start Dialogue tutorial_dialogue_5", Log);
        Run("click AnswerElement(Clone) ClickAnswer", "touch DropzoneEar Thermometer", "release Thermometer");
        Assert.Equal("37.4°C", Text("Thermometer/_textTemperature"));
        Assert.Null(GameObject.Find("DropzoneEar"));
        // The next dialogue is not up 2.9 s after the release, but it is by 3.1 s.
        Run("wait 2.9");
        Assert.DoesNotContain("tutorial_dialogue_6", Log);
        Run("wait 0.2", "click AnswerElement(Clone) ClickAnswer");
        Assert.Contains("Start Dialogue tutorial_dialogue_6", Log);
        Run("grab Thermometer left", "touch DropzonePutBack Thermometer", "release Thermometer");
        Assert.Contains("Start Dialogue tutorial_dialogue_7", Log);
        Run("click AnswerElement(Clone) ClickAnswer", "touch NurseRoomDoor Player");
        // Touching the nurse room door puts the player at x = 10, where Nurse2 is present.
        Assert.Equal(10f, GameObject.Find("Player").transform.position.x);
        Assert.True(GameObject.Find("Nurse2") != null);
        Run("click AnswerElement(Clone) ClickAnswer");
        Assert.Contains("Start Dialogue tutorial_dialogue_10", Log);
        Run("click AnswerElement(Clone) ClickAnswer", "wait 2.5");
        Assert.Equal("end", Scene);
    }

    [Fact]
    public void TheLaserPointerFollowsTheSelectButtonAndClicksWhatItPointsAt()
    {
        Run("key P", "wait 0.1");
        LineRenderer left = GameObject.Find("LeftHand").GetComponentInChildren<LineRenderer>(true);
        LineRenderer right = GameObject.Find("RightHand").GetComponentInChildren<LineRenderer>(true);
        // The right pointer, on from the start, points at the button: the right hand's press
        // clicks it.
        Run("press right");
        Assert.True(right.gameObject.activeSelf);
        Assert.False(left.gameObject.activeSelf);
        Assert.Equal(1, Count("InterfaceInteractable::Click ButtonBackToTitle"));
        Assert.Equal(1, Count("Starting Event backToTitle"));
        // Pressing left moves the active pointer to the left hand, so only one pointer is on at a
        // time.
        Run("press left");
        Assert.True(left.gameObject.activeSelf);
        Assert.False(right.gameObject.activeSelf);
        // The backToTitle event raised by the earlier click has led to the end scene within 2.5 s.
        Run("wait 2.5");
        Assert.Equal("end", Scene);
    }
}
