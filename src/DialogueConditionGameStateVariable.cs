/*
 * Read-only condition data tagged gameStateVariable, holding a game state variable, a boolean
 * _variableState and a _resultEnabled flag fixed at construction.
 */
using UnityEngine;

public class DialogueConditionGameStateVariable : DialogueCondition
{
    public GameStateVariable _gameStateVariable { get; }
    public bool _variableState { get; }

    public bool _resultEnabled { get; }

    public DialogueConditionGameStateVariable(GameStateVariable variable, bool variableState, bool resultEnabled)
    : base(DialogueConditionType.gameStateVariable)
    {
        _gameStateVariable = variable;
        _variableState = variableState;

        _resultEnabled = resultEnabled;
    }
}
