/*
 * Runs the tutorial scenario as an event observer. Start moves the player to the first spawn
 * point, opens the first dialogue at nurse 1, hides every guide arrow and registers with the
 * EventManager. From then on, EventStarted reacts to each tutorial event by forcing a dialogue
 * open, toggling arrows and dropzones, or moving the player. Update runs the thermometer timer
 * that begins with the measurement and triggers dialogue six, and the boolean fields carry the
 * thermometer phase between Update and the event handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioTutorial : Scenario
{
    public GameObject _objectArrowPatient;
    public GameObject _objectArrowThermometer;
    public GameObject _objectArrowThermometerDrop;
    public GameObject _objectArrowPatientEar;
    public GameObject _objectArrowDoor;
    public GameObject _objectThermometer;
    public GameObject _objectDropzoneThermometer;
    public GameObject _objectDropzonePutBackThermometer;
    public GameObject _objectNurse1;
    public GameObject _objectNurse2;

    public GameObject _dialogueAnchorNurse1;
    public GameObject _dialogueAnchorNurse2;

    public WelnoroThrowable _thermometerThrowable;
    /// <summary>
    /// Set only when putting the thermometer back is prepared; from then on take and drop events no
    /// longer change arrows.
    /// </summary>
    public bool _waitingForThermometerDrop = false;

    /// <summary>
    /// Makes the first take of the thermometer start dialogue five; later takes only swap arrows.
    /// </summary>
    public bool _firstGrabThermometerItem = true;

    public GameObject _objectNurseRoom;

    public GameObject _playerObject;

    /// <summary>
    /// Seconds since the measurement, counted in Update once _timerThermometerEnabled is set and
    /// until _timerThermometerFinished stops it.
    /// </summary>
    public float _timerThermometer = 0.0f;
    public bool _timerThermometerEnabled = false;
    public bool _timerThermometerFinished = false;

    public bool _waitingForThermometerUse = false;

    public GameObject _spawn1;
    public GameObject _spawn2;

    // Start is called before the first frame update
    void Start()
    {
        _playerObject.transform.position = _spawn1.transform.position;
        _scenarioManager.StartDialogue("tutorial_dialogue_1", _dialogueAnchorNurse1.transform, 0);

        _objectArrowDoor.SetActive(false);
        _objectArrowPatientEar.SetActive(false);
        _objectArrowPatient.SetActive(false);
        _objectArrowThermometer.SetActive(false);
        _objectArrowThermometerDrop.SetActive(false);

        EventManager.Instance.RegisterObserver(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (_timerThermometerEnabled && !_timerThermometerFinished)
        {
            _timerThermometer += Time.deltaTime;

            // Only the first frame on which the total exceeds 3 seconds, such as about 3.02 after
            // 151 frames of 0.02 s, sets the finished flag and starts dialogue six, so it fires
            // once.
            if (_timerThermometer > 3.0f)
            {
                _timerThermometerFinished = true;
                EventManager.Instance.StartEvent(GameEvent.scenarioTutorial_dialogue6);
            }
        }
    }

    /// <summary>
    /// Events for dialogues are ended right after their dialogue is forced open at the speaking
    /// nurse: nurse 1 for dialogues two to seven, nurse 2 for nine and ten.
    /// </summary>
    public override void EventStarted(GameEvent startedEvent)
    {
        if(startedEvent == GameEvent.scenarioTutorial_dialogue2)
        {
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_2", _dialogueAnchorNurse1.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue2);
        }
        else if(startedEvent == GameEvent.scenarioTutorial_dialogue3)
        {
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_3", _dialogueAnchorNurse1.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue3);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_dialogue4)
        {
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_4", _dialogueAnchorNurse1.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue4);
            _objectArrowPatient.SetActive(false);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_dialogue5)
        {
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_5", _dialogueAnchorNurse1.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue5);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_dialogue6)
        {
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_6", _dialogueAnchorNurse1.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue6);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_dialogue7)
        {
            _objectArrowThermometerDrop.SetActive(false);
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_7", _dialogueAnchorNurse1.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue7);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_dialogue9)
        {
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_9", _dialogueAnchorNurse2.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue9);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_dialogue10)
        {
            _scenarioManager.ForceStartDialogue("tutorial_dialogue_10", _dialogueAnchorNurse2.transform);
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_dialogue10);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_unlockThermometer)
        {
            _objectThermometer.SetActive(true);
            _objectArrowThermometer.SetActive(true);
        }
        else if (startedEvent == GameEvent.patientInteraction_thermometer)
        {
            // The measurement shows and stores a fixed 37.4 °C, starts the timer toward dialogue
            // six, calls ClearPotentialDropzones on the thermometer and hides the measuring
            // dropzone.
            _scenarioManager.DisplayInformation("Temperature = 37.4°C");
            _temperature = 37.4f;
            _timerThermometerEnabled = true;
            _thermometerThrowable.ClearPotentialDropzones();
            _objectDropzoneThermometer.SetActive(false);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_unlockArrowPatient)
        {
            _objectArrowPatient.SetActive(true);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_takeThermometer)
        {
            // Take and drop events move arrows only before the put-back phase. The first take also
            // starts dialogue five, while later takes just point from the thermometer to the
            // patient's ear.
            if(_waitingForThermometerDrop == false)
            {
                if (_firstGrabThermometerItem == true)
                {
                    _firstGrabThermometerItem = false;
                    _objectArrowPatientEar.SetActive(true);
                    _objectArrowThermometer.SetActive(false);
                    EventManager.Instance.StartEvent(GameEvent.scenarioTutorial_dialogue5);
                }
                else
                {
                    _objectArrowPatientEar.SetActive(true);
                    _objectArrowThermometer.SetActive(false);
                }
            }
        }
        else if (startedEvent == GameEvent.scenarioTutorial_dropThermometer)
        {
            if (_waitingForThermometerDrop == false)
            {
                // Until the measurement, the arrow points the player back to the dropped
                // thermometer.
                _objectArrowThermometer.SetActive(!_timerThermometerEnabled);
                _objectArrowPatientEar.SetActive(false);
            }
        }
        else if (startedEvent == GameEvent.goToNurseRoom)
        {
            // Only x and z come from the second spawn point and the player's height is kept, so a
            // spawn at (4, 0, -2) with the player at y 1.1 gives (4, 1.1, -2).
            _playerObject.transform.position = new Vector3(_spawn2.transform.position.x, _playerObject.transform.position.y, _spawn2.transform.position.z);
            _objectNurse1.SetActive(false);
            _objectNurse2.SetActive(true);

            // The second nurse object is activated just before dialogue nine opens at its anchor.
            EventManager.Instance.StartEvent(GameEvent.scenarioTutorial_dialogue9);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_unlockNurseRoom)
        {
            _objectNurseRoom.SetActive(true);
            _objectArrowDoor.SetActive(true);
            // This event is ended at once after the door and its arrow appear.
            EventManager.Instance.EndEvent(GameEvent.scenarioTutorial_unlockNurseRoom);
        }
        else if (startedEvent == GameEvent.scenarioTutorial_finish || startedEvent == GameEvent.backToTitle)
        {
            // Finishing the tutorial and leaving to the title both queue the same fade back to the
            // title.
            TransitionManager.Instance.AddProcess(TransitionAction.fadeIn, 0.0f, TransitionType.backToTitle, "");
        }
        else if(startedEvent == GameEvent.scenarioTutorial_preparePutThermometerBack)
        {
            // Starts the put-back phase: its dropzone and arrow appear, and the take and drop
            // branches stop reacting.
            _objectDropzonePutBackThermometer.SetActive(true);
            _objectArrowThermometerDrop.SetActive(true);
            _waitingForThermometerDrop = true;
        }
    }
}
