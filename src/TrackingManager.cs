using System.Collections.Generic;
using UnityEngine;

public class TrackingManager : Singleton<TrackingManager>
{
    public List<TrackingAction> _trackingActions = new List<TrackingAction>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ClearTrackingActions()
    {
        _trackingActions.Clear();
    }

    public List<TrackingAction> GetTrackingActions()
    {
        // Returns the live list, not a copy, so callers that change it change the log.
        return _trackingActions;
    }

    public void AddAction(int hour, int min, int sec, string text)
    {
        // Appends in call order, with no sorting or duplicate checks, so the list reflects call
        // order rather than time order.
        _trackingActions.Add(new TrackingAction(hour, min, sec, text));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
