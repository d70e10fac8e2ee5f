/*
 * Shows one TrackingAction as a list row, writing its text and its formatted time into two text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TrackingListItem : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _textAction;
    [SerializeField]
    private TMP_Text _textTime;

    private TrackingAction _trackingAction;

    public void SetTrackingAction(TrackingAction action)
    {
        _trackingAction = action;

        _textAction.text = _trackingAction.GetText();
        _textTime.text = _trackingAction.GetTimeAsString();
    }

    public void RefreshLayout()
    {
        // The transform is cast to RectTransform, and the layout is rebuilt at once, so the row's
        // size follows new text without waiting for the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform as RectTransform);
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
