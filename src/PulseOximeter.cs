/*
 * A throwable pulse oximeter. When it is dropped in a dropzone it swaps to its attached model and
 * publishes the current scenario's oxygen saturation and pulse: on two value texts, as displayed
 * information, in the assessment interface and on the assessment overlay. Leaving the dropzone
 * swaps the models back and hides the canvas. It registers with EventManager in Start and
 * deregisters in OnDestroy.
 */
using UnityEngine;

public class PulseOximeter : WelnoroThrowable
{
    public GameObject _objectAttached;
    public GameObject _objectUnattached;

    public ScenarioManager _scenarioManager;

    public TMPro.TMP_Text _textValue;
    public TMPro.TMP_Text _textValue2;

    public GameObject _canvasObject;

    // Start is called before the first frame update
    void Start()
    {
        // The value canvas stays hidden until the first drop.
        _canvasObject.SetActive(false);
        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    public void OnDestroy()
    {
        Singleton<EventManager>.Instance.DeregisterObserver(this);
    }

    public override void OnDropzoneDrop()
    {
        _objectAttached.SetActive(true);
        _objectUnattached.SetActive(false);
        Debug.Log("Dropping Item in Dropzone");

        // The oxygen saturation getter gives a string that is used as is, while the pulse is
        // numeric and goes through ToString each time.
        _textValue.text = _scenarioManager.GetCurrentScenario().GetOxygenSaturation();
        _textValue2.text = _scenarioManager.GetCurrentScenario().GetOxygenSaturation();

        _scenarioManager.DisplayInformation("Oxygen Saturation = " + _scenarioManager.GetCurrentScenario().GetOxygenSaturation());
        _scenarioManager.DisplayInformation("Pulse = " + _scenarioManager.GetCurrentScenario().GetPulse().ToString());


        // Each value is given to the assessment interface and shown on the overlay under its own
        // AssessmentType.
        _scenarioManager.GetAssessmentInterface().PutAvailableForType(AssessmentType.oxygenSaturation, _scenarioManager.GetCurrentScenario().GetOxygenSaturation());
        _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.oxygenSaturation, _scenarioManager.GetCurrentScenario().GetOxygenSaturation());

        _scenarioManager.GetAssessmentInterface().PutAvailableForType(AssessmentType.pulse, _scenarioManager.GetCurrentScenario().GetPulse().ToString());
        _scenarioManager.GetAssessmentInformationOverlay().Show(AssessmentType.pulse, _scenarioManager.GetCurrentScenario().GetPulse().ToString());

        // Only in the scene named "room_module3_scenario1", the overlay's add button is pressed in
        // code and the tablet switches to its assessment view.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "room_module3_scenario1")
        {
            _scenarioManager.GetAssessmentInformationOverlay().ButtonAddClicked();
            _scenarioManager.GetTabletInterface().ShowViewAssessment();
        }

        _canvasObject.SetActive(true);
    }

    public override void OnDropzoneLeave()
    {
        _objectAttached.SetActive(false);
        _objectUnattached.SetActive(true);
        _canvasObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
