using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// _event and _shouldStart are public fields, so unlike the base trigger settings they can be
/// reassigned after construction.
/// </summary>
public class DialogueTriggerGameEvent : DialogueTrigger
{
    // this type of trigger is triggered when a specific event starts
    public GameEvent _event;
    public bool _shouldStart;

    public DialogueTriggerGameEvent(GameEvent actualEvent, bool shouldStart, bool enabled, List<DialogueCondition> triggerConditions):base(DialogueTriggerType.gameEvent, enabled, triggerConditions)
    {
        _event = actualEvent;
        _shouldStart = shouldStart;
        return;
    }
}
