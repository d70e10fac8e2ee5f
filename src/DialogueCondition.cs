/*
 * Base for dialogue conditions that only stores the kind set by each subclass; an unset kind is
 * logged but kept.
 */
using UnityEngine;

public class DialogueCondition
{
    public DialogueConditionType _conditionType { get; }

    public DialogueCondition(DialogueConditionType type)
    {
        if(type == DialogueConditionType.unset)
        {
            Debug.Log("DialogueCondition::cTor called with unset type.");
        }
        _conditionType = type;
    }
}
