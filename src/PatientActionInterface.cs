/*
 * Builds action items from the prefab loaded from Resources as ActionType. Each item gets an
 * action type and this controller, and all are kept in a list, so AddActionItemIfNotAvailable can
 * add a type only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatientActionInterface : MonoBehaviour
{
    private List<PatientActionItem> _generatedItems = new List<PatientActionItem>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void AddActionItem(PatientInteractionButtonType type)
    {
        // Instantiate throws if the resource can't be loaded, because Resources.Load then returns
        // null.
        var newActionItem = Instantiate(Resources.Load<GameObject>("ActionType")).GetComponent<PatientActionItem>();
        
        newActionItem.SetActionType(type);
        
        newActionItem.SetController(this);

        _generatedItems.Add(newActionItem);
    }

    public void AddActionItemIfNotAvailable(PatientInteractionButtonType type)
    {
        var found = false;
        
        // The scan keeps going after a match, so duplicates made earlier through AddActionItem
        // still count as found and nothing more is added.
        foreach (var existing in _generatedItems)
        {
            if (existing.GetActionType() == type)
            {
                found = true;
            }
        }

        if (!found)
        {
            AddActionItem(type);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
