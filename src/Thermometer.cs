/*
 * Makes the thermometer a grabbable item that reports pickup and release as tutorial events. When
 * the patient thermometer interaction ends, it shows the current scenario's temperature and plays
 * its sound. The scenario manager, the text field and the audio source are assigned in the
 * Inspector.
 */
using UnityEngine;
using TMPro;

public class Thermometer : WelnoroThrowable, IEventObserver
{
    [SerializeField]
    private ScenarioManager _scenarioManager;
    [SerializeField]
    private TMP_Text _textTemperature;
    [SerializeField]
    private AudioSource _audioSource;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnAttachedToHand(Valve.VR.InteractionSystem.Hand hand)
    {
        base.OnAttachedToHand(hand);
        Debug.Log("Taking Thermometer");
        // Picking the thermometer up sends the tutorial take event, and releasing it sends the
        // drop event.
        Singleton<EventManager>.Instance.StartEvent(GameEvent.scenarioTutorial_takeThermometer);
    }

    public void ResetCurrentDropzone()
    {
        // Clears the dropzone reference, a field inherited from the base class.
        _currentDropzone = null;
    }

    public void SetCurrentDropzone(ThrowableDropzone dropzone)
    {
        _currentDropzone = dropzone;
    }

    protected override void OnDetachedFromHand(Valve.VR.InteractionSystem.Hand hand)
    {
        base.OnDetachedFromHand(hand);
        Singleton<EventManager>.Instance.StartEvent(GameEvent.scenarioTutorial_dropThermometer);
    }

    public override void EventStarted(GameEvent startedEvent)
    {
        base.EventStarted(startedEvent);
    }

    public override void EventEnded(GameEvent endedEvent)
    {
        base.EventEnded(endedEvent);

        if (endedEvent == GameEvent.patientInteraction_thermometer)
        {
            // F1 keeps one decimal place, so a temperature of 38.0 reads as "38.0°C".
            _textTemperature.text = _scenarioManager.GetCurrentScenario().GetTemperature().ToString("F1") + "°C";
            _audioSource.Play();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
