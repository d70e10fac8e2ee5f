/*
 * Tests scenario 1 by sending the same events and clicks that its buttons and keys send. Each
 * test's constructor starts the scenario and lets it load. The tests then read what is shown
 * through object paths under the dialogue canvas, the tablet and the end screen. Progress is
 * checked through the scenario_state counter. Long timers are covered by letting minutes of play
 * pass in single Host waits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Scenario 1, Mr Jones, in the "roomnew" scene as example/Play builds it.
public class Room1Tests : GameTest
{
    private const string Canvas = "DialogueViewController/DialogueCanvas/";
    /// <summary>
    /// Screen over this path joins the texts of all answers, such as "Music Leave" for a node with
    /// two answers.
    /// </summary>
    private const string AnswerText = Canvas + "Answers/AnswerElement(Clone)/_text";

    public Room1Tests()
    {
        Run("click StartViewController StartScenario 1", "wait 0.1");
    }

    /// <summary>
    /// Looked up again on every use, so it always reads the ScenarioManager of the room that is
    /// loaded.
    /// </summary>
    private static ScenarioManager Manager { get { return Find<ScenarioManager>("ScenarioManager"); } }

    [Fact]
    public void TalkingToThePatientShowsHisDialogueUntilItsAnswerEndsIt()
    {
        Event("interaction_doorPatientRoom");
        // Alpha2 switches the dialogue language, hence the German name and placeholder below.
        Run("key Alpha2");
        Event("patientInterface_talk");
        Assert.Equal("Herr Jones", Text(Canvas + "NpcName/Name"));
        Assert.Equal("Platzhalter für den Dialog jones_patient_01.", Screen(Canvas + "NpcMessage/Messages/"));
        Assert.Equal("Gespräch beenden", Screen(AnswerText));
        Assert.True(Singleton<GameManager>.Instance.IsInDialogue());

        // The single answer ends the dialogue, and the name text goes from the screen.
        Run("click AnswerElement(Clone) ClickAnswer");
        Assert.Null(Text(Canvas + "NpcName/Name"));
        Assert.False(Singleton<GameManager>.Instance.IsInDialogue());
        Assert.False(Find<NewDialogueManager>("NewDialogueManager")._inDialogue);
        Assert.True(Manager.ContainsPlayedDialogue("jones_patient_01"));

        // Alpha3 selects the language key "da". The nurse's dialogue then shows the name checked
        // below.
        Run("key Alpha3");
        Assert.Equal("da", Singleton<LanguageManager>.Instance.GetCurrentLanguageKey());
        Event("interaction_experiencedNurse");
        Assert.Equal("Experienced nurse", Text(Canvas + "NpcName/Name"));
    }

    [Fact]
    public void DialogueAnswersFollowTheirNodesTriggersAndConditions()
    {
        Transform anchor = GameObject.Find("AnchorDialoguePatient").transform;
        // Starts the test dialogue directly at the patient's anchor, without an event.
        Manager.StartDialogue("test_conversation", anchor);
        Assert.Equal("Hello", Screen(Canvas + "NpcMessage/Messages/"));
        Assert.Equal("Next", Screen(AnswerText));

        // Next leads to the Counted node, whose trigger brings the asdf counter to 2.
        Run("click AnswerElement(Clone) ClickAnswer");
        Assert.Equal("Counted", Screen(Canvas + "NpcMessage/Messages/"));
        Assert.Equal(2, Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.asdf));
        Assert.Equal("Music Leave", Screen(AnswerText));

        // The index [n] counts objects of the same name from 1, as MedItem(Clone)[2] below picks
        // the second medicine. So this clicks the first answer, Music, which starts SoundMusic and
        // sets the water variable.
        Run("click AnswerElement(Clone)[1] ClickAnswer");
        Assert.True(GameObject.Find("SoundMusic").GetComponent<AudioSource>().isPlaying);
        Assert.True(Singleton<GameStateVariableManager>.Instance.GetGameStateVariable(GameStateVariable.scenario4_didGiveWater));
        Assert.Equal("Finished", Text(Canvas + "NpcMessage/Messages/DialogueTextElement(Clone)"));
        Assert.Equal("Chart", Text(Canvas + "NpcMessage/Messages/DialogueButtonElement(Clone)"));
        // Reacting to the learned chart information disables the Chart button shown in the
        // message.
        Run("click DialogueViewController ReactToLearnedInformation chart");
        Assert.False(Find<DialogueButtonElement>("DialogueButtonElement(Clone)")._button.enabled);
        Assert.Equal("End", Screen(AnswerText));
        Run("click AnswerElement(Clone) ClickAnswer");
        Assert.False(Manager.IsInDialogue());

        // With this variable set, the same dialogue opens on its Other node. That node is on the
        // screen one 0.02 s wait later.
        Singleton<GameStateVariableManager>.Instance.SetGameStateVariable(GameStateVariable.scenarioJones_morphinePoisoning, true);
        Manager.StartDialogue("test_conversation", anchor);
        Run("wait 0.02");
        Assert.Equal("Other", Screen(Canvas + "NpcMessage/Messages/"));
        Run("click AnswerElement(Clone) ClickAnswer");
        Assert.False(Manager.IsInDialogue());
        Assert.False(Singleton<GameManager>.Instance.IsInDialogue());

        // An unknown id only logs that no data file is available. No dialogue starts and no name
        // is shown.
        Manager.StartDialogue("no_such_dialogue", anchor);
        Assert.Contains("no available data json file", Log);
        Assert.False(Singleton<GameManager>.Instance.IsInDialogue());
        Assert.Null(Text(Canvas + "NpcName/Name"));
    }

    // An observer that keeps its events; on interaction_music it registers _join, registers and
    // deregisters _drop, then raises endDialogue, as a dialogue ended from an event's callback does.
    private class Observer : IEventObserver
    {
        public readonly List<GameEvent> _started = new List<GameEvent>();
        /// <summary>
        /// On interaction_music, _join stays registered, while _drop is registered and deregistered
        /// again during the same dispatch.
        /// </summary>
        public Observer _join, _drop;

        public void EventStarted(GameEvent startedEvent)
        {
            _started.Add(startedEvent);
            if (startedEvent == GameEvent.interaction_music && _join != null)
            {
                Singleton<EventManager>.Instance.RegisterObserver(_join);
                Singleton<EventManager>.Instance.RegisterObserver(_drop);
                Singleton<EventManager>.Instance.DeregisterObserver(_drop);
                Singleton<EventManager>.Instance.StartEvent(GameEvent.endDialogue);
            }
        }

        public void EventEnded(GameEvent endedEvent)
        {
        }
    }

    [Fact]
    public void AnEventStartedInsideAnotherReachesEveryObserverAndTheQueuedChanges()
    {
        // The outer observer is registered before last. It raises endDialogue while
        // interaction_music is being dispatched, and last sees endDialogue first, so the nested
        // event reaches every observer before the outer one continues.
        Observer join = new Observer(), drop = new Observer(), last = new Observer();
        Singleton<EventManager>.Instance.RegisterObserver(new Observer { _join = join, _drop = drop });
        Singleton<EventManager>.Instance.RegisterObserver(last);
        Singleton<EventManager>.Instance.StartEvent(GameEvent.interaction_music);
        Assert.Equal(new[] { GameEvent.endDialogue, GameEvent.interaction_music }, last._started);

        // Only this later event reaches _join, so observers added during a dispatch receive only
        // events that start after it. _drop receives nothing.
        Singleton<EventManager>.Instance.StartEvent(GameEvent.interaction_telephone);
        Assert.Equal(new[] { GameEvent.interaction_telephone }, join._started);
        Assert.Empty(drop._started);
    }

    [Theory]
    [InlineData("patientInterface_changeBedRestA patientInteraction_morphine10mg", 20, "Positive End")]
    [InlineData("patientInterface_changeBedRestC patientInteraction_morphine10mg patientInterface_changeBedRestA", 21, "Positive End")]
    [InlineData("patientInterface_changeBedRestB patientInteraction_morphine10mg", 20, "Positive End")]
    [InlineData("patientInterface_changeBedRestA patientInteraction_paracetamol", 25, "Negative End")]
    public void TheDoorStartsTheScenarioAndTreatmentsLeadToAnEnd(string events, int end, string title)
    {
        Assert.Null(Text("EndScreen/EndTitle"));
        Event("interaction_doorPatientRoom");
        Assert.Equal(1, State);
        Assert.True(GameObject.Find("SoundDoor").GetComponent<AudioSource>().isPlaying);
        // The events are sent in order. A then morphine 10 mg ends in state 20, and C, morphine 10
        // mg, A ends in 21. B then morphine ends in 20, while A then paracetamol ends in 25 with
        // the negative title.
        foreach (string e in events.Split(' '))
        {
            Event(e);
        }
        Assert.Equal(end, State);
        Assert.Equal(title, Text("EndScreen/EndTitle"));
        // E on the end screen leads back to the title scene within 0.1 s.
        Run("key E", "wait 0.1");
        Assert.Equal("title", Scene);
    }

    [Fact]
    public void UntreatedStatesMoveOnWithTheirTimers()
    {
        Event("interaction_doorPatientRoom");
        // State 1 lasts 180 s untreated: it still holds at 179.5 s and has become 6 by 180.1 s,
        // with the patient's dialogue and SoundMoaning2.
        Run("wait 179.5");
        Assert.Equal(1, State);
        Run("wait 0.6");
        Assert.Equal(6, State);
        Assert.Equal("Mr Jones", Text(Canvas + "NpcName/Name"));
        Assert.Equal(1, Find<NewDialogueManager>("NewDialogueManager").GetTextCountOfCurrentNode());
        Assert.True(GameObject.Find("SoundMoaning2").GetComponent<AudioSource>().isPlaying);

        Run("click AnswerElement(Clone) ClickAnswer");
        // Morphine 20 mg in state 6 gives state 7. Leaving and coming back keeps it, and 240.1 s
        // more then end the scenario in state 28.
        Event("patientInteraction_morphine20mg");
        Assert.Equal(7, State);
        Event("interaction_doorNursingRoom");
        Event("interaction_doorPatientRoom");
        Run("wait 0.1");
        Assert.Equal(7, State);
        Run("wait 240.1");
        Assert.Equal(28, State);
        Assert.Equal("Negative End", Text("EndScreen/EndTitle"));
    }

    [Fact]
    public void AssessmentsShowTheirInformationAndReachTheTablet()
    {
        Event("interaction_doorPatientRoom");
        Run("click Tablet ShowViewEWS");
        Assert.Equal("Complete all assessments to get the early warning score", Text("Tablet/EWSInterface/_textStatus"));
        Event("patientInterface_checkPulse");
        Event("patientInteraction_thermometer");
        Assert.Equal("Pulse = 120 BPM\\nTemperature = 38,0°C", Text("InformationInterfaceController/_textInformation"));

        // Shows a blood glucose value of 7 in the overlay. Its Add button puts that value on the
        // tablet beside the pulse and temperature taken above.
        Manager.GetAssessmentInformationOverlay().Show(AssessmentType.bloodGlucose, "7");
        Run("click AssessmentInformationOverlay ButtonAddClicked");
        Run("click Tablet ShowViewAssessment");
        Assert.Equal("120", Text("Tablet/ViewAssessment/AssessmentInterface/_textPulse"));
        Assert.Equal("38", Text("Tablet/ViewAssessment/AssessmentInterface/_textTemperature"));
        Assert.Equal("7", Text("Tablet/ViewAssessment/AssessmentInterface/_textBloodGlucose"));
        Run("click Tablet ShowViewEWS");
        // Switching to the EWS view takes the assessment view off the screen, so its texts are not
        // found.
        Assert.Null(Text("Tablet/ViewAssessment/AssessmentInterface/_textPulse"));
        Assert.Equal("No early warning score for this patient", Text("Tablet/EWSInterface/_textStatus"));
    }

    [Fact]
    public void TheTabletOrdersTheMedicineItsListOffers()
    {
        Run("click Tablet ShowViewMedicine");
        Assert.Equal("Morphine 10mg Morphine 20mg Paracetamol", Screen("Tablet/ViewMedicine/MedItems/"));
        // The second medicine item is Morphine 20mg, and the tablet keeps the object it made as
        // the last medicine.
        Run("click MedItem(Clone)[2] OnButtonClicked");
        GameObject medicine = Find<MainTabletInterface>("Tablet").GetLastMedicineObject();
        Assert.Equal("morphine20mg(Clone)", medicine.name);
        Run("click Tablet ShowViewMainMenu");
        // The main menu hides the medicine view, and Screen joins no texts into an empty string.
        Assert.Equal("", Screen("Tablet/ViewMedicine/"));

        Event("interaction_doorPatientRoom");
        Event("patientInteraction_morphine20mg");
        Run("wait 0.1");
        // After morphine 20 mg, the telephone event adds Naxolon as the last entry of the medicine
        // list.
        Event("interaction_telephone");
        Run("click Tablet ShowViewMedicine");
        Assert.EndsWith("Naxolon 0,8mg", Screen("Tablet/ViewMedicine/MedItems/"));
    }

    [Fact]
    public void ThePhoneListsTheCallsAndDialingStartsOrSoundsBusy()
    {
        Event("interaction_doorPatientRoom");
        Run("click Phone OpenPhone");
        Assert.Equal("Call Doctor", Screen("PhoneManager/PhoneInterface/PhoneCallItems/"));
        // The doctor's dialogue is not up after 1.5 s but is by 2.1 s.
        Run("click PhoneCallItem(Clone) OnPhoneCallItemClicked", "wait 1.5");
        Assert.Null(Text(Canvas + "NpcName/Name"));
        Run("wait 0.6");
        Assert.Equal("Doctor", Text(Canvas + "NpcName/Name"));
        Run("click AnswerElement(Clone) ClickAnswer");

        // A call with an empty second argument gives the busy sound when dialed, and no dialogue
        // starts.
        Find<PhoneManager>("PhoneManager").AddPhoneCall(new PhoneCall("nobody", "", "Nobody"));
        Run("click Phone OpenPhone");
        Assert.Equal("Call Doctor Nobody", Screen("PhoneManager/PhoneInterface/PhoneCallItems/"));
        Run("click PhoneCallItem(Clone)[2] OnPhoneCallItemClicked");
        Assert.True(Find<Phone>("Phone").GetAudioBusy().isPlaying);
        Assert.False(Manager.IsInDialogue());
    }

    [Fact]
    public void TransitionsFadeInAndOutOneAfterAnother()
    {
        UnityEngine.UI.Image image = Find<UnityEngine.UI.Image>("TransitionImage");
        Event("interaction_doorPatientRoom");
        // Washing hands covers the screen fully by 2.1 s, and the image is clear again by 5.4 s.
        // The alpha is compared to two decimal places.
        Run("click PatientInteractionWindowManager OnButtonClick washHands", "wait 2.1");
        Assert.Equal(1f, image.color.a, 2);
        Run("wait 3.3");
        Assert.Equal(0f, image.color.a, 2);
        // This fade shows its text by 0.5 s, and by 1.2 s the active scene is "end".
        Singleton<TransitionManager>.Instance.AddProcess(TransitionAction.fadeIn, 0, TransitionType.backToTitle, "Well done");
        Run("wait 0.5");
        Assert.Equal("Well done", Text("TransitionCanvas/TransitionText"));
        Run("wait 0.7");
        Assert.Equal("end", Scene);
    }

    [Fact]
    public void ADialogueHighlightsWhomItIsAboutUntilItEnds()
    {
        Event("interaction_doorPatientRoom");
        Assert.Null(Text("DialogueHighlighter/Highlight_MrJones"));
        Event("patientInterface_talk");
        // The highlighter shows a text for the person the dialogue is with, and only while that
        // dialogue is running.
        Assert.Equal("highlighted: MrJones", Text("DialogueHighlighter/Highlight_MrJones"));
        Assert.Null(Text("DialogueHighlighter/Highlight_Nurse"));
        Run("click AnswerElement(Clone) ClickAnswer");
        Assert.Null(Text("DialogueHighlighter/Highlight_MrJones"));
        Event("interaction_experiencedNurse");
        Assert.Equal("highlighted: Nurse", Text("DialogueHighlighter/Highlight_Nurse"));
    }
}
