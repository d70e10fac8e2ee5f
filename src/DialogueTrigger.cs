/*
 * Holds a dialogue trigger's type, its enabled flag and a list of conditions, all fixed at
 * construction except the flag. CheckConditionsAndLockOrUnlock walks the conditions and sets the
 * flag from each met condition's result, so conditions can lock or unlock the trigger at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueTrigger
{
    // all triggers may be restricted by an arbitrary number of conditions
    // cannot change during runtime
    public DialogueTriggerType _triggerType
    { get; }
    public bool _enabled
    { get; private set; }

    public List<DialogueCondition> _triggerConditions
    { get; }

    #region functions

    // cTor //
    public DialogueTrigger(DialogueTriggerType type, bool enabled, List<DialogueCondition> triggerConditions)
    {
        // An unset type is only logged, and the trigger is still built with it.
        if (DialogueTriggerType.unset == type)
        {
            Debug.Log("DialogueTrigger::cTor called with unset trigger type.");
        }

        _triggerType = type;
        _enabled = enabled;
        _triggerConditions = triggerConditions;
        return;
    }

    public void CheckConditionsAndLockOrUnlock()
    {
        // Each met condition overwrites the flag in list order, so the last one met wins. For
        // example, met conditions giving true then false leave it false, and with none met the
        // flag keeps its value.
        foreach (DialogueCondition condition in _triggerConditions)
        {
            if (DialogueConditionHandler.IsConditionMet(condition))
            {
                // if this condition is met, lock/unlock this trigger
                switch (condition._conditionType)
                {
                    case DialogueConditionType.gameStateVariable:
                        _enabled = (condition as DialogueConditionGameStateVariable)._resultEnabled;
                        break;
                    case DialogueConditionType.gameStateCounter:
                        _enabled = (condition as DialogueConditionGameStateCounter)._resultEnabled;
                        break;
                    default:
                        Debug.Log("DialogueTrigger::CheckConditionsAndLockOrUnlock found a condition type that's not expected: " + condition._conditionType.ToString());
                        break;
                }
            }
        }
    }
    #endregion
}
