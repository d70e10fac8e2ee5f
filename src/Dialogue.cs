/*
 * Loads one dialogue by its ID from a text resource and fills its node list and starting-node
 * conditions through DialogueJsonParser. The constructor records whether loading worked in
 * _isValid. Callers then pick an entry node with GetStartingNodeID and fetch nodes by number with
 * GetDialogueNodeWithID.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Dialogue
{
    public string _dialogueID { get; }
    public bool _isValid { get; }

    private List<DialogueNode> _nodes;
    private List<DialogueCondition> _startingNodeConditions;

    public Dialogue(string dialogueID)
    {
        _dialogueID = dialogueID;
        _nodes = new List<DialogueNode>();
        _startingNodeConditions = new List<DialogueCondition>();
        // Parsing runs once, here; _isValid is get-only, so a failed load cannot be retried on the
        // same instance.
        _isValid = ParseDialogueFile();
    }

    /// <summary>
    /// Returns false, after a log line, for an empty ID, a missing resource, empty text, a file
    /// whose ID differs, or zero parsed nodes.
    /// </summary>
    private bool ParseDialogueFile()
    {
        if (String.IsNullOrEmpty(_dialogueID))
        {
            Debug.Log("Dialogue::ParseDialogueFile called with null or empty dialogue ID.");
            return false;
        }

        // The ID is appended directly to the folder path that FilePathHelper returns to form the
        // resource path.
        TextAsset dialogueTextFile = Resources.Load<TextAsset>(FilePathHelper.GetDialogueFilePath() + _dialogueID);
        if (dialogueTextFile == null)
        {
            Debug.Log("Dialogue::ParseDialogueFile tried to load dialogue data but no available data json file at expected location.");
            return false;
        }
        string dialogueDataTextString = dialogueTextFile.ToString();
        if (String.IsNullOrEmpty(dialogueDataTextString))
        {
            Debug.Log("Dialogue::ParseDialogueFile called and received null or empty string from dialogue file.");
            return false;
        }
        _nodes.Clear();

        string id = "";
        // The parser writes the ID found inside the file into id and fills both lists through
        // their references.
        DialogueJsonParser.ParseDialogueData(dialogueDataTextString, ref id, ref _nodes, ref _startingNodeConditions);

        // String.Compare here is case-sensitive, so an ID that differs only in letter case counts
        // as a mismatch.
        if (String.Compare(_dialogueID, id) != 0)
        {
            Debug.Log("Dialogue::ParseDialogueFile called but received different ID from file than is set. Set ID is " + _dialogueID + " file ID is " + id);
            return false;
        }

        if (_nodes.Count == 0)
        {
            Debug.Log("Dialogue::ParseDialogueFile called and received 0 nodes after parsing.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Conditions are tried in list order, and the first met starting-node condition supplies the
    /// node. With an empty list, or with none met, node 1 is the default. A met condition of
    /// another type is logged and skipped, and the loop goes on.
    /// </summary>
    public int GetStartingNodeID()
    {
        if (_startingNodeConditions.Count > 0)
        {
            foreach (DialogueCondition condition in _startingNodeConditions)
            {
                if(DialogueConditionHandler.IsConditionMet(condition))
                {
                    switch (condition._conditionType)
                    {
                        case DialogueConditionType.startingNodeGameStateVariable:
                            return ((DialogueConditionStartingNodeVariable)condition)._startingNode;
                        case DialogueConditionType.startingNodeGameStateCounter:
                            return ((DialogueConditionStartingNodeCounter)condition)._startingNode;
                        default:
                            Debug.Log("Dialogue::GetStartingNodeID called with a starting node condition that is not expected: " + condition._conditionType.ToString());
                            break;
                    }
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Linear search where the first match wins, so with duplicate IDs the earlier node is
    /// returned. The result is null when nothing matches, and callers must handle that.
    /// </summary>
    public DialogueNode GetDialogueNodeWithID(int id)
    {
        foreach (DialogueNode node in _nodes)
        {
            if (node._nodeID.Equals(id))
            {
                return node;
            }
        }
        Debug.Log("Dialogue::GetDialogueNodeWithID called with id " + id + " but no node with that id was found in the nodes list.");
        return null;
    }

}
