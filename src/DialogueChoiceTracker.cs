/*
 * Records the course of one dialogue at a time as SimpleJSON and collects finished dialogues for a
 * shift. StartDialogue opens a record with the first text and node id, and AdvanceText and
 * ChooseConnection append typed action objects in order. ExitDialogue turns those actions into
 * JSON, attaches them under actions and appends the record to the shift's dialogues array. That
 * array must first exist through ResetTrackedDialogueList or LoadDialoguesFrom, and StartDialogue
 * must come before the other recording calls, which otherwise only log.
 */
using SimpleJSON;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class DialogueChoiceTracker
{
    /// <summary>
    /// Record of the dialogue in progress; StartDialogue replaces it, so an earlier record that
    /// never reached ExitDialogue is dropped.
    /// </summary>
    private JSONObject _currentDialogueChoiceJson;
    /// <summary>
    /// Object of the form {"dialogues": [...]} holding every record ExitDialogue has appended.
    /// </summary>
    private JSONObject _currentShiftDialogues;

    private List<DialogueChoiceTrackerAction> _actions;
    /// <summary>
    /// Database id of the node the player is at, set by StartDialogue and moved forward by
    /// ExitDialogue as it serializes each choice.
    /// </summary>
    private int _currentNode;
    private bool _dialogueStarted;

    public DialogueChoiceTracker()
    {

    }

    /// <summary>
    /// An empty id returns before anything changes; otherwise the action list is renewed and
    /// recording is switched on.
    /// </summary>
    public void StartDialogue(string dialogueID, string firstText, string firstTextSpeaker, int firstNodeDatabaseID)
    {
        if(string.IsNullOrEmpty(dialogueID))
        {
            Debug.Log("DialogueChoiceTracker::StartDialogue called with empty dialogue ID.");
            return;
        }
        _currentDialogueChoiceJson = new JSONObject();
        _currentDialogueChoiceJson.Add("dialogueID", dialogueID);
        _currentDialogueChoiceJson.Add("firstTextSpeaker", firstTextSpeaker);
        _currentDialogueChoiceJson.Add("firstText", firstText);
        _currentDialogueChoiceJson.Add("firstNodeDatabaseID", firstNodeDatabaseID);

        _currentNode = firstNodeDatabaseID;

        _actions = new List<DialogueChoiceTrackerAction>();
        _dialogueStarted = true;
    }

    /// <summary>
    /// Text advances stay on the same node, so only speaker and text are kept; the node id is
    /// filled in at ExitDialogue.
    /// </summary>
    public void AdvanceText(string nextText, string nextTextSpeaker)
    {
        if(!_dialogueStarted)
        {
            Debug.Log("DialogueChoiceTracker::AdvanceText called without the dialogue being started. Ensure calling StartDialogue first.");
            return;
        }

        DialogueChoiceTrackerActionAdvanceText newAdvance = new DialogueChoiceTrackerActionAdvanceText(nextTextSpeaker, nextText);
        _actions.Add(newAdvance);
    }

    /// <summary>
    /// Only stores the choice; the node id it is written under is worked out when ExitDialogue
    /// replays the list.
    /// </summary>
    public void ChooseConnection(int index, int nextNode, string choiceText, string nextSpeaker, string nextText, int choiceDatabaseID, int nextNodeDatabaseID)
    {
        if (!_dialogueStarted)
        {
            Debug.Log("DialogueChoiceTracker::AdvanceText called without the dialogue being started. Ensure calling StartDialogue first.");
            return;
        }

        DialogueChoiceTrackerActionConnectionChoice newConnChoice = 
            new DialogueChoiceTrackerActionConnectionChoice(index, nextNode, choiceText, nextSpeaker, nextText, choiceDatabaseID, nextNodeDatabaseID);
        _actions.Add(newConnChoice);
    }

    public void ResetTrackedDialogueList()
    {
        _currentShiftDialogues = new JSONObject();
        _currentShiftDialogues["dialogues"] = new JSONArray();
    }

    public JSONObject GetShiftDialoguesJsonWithoutMetadata()
    {
        return _currentShiftDialogues;
    }

    /// <summary>
    /// The text is cast to an object, and ExitDialogue later appends to its dialogues array, so it
    /// should have the shape ResetTrackedDialogueList builds.
    /// </summary>
    public void LoadDialoguesFrom(string str)
    {
        _currentShiftDialogues = (JSONObject)JSON.Parse(str);
    }

    /// <summary>
    /// Deletes the given file; a missing file is logged and nothing else happens.
    /// </summary>
    public void SuccessfullySavedTrackedDialogues(string filePath)
    {
        //if file has saved properly, delete dialogue file
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
        else
        {
            Debug.Log("DialogueChoiceTracker::SucessfullySavedTrackedDialogues() Cannot delete file " + filePath + "because it does not exist");
            return;
        }
    }

    /// <summary>
    /// Replays the actions in order while tracking the current node. For example, a dialogue
    /// started at node 10 with the actions advance, a choice leading to node 12, then advance is
    /// written with nodeDatabaseID 10, 10 and 12. A choice that ends the dialogue carries next id
    /// 0, so anything after it is written with 0.
    /// </summary>
    public void ExitDialogue()
    {
        JSONArray actions = new JSONArray();

        foreach (DialogueChoiceTrackerAction action in _actions)
        {
            JSONNode jsonAction = JSONNode.Parse("{}");

            switch (action._type)
            {
                case DialogueChoiceTrackerActionType.advance:
                    DialogueChoiceTrackerActionAdvanceText advance = (DialogueChoiceTrackerActionAdvanceText)action;

                    jsonAction.Add("actionType", "advanceText");

                    jsonAction.Add("nextTextSpeaker", advance._nextTextSpaker);
                    jsonAction.Add("nextText", advance._nextText);
                    jsonAction.Add("nodeDatabaseID", _currentNode);
                    Debug.Log(jsonAction.ToString());

                    actions.Add(jsonAction);

                    break;
                case DialogueChoiceTrackerActionType.connection:
                    DialogueChoiceTrackerActionConnectionChoice connChoice = (DialogueChoiceTrackerActionConnectionChoice)action;
                    jsonAction.Add("actionType", "connectionChoice");

                    jsonAction.Add("choiceIndex", connChoice._index);
                    jsonAction.Add("choiceDatabaseID", connChoice._connectionDatabaseID);

                    jsonAction.Add("nextNode", connChoice._nextNode);
                    jsonAction.Add("nextNodeDatabaseID", connChoice._nextNodeDatabaseID);
                    jsonAction.Add("nodeDatabaseID", _currentNode);

                    jsonAction.Add("choiceText", connChoice._choiceText);

                    jsonAction.Add("nextTextSpeaker", connChoice._nextTextSpeaker);
                    jsonAction.Add("nextText", connChoice._nextText);

                    // Moved only after the entry is written, so a choice is logged under the node
                    // it was made from.
                    _currentNode = connChoice._nextNodeDatabaseID;

                    actions.Add(jsonAction);

                    break;
                default:
                    Debug.Log("DialogueChoiceTracker::ExitDialogue found action with unknown type: " + action._type);
                    break;
            }
        }

        _currentDialogueChoiceJson["actions"] = actions;

        _currentShiftDialogues["dialogues"].Add(_currentDialogueChoiceJson);

        // Recording stops until the next StartDialogue; the record object now lives in the shift
        // array.
        _dialogueStarted = false;
    }
}

/// <summary>
/// Base of recorded actions; _type tells ExitDialogue which subclass to cast to.
/// </summary>
public class DialogueChoiceTrackerAction
{
    public DialogueChoiceTrackerActionType _type { get; private set; }

    public DialogueChoiceTrackerAction(DialogueChoiceTrackerActionType type)
    {
        _type = type;
    }
}

public class DialogueChoiceTrackerActionAdvanceText : DialogueChoiceTrackerAction
{
    public string _nextTextSpaker { get; }
    public string _nextText { get; }

    /// <summary>
    /// Empty values are logged but stored anyway.
    /// </summary>
    public DialogueChoiceTrackerActionAdvanceText(string nextTextSpeaker, string nextText) :
        base(DialogueChoiceTrackerActionType.advance)
    {
        if(string.IsNullOrEmpty(nextTextSpeaker))
        {
            Debug.Log("DialogueChoiceTrackerActionAdvanceText::cTor called an empty next text speaker.");
        }
        if(string.IsNullOrEmpty(nextText))
        {
            Debug.Log("DialogueChoiceTrackerActionAdvanceText::cTor called an empty next text.");
        }
        _nextTextSpaker = nextTextSpeaker;
        _nextText = nextText;
    }
}

public class DialogueChoiceTrackerActionConnectionChoice : DialogueChoiceTrackerAction
{
    public int _index { get; }
    public int _nextNode { get; }   
    public string _choiceText { get; }

    //dont set in advance. Item can lead to end dialogue
    public string _nextTextSpeaker { get; }
    public string _nextText { get; }

    public int _nextNodeDatabaseID { get; }
    public int _connectionDatabaseID { get; }

    /// <summary>
    /// A nextNode of 0 marks a choice that ends the dialogue. The next speaker and text then become
    /// empty and the next node id becomes 0 whatever was passed, so nextNode 0 with
    /// nextNodeDatabaseID 57 stores 0.
    /// </summary>
    public DialogueChoiceTrackerActionConnectionChoice(int index, int nextNode, string choiceText, string nextTextSpeaker, string nextText, int connectionDatabaseID, int nextNodeDatabaseID)
        : base(DialogueChoiceTrackerActionType.connection)
    {
        if (string.IsNullOrEmpty(choiceText))
        {
            Debug.Log("DialogueChoiceTrackerActionConnectionChoice::cTor called an empty dialogue choice text.");
        }

        _index = index;
        _nextNode = nextNode;
        _choiceText = choiceText;

        _connectionDatabaseID = connectionDatabaseID;

        if (_nextNode != 0)
        {
            if (string.IsNullOrEmpty(nextTextSpeaker))
            {
                Debug.Log("DialogueChoiceTrackerActionConnectionChoice::cTor called an empty next text speaker.");
            }
            if (string.IsNullOrEmpty(nextText))
            {
                Debug.Log("DialogueChoiceTrackerActionConnectionChoice::cTor called an empty next text.");
            }

            _nextTextSpeaker = nextTextSpeaker;
            _nextText = nextText;

            _nextNodeDatabaseID = nextNodeDatabaseID;
        }
        else
        {
            _nextTextSpeaker = "";
            _nextText = "";
            _nextNodeDatabaseID = 0;
        }
    }
}
