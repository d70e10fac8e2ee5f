using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The counter and change value are read-only once constructed.
/// </summary>
public class DialogueTriggerGameStateCounter : DialogueTrigger
{
    // this type of trigger is triggered when a game state counter becomes a specific value
    public GameStateCounter _counter
    { get; }
    public int _change
    { get; }

    public DialogueTriggerGameStateCounter(GameStateCounter counter, int change, bool enabled, List<DialogueCondition> triggerConditions):base(DialogueTriggerType.gameStateCounter, enabled, triggerConditions)
    {
        _counter = counter;
        _change = change;
        // An unset counter is only logged, and the trigger is still created with it.
        if (GameStateCounter.unset == _counter)
        {
            Debug.Log("DialogueTriggerGameStateCounter called with unset GSC.");
        }
        return;
    }
}
