using TMPro;
using UnityEngine;

/// <summary>
/// The tablet's early warning score view. It shows the current scenario's score once every
/// assessment on the tablet has a reading, and says that readings are missing otherwise.
/// MainTabletInterface opens it with Show and closes it with the other views through Hide.
/// </summary>
public class EWSInterface : MonoBehaviour
{
    [SerializeField] private TMP_Text _textEWS;
    [SerializeField] private TMP_Text _textStatus;

    public void Show()
    {
        gameObject.SetActive(true);

        // The view's data come from the scene's ScenarioManager: its assessment interface and the
        // current scenario's score.
        GameObject scenarioManagerObject = GameObject.Find("ScenarioManager");
        ScenarioManager scenarioManager = scenarioManagerObject != null ? scenarioManagerObject.GetComponent<ScenarioManager>() : null;
        if (scenarioManager == null)
        {
            Debug.Log("EWSInterface::Show cannot find 'ScenarioManager' in scene");
            SetTexts("-", "No patient data");
            return;
        }

        AssessmentInterface assessmentInterface = scenarioManager.GetAssessmentInterface();
        if (assessmentInterface == null || !assessmentInterface.AllAssessmentsDone())
        {
            SetTexts("-", "Complete all assessments to get the early warning score");
            return;
        }

        string ews = scenarioManager.GetCurrentScenario() != null ? scenarioManager.GetCurrentScenario().GetEWS() : null;
        if (string.IsNullOrEmpty(ews))
        {
            SetTexts("-", "No early warning score for this patient");
            return;
        }

        Debug.Log("EWSInterface::Show EWS = " + ews);
        SetTexts(ews, "Early warning score");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetTexts(string score, string status)
    {
        if (_textEWS != null)
        {
            _textEWS.text = score;
        }
        if (_textStatus != null)
        {
            _textStatus.text = status;
        }
    }
}
