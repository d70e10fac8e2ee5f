using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The information panel in front of the trainee (measured values, hints, debug notes), fed by
/// ScenarioManager.DisplayInformation. Scenarios often send two or three lines in a row, so lines
/// stack under each other: each stays for _secondsShown seconds, and beyond _maxLines the oldest
/// goes first.
/// </summary>
public class InformationInterfaceController : MonoBehaviour
{
    [SerializeField] private TMP_Text _textInformation;
    [SerializeField] private float _secondsShown = 10f;
    [SerializeField] private int _maxLines = 6;

    /// <summary>
    /// _lines and _lineTimers are matched by index; a timer holds the seconds its line has left.
    /// </summary>
    private List<string> _lines = new List<string>();
    private List<float> _lineTimers = new List<float>();

    // Start is called before the first frame update
    void Start()
    {
        // Lines shown by other objects' Awake or Start before this ran stay on the panel.
        RefreshText();
    }

    public void ShowInfo(string info)
    {
        Debug.Log("InformationInterfaceController::ShowInfo " + info);

        _lines.Add(info ?? "");
        _lineTimers.Add(_secondsShown);

        // At least the newest line stays, whatever _maxLines is set to.
        while (_lines.Count > 1 && _lines.Count > _maxLines)
        {
            _lines.RemoveAt(0);
            _lineTimers.RemoveAt(0);
        }
        RefreshText();
    }

    // Update is called once per frame
    void Update()
    {
        bool changed = false;
        // Backwards, so removing a line does not skip the next one.
        for (int i = _lines.Count - 1; i >= 0; i--)
        {
            _lineTimers[i] -= Time.deltaTime;
            if (_lineTimers[i] <= 0f)
            {
                _lines.RemoveAt(i);
                _lineTimers.RemoveAt(i);
                changed = true;
            }
        }

        if (changed)
        {
            RefreshText();
        }
    }

    private void RefreshText()
    {
        if (_textInformation == null)
        {
            return;
        }
        // Oldest line on top, newest at the bottom.
        _textInformation.text = string.Join("\n", _lines);
    }
}
