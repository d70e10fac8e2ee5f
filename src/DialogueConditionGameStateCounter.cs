/*
 * Read-only condition data tagged gameStateCounter: a game state counter, a GSCConditionType, an
 * integer threshold and a _resultEnabled flag, all fixed at construction.
 */
using UnityEngine;

public class DialogueConditionGameStateCounter : DialogueCondition
{
    public GameStateCounter _gameStateCounter { get; }
    public GSCConditionType _gscConditionType { get; }
    public int _conditionThreshold { get; }

    public bool _resultEnabled { get; }

    public DialogueConditionGameStateCounter(GameStateCounter counter, GSCConditionType gscConditionType, int conditionThreshold, bool resultEnabled)
    : base(DialogueConditionType.gameStateCounter)
    {
        _gameStateCounter = counter;
        _gscConditionType = gscConditionType;
        _conditionThreshold = conditionThreshold;

        _resultEnabled = resultEnabled;
    }
}
