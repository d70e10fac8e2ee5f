/*
 * Keeps the list of dialogue IDs the player has seen, without duplicates, and moves it in and out
 * of a serializable save object.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueSeenTracker : MonoBehaviour
{
    private List<string> _seenDialogues = new List<string>();

    void Awake()
    {
    }
    
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// A repeated ID is logged and ignored, so each ID appears at most once in the list.
    /// </summary>
    public void DialogueSeen(string seenDialogueID) {
        if(_seenDialogues.Contains(seenDialogueID)) {
            Debug.Log("DialogueSeenTracker::DialogueSeen called with dialogue ID already in _seenDialogues. ID is: " + seenDialogueID);
            return;
        } else {
            _seenDialogues.Add(seenDialogueID);
        }
    }
    public bool HasDialogueBeenSeen(string seenDialogueID) {
        return _seenDialogues.Contains(seenDialogueID);
    }
    public DialogueSeenTrackerSaveData GetSaveData()
    {
        DialogueSeenTrackerSaveData saveData = new DialogueSeenTrackerSaveData();
        // The save object holds the same list instance, not a copy, so later DialogueSeen calls
        // also show up in it.
        saveData.seenDialogues = _seenDialogues;
        return saveData;
    }

    /// <summary>
    /// A null save or a null list leaves the current list in place; otherwise the loaded list
    /// replaces it and is used from then on.
    /// </summary>
    public void LoadDataFromSave(DialogueSeenTrackerSaveData data)
    {
        if(data == null) { 
            Debug.Log("DialogueSeenTracker::LoadDataFromSave called with null data param");
            return;
        }
        if(data.seenDialogues == null) {
            Debug.Log("DialogueSeenTracker::LoadDataFromSave called with null seenDialogues. This is fine if you just started a new game, but should not happen if you're loading an existing savefile.");
            return;
        }
        _seenDialogues = data.seenDialogues;
    }
}

[System.Serializable]
public class DialogueSeenTrackerSaveData
{
    public List<string> seenDialogues;
}
