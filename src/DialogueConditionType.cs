/// <summary>
/// Dialogue condition kinds; each starting-node kind mirrors a variable, counter or item condition.
/// </summary>
public enum DialogueConditionType
{
	unset,
	gameStateVariable,
    gameStateCounter,
    itemCondition,
    startingNodeGameStateVariable,
    startingNodeGameStateCounter,
    startingNodeItemCondition
}
