using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The tablet's assessment view. A scenario adds the assessment types it asks for
/// (AddAssessmentType). A measured reading is put on the tablet for its type with
/// PutAvailableForType, either by the scenario directly or by the add button of the
/// AssessmentInformationOverlay. The view shows one row per added type with its reading, and the
/// early warning score once every added type has a reading. When the score changes, the readings
/// belong to the patient's previous state and are cleared, so the trainee has to assess again.
/// </summary>
public class AssessmentInterface : MonoBehaviour
{
    /// <summary>
    /// The list of rows, and an optional detail panel that scene buttons open from it. Back closes
    /// the detail panel and shows the list again.
    /// </summary>
    [SerializeField] private GameObject _objectAssessmentList;
    [SerializeField] private GameObject _objectAssessmentDetails;

    /// <summary>
    /// One row object and one value text per AssessmentType. A row is shown only when its type has
    /// been added; a type with no reading shows "-". Rows a scene does not have may stay empty.
    /// </summary>
    [SerializeField] private GameObject _objectPainScale;
    [SerializeField] private TMP_Text _textPainScale;
    [SerializeField] private GameObject _objectTemperature;
    [SerializeField] private TMP_Text _textTemperature;
    [SerializeField] private GameObject _objectPulse;
    [SerializeField] private TMP_Text _textPulse;
    [SerializeField] private GameObject _objectBloodPressure;
    [SerializeField] private TMP_Text _textBloodPressure;
    [SerializeField] private GameObject _objectBloodGlucose;
    [SerializeField] private TMP_Text _textBloodGlucose;
    [SerializeField] private GameObject _objectOxygenSaturation;
    [SerializeField] private TMP_Text _textOxygenSaturation;
    [SerializeField] private GameObject _objectRespirationRate;
    [SerializeField] private TMP_Text _textRespirationRate;

    [SerializeField] private TMP_Text _textEWS;

    private List<AssessmentType> _addedTypes = new List<AssessmentType>();
    private Dictionary<AssessmentType, string> _availableValues = new Dictionary<AssessmentType, string>();

    // Start is called before the first frame update
    void Start()
    {
        // Types added by a scenario's Start before this one ran are kept; only the rows are drawn.
        RefreshView();
    }

    /// <summary>
    /// Adds a row for this type. Only added types count for AllAssessmentsDone; adding a type twice
    /// does nothing more.
    /// </summary>
    public void AddAssessmentType(AssessmentType type)
    {
        if (_addedTypes.Contains(type))
        {
            Debug.Log("AssessmentInterface::AddAssessmentType " + type + " was already added");
            return;
        }
        _addedTypes.Add(type);
        RefreshView();
    }

    /// <summary>
    /// Puts a measured reading on the tablet for this type, replacing an earlier one. A null or
    /// empty value means nothing was measured and removes the reading. A reading for a type that
    /// was not added is kept, but it shows and counts only once the type is added.
    /// </summary>
    public void PutAvailableForType(AssessmentType type, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            Debug.Log("AssessmentInterface::PutAvailableForType called with no value for " + type);
            _availableValues.Remove(type);
        }
        else
        {
            Debug.Log("AssessmentInterface::PutAvailableForType " + type + " = " + value);
            _availableValues[type] = value;
        }
        RefreshView();
    }

    /// <summary>
    /// True when at least one type was added and every added type has a reading for the current
    /// patient state.
    /// </summary>
    public bool AllAssessmentsDone()
    {
        if (_addedTypes.Count == 0)
        {
            return false;
        }
        foreach (AssessmentType type in _addedTypes)
        {
            if (!_availableValues.ContainsKey(type))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the view to its list of assessments with the current readings and score.
    /// MainTabletInterface calls it each time the assessment view opens.
    /// </summary>
    public void Back()
    {
        if (_objectAssessmentDetails != null)
        {
            _objectAssessmentDetails.SetActive(false);
        }
        if (_objectAssessmentList != null)
        {
            _objectAssessmentList.SetActive(true);
        }
        RefreshView();
    }

    /// <summary>
    /// Called by the scenario after the patient's state, and with it the score, has changed. The
    /// readings taken so far describe the previous state, so they are cleared: the new score shows
    /// once every added type has been assessed again.
    /// </summary>
    public void EarlyWarningScoreChanged()
    {
        _availableValues.Clear();
        Debug.Log("AssessmentInterface::EarlyWarningScoreChanged readings cleared, the score is now " + GetCurrentEWS());
        RefreshView();
    }

    private void RefreshView()
    {
        ShowRow(AssessmentType.painScale, _objectPainScale, _textPainScale);
        ShowRow(AssessmentType.temperature, _objectTemperature, _textTemperature);
        ShowRow(AssessmentType.pulse, _objectPulse, _textPulse);
        ShowRow(AssessmentType.bloodPressure, _objectBloodPressure, _textBloodPressure);
        ShowRow(AssessmentType.bloodGlucose, _objectBloodGlucose, _textBloodGlucose);
        ShowRow(AssessmentType.oxygenSaturation, _objectOxygenSaturation, _textOxygenSaturation);
        ShowRow(AssessmentType.respirationRate, _objectRespirationRate, _textRespirationRate);

        // The score is the result of the assessments, so it stays hidden until all are done.
        if (_textEWS != null)
        {
            _textEWS.text = AllAssessmentsDone() ? GetCurrentEWS() : "-";
        }
    }

    private void ShowRow(AssessmentType type, GameObject row, TMP_Text text)
    {
        if (row != null)
        {
            row.SetActive(_addedTypes.Contains(type));
        }
        if (text != null)
        {
            text.text = _availableValues.ContainsKey(type) ? _availableValues[type] : "-";
        }
    }

    /// <summary>
    /// The score comes from the current scenario (Scenario.GetEWS), found through the GameObject
    /// named "ScenarioManager"; "-" when there is none.
    /// </summary>
    private string GetCurrentEWS()
    {
        GameObject scenarioManagerObject = GameObject.Find("ScenarioManager");
        if (scenarioManagerObject == null)
        {
            return "-";
        }
        ScenarioManager scenarioManager = scenarioManagerObject.GetComponent<ScenarioManager>();
        if (scenarioManager == null || scenarioManager.GetCurrentScenario() == null)
        {
            return "-";
        }
        string ews = scenarioManager.GetCurrentScenario().GetEWS();
        return string.IsNullOrEmpty(ews) ? "-" : ews;
    }
}
