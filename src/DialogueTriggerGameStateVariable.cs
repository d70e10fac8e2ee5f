using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The variable and expected value are read-only once constructed.
/// </summary>
public class DialogueTriggerGameStateVariable : DialogueTrigger
{
    // this type of trigger is triggered when a game state variable becomes a specific value
    public GameStateVariable _variable
    { get; }
    public bool _value
    { get; }

    public DialogueTriggerGameStateVariable(GameStateVariable variable, bool value, bool enabled, List<DialogueCondition> triggerConditions):base(DialogueTriggerType.gameStateVariable, enabled, triggerConditions)
    {
        _variable = variable;
        _value = value;
        // An unset variable is only logged, and the trigger is still created with it.
        if (GameStateVariable.unset == _variable)
        {
            Debug.Log("DialogueTriggerGameStateVariable called with unset GSV.");
        }
        return;
    }
}
