/*
 * Evaluates one DialogueCondition against the current game state held by the
 * GameStateVariableManager singleton. It returns true only when the condition is met. Each branch
 * casts the condition to the class that matches its _conditionType, so a tag that disagrees with
 * the object's class throws InvalidCastException. Variable conditions compare the current value
 * with an expected state. Counter conditions compare against a threshold by equal, maximum or
 * minimum. The starting-node variants first ask the manager whether the variable or counter
 * exists. Dialogue.GetStartingNodeID and DialogueConnection.CheckConditionsAndLockOrUnlock both
 * rely on it.
 */
using UnityEngine;

public static class DialogueConditionHandler
{
    /// <summary>
    /// Every path that does not return true ends at the final log and returns false, including
    /// unknown condition types and unknown comparison kinds. A null condition throws when its type
    /// is read.
    /// </summary>
    public static bool IsConditionMet(DialogueCondition condition)
    {
        switch (condition._conditionType)
        {
            case DialogueConditionType.gameStateVariable:
                DialogueConditionGameStateVariable castGSVCondition = (DialogueConditionGameStateVariable)condition;
                // Unlike the starting-node variant, this branch does not check first that the
                // manager knows the variable.
                if (GameStateVariableManager.Instance.GetGameStateVariable(castGSVCondition._gameStateVariable) == castGSVCondition._variableState)
                {
                    Debug.Log("Condition is met: " + castGSVCondition._gameStateVariable.ToString() + " is " + castGSVCondition._variableState.ToString());
                    return true;
                }
                break;
            case DialogueConditionType.gameStateCounter:
                DialogueConditionGameStateCounter castGSCCondition = (DialogueConditionGameStateCounter)condition;
                // The counter is read once, before the comparison kind is chosen.
                int counterValue = GameStateVariableManager.Instance.GetGameStateCounter(castGSCCondition._gameStateCounter);
                switch (castGSCCondition._gscConditionType)
                {
                    case GSCConditionType.equal:
                        // Equal needs an exact match: a threshold of 3 matches only a counter of
                        // 3.
                        if (castGSCCondition._conditionThreshold == counterValue)
                        {
                            return true;
                        }
                        break;
                    case GSCConditionType.maximum:
                        // As for starting nodes, maximum is met when the counter is at or below the
                        // threshold. For example, a threshold of 3 matches counters of 3 and less.
                        if (castGSCCondition._conditionThreshold >= counterValue)
                        {
                            return true;
                        }
                        break;
                    case GSCConditionType.minimum:
                        // Minimum is met when the counter is at or above the threshold. For
                        // example, a threshold of 3 matches counters of 3, 4 and more.
                        if (castGSCCondition._conditionThreshold <= counterValue)
                        {
                            return true;
                        }
                        break;
                    default:
                        // An unknown comparison kind is logged and then treated as not met.
                        Debug.Log("DialogueConditionHandler::CheckConditionEnableOrDisable found a Game State Counter condition with an unknown GSCConditionType: " + castGSCCondition._gscConditionType);
                        break;
                }
                break;
            case DialogueConditionType.startingNodeGameStateVariable:
                DialogueConditionStartingNodeVariable castStartingGSVCondition = (DialogueConditionStartingNodeVariable)condition;
                //First check: Is the variable even available?
                if (GameStateVariableManager.Instance.IsGameStateVariableAvailable(castStartingGSVCondition._gameStateVariable))
                {
                    if (GameStateVariableManager.Instance.GetGameStateVariable(castStartingGSVCondition._gameStateVariable) == castStartingGSVCondition._variableState)
                    {
                        return true;
                    }
                }
                else
                {
                    Debug.Log("Dialogue::GetStartingNodeID called with a variable condition with a GSV that the manager doesn't know about: " + castStartingGSVCondition._gameStateVariable);
                }
                break;
            case DialogueConditionType.startingNodeGameStateCounter:
                DialogueConditionStartingNodeCounter castStartingGSCCondition = (DialogueConditionStartingNodeCounter)condition;
                //First check: Is the counter even available?
                if (GameStateVariableManager.Instance.IsGameStateCounterAvailable(castStartingGSCCondition._gameStateCounter))
                {
                    // Uses the same three comparisons as the plain counter. For example, with a
                    // threshold of 5, maximum matches counters of 5 and below, and minimum matches
                    // 5 and above.
                    int counterState = GameStateVariableManager.Instance.GetGameStateCounter(castStartingGSCCondition._gameStateCounter);
                    switch (castStartingGSCCondition._gscConditionType)
                    {
                        case GSCConditionType.equal:
                            if (castStartingGSCCondition._conditionThreshold == counterState)
                            {
                                return true;
                            }
                            break;
                        case GSCConditionType.maximum:
                            if (castStartingGSCCondition._conditionThreshold >= counterState)
                            {
                                return true;
                            }
                            break;
                        case GSCConditionType.minimum:
                            if (castStartingGSCCondition._conditionThreshold <= counterState)
                            {
                                return true;
                            }
                            break;
                        // Here an unknown comparison kind is not logged; it simply counts as not
                        // met.
                        default:
                            break;
                    }
                }
                else
                {
                    Debug.Log("Dialogue::GetStartingNodeID called with a variable condition with a GSV that the manager doesn't know about: " + castStartingGSCCondition._gameStateCounter);
                }
                break;
            default:
                Debug.Log("DialogueConditionHandler::CheckConditionEnableOrDisable called with non-implemented type: " + condition._conditionType.ToString());
                break;
        }
        Debug.Log("Condition not met. Returning false");
        return false;
    }
}
