/// <summary>
/// Dialogue trigger sources: a game state variable, a game state counter, or a game event.
/// </summary>
public enum DialogueTriggerType
{
    unset,
	gameStateVariable,
    gameStateCounter,
    gameEvent
}
