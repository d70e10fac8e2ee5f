/*
 * Read-only condition data tagged startingNodeGameStateVariable, pairing a game state variable and
 * a boolean _variableState with a starting node number.
 */
using UnityEngine;

public class DialogueConditionStartingNodeVariable : DialogueCondition
{
    public GameStateVariable _gameStateVariable { get; }
    public bool _variableState { get; }

    public int _startingNode { get; }

    public DialogueConditionStartingNodeVariable(GameStateVariable variable, bool variableState, int startingNode)
    : base(DialogueConditionType.startingNodeGameStateVariable)
    {
        _gameStateVariable = variable;
        _variableState = variableState;

        _startingNode = startingNode;
    }
}
