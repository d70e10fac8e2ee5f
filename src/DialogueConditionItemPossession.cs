/*
 * Read-only condition data tagged itemCondition, holding an item id, a boolean _itemOwned and a
 * _resultEnabled flag fixed at construction.
 */
using UnityEngine;

public class DialogueConditionItemPossession : DialogueCondition
{
    public string _itemID { get; }
    public bool _itemOwned { get; }

    public bool _resultEnabled { get; }

    public DialogueConditionItemPossession(string itemID, bool itemOwned, bool resultEnabled)
    : base(DialogueConditionType.itemCondition)
    {
        _itemID = itemID;
        _itemOwned = itemOwned;

        _resultEnabled = resultEnabled;
    }
}
