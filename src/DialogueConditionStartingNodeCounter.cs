/*
 * Read-only condition data tagged startingNodeGameStateCounter: the same counter, GSCConditionType
 * and threshold as the game state counter condition, but paired with a starting node number
 * instead of a _resultEnabled flag.
 */
using UnityEngine;

public class DialogueConditionStartingNodeCounter : DialogueCondition
{
    public GameStateCounter _gameStateCounter { get; }
    public GSCConditionType _gscConditionType { get; }
    public int _conditionThreshold { get; }

    public int _startingNode { get; }

    public DialogueConditionStartingNodeCounter(GameStateCounter counter, GSCConditionType gscConditionType, int conditionThreshold, int startingNode)
    : base(DialogueConditionType.startingNodeGameStateCounter)
    {
        _gameStateCounter = counter;
        _gscConditionType = gscConditionType;
        _conditionThreshold = conditionThreshold;
        
        _startingNode = startingNode;
    }
}
