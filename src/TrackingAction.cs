/*
 * Holds one tracked action as an in-game hour, minute and second, together with its text.
 */
using UnityEngine;

public class TrackingAction
{
    [SerializeField]
    private TrackingActionType _type;
    [SerializeField]
    private int _ingameMinute;
    [SerializeField]
    private int _ingameSecond;
    [SerializeField]
    private int _ingameHour;
    [SerializeField]
    private string _text;

    public string GetTimeAsString()
    {
        // Each part is padded to two digits, so 9, 5 and 3 give "09:05:03".
        return _ingameHour.ToString("00") + ":" + _ingameMinute.ToString("00") + ":" + _ingameSecond.ToString("00");
    }

    public string GetText()
    {
        return _text;
    }

    public void SetText(string text)
    {
        _text = text;
    }

    public TrackingAction(int hour, int minute, int second, string text)
    {
        _text = text;
        _ingameHour = hour;
        _ingameMinute = minute;
        _ingameSecond = second;
    }
}
