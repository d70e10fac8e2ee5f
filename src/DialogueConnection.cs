/*
 * One selectable link from a dialogue node to node _nextNode. It carries localized texts,
 * conditions, and triggers, which are passed to the DialogueTriggerHandler base. GetText picks the
 * text for the current language. _enabled starts from the constructor value and changes only
 * through CheckConditionsAndLockOrUnlock, which applies the connection's met conditions.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueConnection : DialogueTriggerHandler
{
    public int _nextNode { get; }
    public bool _enabled { get; private set; }
    public int _databaseID { get; }

    private List<LanguageData> _texts;
    private List<DialogueCondition> _conditions;

    public DialogueConnection(int nextNode, List<LanguageData> texts, bool enabled, List<DialogueCondition> conditions, List<DialogueTrigger> triggers, int databaseID) : base(triggers)
    {
        Debug.Log("Creating Dialogue Connection");
        _nextNode = nextNode;
        _texts = texts;
        // An empty list is only logged and construction goes on; GetText then returns an empty
        // string. A null list would throw at Count.
        if (_texts.Count == 0)
        {
            Debug.Log("DialogueConnection::cTor called with a 0 length text list. This shouldn't happen.");
        }
        _enabled = enabled;
        _conditions = conditions;
        _databaseID = databaseID;
    }
    public string GetText()
    {
        string currentLanguage = LanguageManager.Instance.GetCurrentLanguageKey();
        // The "da" key is answered with English text; every other key is looked up as it is.
        if (currentLanguage == "da")
        {
            return GetTextForLanguageShort("en");
        }
        return GetTextForLanguageShort(LanguageManager.Instance.GetCurrentLanguageKey());
    }

    /// <summary>
    /// The key must match exactly and the first match wins; an empty string comes back when no text
    /// has that key.
    /// </summary>
    public string GetTextForLanguageShort(string languageShort)
    {
        Debug.Log("Short: " + languageShort);
        foreach (LanguageData data in _texts)
        {
            if (data.GetLanguageKey().Equals(languageShort))
            {
                return data.GetValue();
            }
        }
        Debug.Log("DialogueConnection::GetTextForLanguageShort called with language short " + languageShort + " but no such key available in _texts.");
        return "";
    }

    /// <summary>
    /// Each met condition overwrites _enabled in list order, so the last met one decides: if one
    /// that enables and then one that disables are both met, the connection ends disabled. When
    /// none is met, _enabled keeps its earlier value. Met starting-node types are logged and
    /// ignored.
    /// </summary>
    public void CheckConditionsAndLockOrUnlock()
    {
        foreach (DialogueCondition condition in _conditions)
        {
            if (DialogueConditionHandler.IsConditionMet(condition))
            {
                switch (condition._conditionType)
                {
                    case DialogueConditionType.gameStateVariable:
                        _enabled = ((DialogueConditionGameStateVariable)condition)._resultEnabled;
                        break;
                    case DialogueConditionType.gameStateCounter:
                        _enabled = ((DialogueConditionGameStateCounter)condition)._resultEnabled;
                        break;
                    default:
                        Debug.Log("DialogueConnection::CheckConditionsAndLockOrUnlock found a condition type that's not expected: " + condition._conditionType.ToString());
                        break;
                }
            }
        }
    }
}
