using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Highlights the people and things a running dialogue is about, for example an outline or marker
/// over the patient, the nurse or the phone. Each highlight object is listed with the start of the
/// dialogue keys it belongs to (for example "stroke_patient_" or "jones_call_"), and is shown while
/// such a dialogue runs. DialogueViewController and ScenarioManager call HighlightForDialogue when a
/// dialogue starts, DialogueViewController calls UnHighlight when it ends.
/// </summary>
public class DialogueHighlighter : MonoBehaviour
{
    /// <summary>
    /// _dialogueKeys and _highlightObjects are matched by index; an entry applies to every dialogue
    /// key that starts with its key, so a whole key names just that dialogue.
    /// </summary>
    public List<string> _dialogueKeys = new List<string>();
    public List<GameObject> _highlightObjects = new List<GameObject>();

    private string _currentDialogueKey = "";

    // Start is called before the first frame update
    void Start()
    {
        // Nothing is highlighted before a dialogue starts, unless one already started.
        if (_currentDialogueKey == "")
        {
            UnHighlight();
        }
    }

    /// <summary>
    /// Shows the highlights of this dialogue only. It may be called twice for the same start (by
    /// DialogueViewController and ScenarioManager); the second call gives the same result.
    /// </summary>
    public void HighlightForDialogue(string key)
    {
        UnHighlight();
        _currentDialogueKey = key ?? "";

        int count = _dialogueKeys.Count < _highlightObjects.Count ? _dialogueKeys.Count : _highlightObjects.Count;
        for (int i = 0; i < count; i++)
        {
            if (string.IsNullOrEmpty(_dialogueKeys[i]) || _highlightObjects[i] == null)
            {
                continue;
            }
            if (_currentDialogueKey.StartsWith(_dialogueKeys[i]))
            {
                Debug.Log("DialogueHighlighter::HighlightForDialogue " + _currentDialogueKey + " highlights " + _highlightObjects[i].name);
                _highlightObjects[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides every highlight.
    /// </summary>
    public void UnHighlight()
    {
        _currentDialogueKey = "";
        foreach (GameObject highlight in _highlightObjects)
        {
            if (highlight != null)
            {
                highlight.SetActive(false);
            }
        }
    }
}
