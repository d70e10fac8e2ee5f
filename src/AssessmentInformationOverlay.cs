using TMPro;
using UnityEngine;

/// <summary>
/// Popup for one measured value. Show opens it with the assessment's name and the reading; its add
/// button (ButtonAddClicked) puts the reading on the tablet's AssessmentInterface and closes it. A
/// new Show replaces a reading that was not added.
/// </summary>
public class AssessmentInformationOverlay : MonoBehaviour
{
    [SerializeField] private TMP_Text _textAssessmentType;
    [SerializeField] private TMP_Text _textValue;

    private AssessmentType _assessmentType;
    private string _value = "";
    private bool _hasValue = false;

    // Start is called before the first frame update
    void Start()
    {
        // The popup starts closed, unless Show already opened it before this Start ran.
        if (!_hasValue)
        {
            gameObject.SetActive(false);
        }
    }

    public void Show(AssessmentType type, string value)
    {
        _assessmentType = type;
        _value = value ?? "";
        _hasValue = true;

        if (_textAssessmentType != null)
        {
            _textAssessmentType.text = GetAssessmentName(type);
        }
        if (_textValue != null)
        {
            _textValue.text = _value;
        }

        Debug.Log("AssessmentInformationOverlay::Show " + type + " = " + _value);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The add button. Scenario 4 and the pulse oximeter also call it right after Show, so the
    /// reading is added without the trainee pressing it.
    /// </summary>
    public void ButtonAddClicked()
    {
        if (!_hasValue)
        {
            Debug.Log("AssessmentInformationOverlay::ButtonAddClicked called with no value shown");
            return;
        }

        // The same interface the scenarios and the tablet use, found through the scene's
        // "ScenarioManager".
        GameObject scenarioManagerObject = GameObject.Find("ScenarioManager");
        if (scenarioManagerObject == null || scenarioManagerObject.GetComponent<ScenarioManager>() == null)
        {
            Debug.Log("AssessmentInformationOverlay::ButtonAddClicked cannot find 'ScenarioManager' in scene");
            return;
        }
        AssessmentInterface assessmentInterface = scenarioManagerObject.GetComponent<ScenarioManager>().GetAssessmentInterface();
        if (assessmentInterface == null)
        {
            Debug.Log("AssessmentInformationOverlay::ButtonAddClicked the ScenarioManager has no AssessmentInterface");
            return;
        }

        Debug.Log("AssessmentInformationOverlay::ButtonAddClicked adding " + _assessmentType + " = " + _value);
        assessmentInterface.PutAvailableForType(_assessmentType, _value);

        _hasValue = false;
        gameObject.SetActive(false);
    }

    private static string GetAssessmentName(AssessmentType type)
    {
        switch (type)
        {
            case AssessmentType.painScale:
                return "Pain scale";
            case AssessmentType.temperature:
                return "Temperature";
            case AssessmentType.pulse:
                return "Pulse";
            case AssessmentType.bloodPressure:
                return "Blood pressure";
            case AssessmentType.bloodGlucose:
                return "Blood glucose";
            case AssessmentType.oxygenSaturation:
                return "Oxygen saturation";
            case AssessmentType.respirationRate:
                return "Respiration rate";
            default:
                return type.ToString();
        }
    }
}
