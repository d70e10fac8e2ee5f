/*
 * Base for dialogue elements that carry triggers: it stores the trigger list and, when asked,
 * fires every trigger whose conditions currently hold. Firing writes into game state or starts and
 * ends events through singleton managers.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueTriggerHandler
{
	private List<DialogueTrigger> _triggers;
	private EventManager _evtMgr;
	public DialogueTriggerHandler(List<DialogueTrigger> triggers){
		_evtMgr = Singleton<EventManager>.Instance;
		_triggers = triggers;
	}

	/// <summary>
	/// Each trigger's conditions are re-checked right before its _enabled flag is read, so the
	/// decision reflects the state at the moment of the call.
	/// </summary>
	public void TriggerAllEnabledTriggers(){
		foreach(var trigger in _triggers) {
			Debug.Log("Found Trigger to trigger");
			trigger.CheckConditionsAndLockOrUnlock();
			if(trigger._enabled) {
				Debug.Log("Trigger is enabled");
				switch(trigger._triggerType) {
					case(DialogueTriggerType.gameStateVariable):
						// The casts assume each trigger's _triggerType matches its runtime class;
						// a mismatch throws InvalidCastException.
						DialogueTriggerGameStateVariable trig = (DialogueTriggerGameStateVariable) trigger;
						Debug.Log("Trigger is Event "+ trig._variable);
						Singleton<GameStateVariableManager>.Instance.SetGameStateVariable(trig._variable, trig._value);
						break;
					case(DialogueTriggerType.gameStateCounter):
						DialogueTriggerGameStateCounter trigc = (DialogueTriggerGameStateCounter) trigger;
						Debug.Log("Trigger is Counter "+ trigc._counter);
						// Adds _change to the named counter instead of setting it.
						Singleton<GameStateVariableManager>.Instance.AddToGameStateCounter(trigc._counter, trigc._change);
						break;
					case(DialogueTriggerType.gameEvent):
						DialogueTriggerGameEvent trige = (DialogueTriggerGameEvent) trigger;
						Debug.Log("Trigger is Event "+ trige._event);
						// _shouldStart chooses between starting and ending the same event.
						if(trige._shouldStart) {
							_evtMgr.StartEvent(trige._event);
						} else {
							_evtMgr.EndEvent(trige._event);
						}
						break;
					default: 
						Debug.Log("DialogueConnection::TriggerAllTriggers called with non-implemented type: "+trigger._triggerType);
						break;
				}
			}
		}
	}
}
