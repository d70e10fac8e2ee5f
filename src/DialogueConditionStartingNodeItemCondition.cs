/*
 * Read-only condition data tagged startingNodeItemCondition, pairing an item id and a boolean
 * _itemOwned with a starting node number.
 */
using UnityEngine;

public class DialogueConditionStartingNodeItemCondition : DialogueCondition
{
    public string _itemID { get; }
    public bool _itemOwned { get; }

    public int _startingNode { get; }

    public DialogueConditionStartingNodeItemCondition(string itemID, bool itemOwned, int startingNode)
    : base(DialogueConditionType.startingNodeItemCondition)
    {
        _itemID = itemID;
        _itemOwned = itemOwned;

        _startingNode = startingNode;
    }
}
