/*
 * A Unity component that runs one dialogue at a time. StartDialogue builds a Dialogue from an ID
 * and enters its starting node. Callers then page through that node's texts with AdvanceTexts and
 * GoBackInTexts and pick a branch with ChooseConnection, until a connection whose next node is 0
 * calls EndDialogue. The current node and the text index within it are the shared state every
 * getter reads; SetCurrentNode resets that index and fires the first text's triggers. When
 * tracking is on, each step is also reported to a DialogueChoiceTracker using the "de" strings,
 * and that tracker only exists once Start has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class NewDialogueManager : MonoBehaviour
{	
	//---"Base" Data---
	private Dialogue _currentDialogue;	
	//	---"Seperated" for easier acces, but we never want to be in a state where _currentNode isn't the node at _currentDialogue.GetDialogueNodeWithID(_currentNodeID) ---
	private DialogueNode _currentNode;
	//---
	public bool _inDialogue 							{ get; private set; }
	/// <summary>
	/// Position of the shown text within the current node. It is unsigned, so GoBackInTexts must
	/// stop at 0 rather than decrement.
	/// </summary>
	public uint _currentTextIndexInNode 				{ get; private set; }
	
	//Data Collection
	[SerializeField]
	private bool _shouldTrack = true;
	/// <summary>
	/// Copied from _shouldTrack in StartDialogue and cleared in EndDialogue, so changing
	/// _shouldTrack mid-dialogue only takes effect at the next start.
	/// </summary>
	private bool _tracking;
	private DialogueChoiceTracker _choiceTracker;
	private DialogueSeenTracker _seenTracker;

	/// <summary>
	/// While true, EndDialogue returns at once and the dialogue stays active. Nothing in this class
	/// sets or clears it.
	/// </summary>
	public bool _ignoreNextEnd;
	
	//Debug
	[SerializeField]
	private Text _textId;
	
	//---Functions--------------------------------------------------------------------------------------------------
	void Awake()
	{
	}
	
	void Start()
	{
		_choiceTracker = new DialogueChoiceTracker();
		_choiceTracker.ResetTrackedDialogueList();
		// The seen tracker is found by object name; when it is missing this only logs and leaves
		// _seenTracker null.
		GameObject seenTrackerGameObj = GameObject.Find("DialogueSeenTracker");
	    if(seenTrackerGameObj == null)
		{
			Debug.Log("GameManager::Awake() could not find DialogueSeenTracker Game Object");
			_seenTracker = null;
		}
		else
		{
			_seenTracker = seenTrackerGameObj.GetComponent<DialogueSeenTracker>();
			if(_seenTracker == null)
			{
				Debug.Log("GameManager::Awake() could not find Seen Tracker Component.");
				return;
			}
		}
		
	}
	
	void Update()
	{
		
	}
	
	public bool StartDialogue(string dialogueID)
	{
		if(String.IsNullOrEmpty(dialogueID) == true)
		{
			Debug.Log("DialogueManager::StartDialogue called with null or empty Dialogue ID. Returning.");
			return false;
		}

		if (_textId != null) _textId.text = dialogueID;
		
		// The Dialogue is built straight from the ID, and _isValid decides whether it can be
		// entered.
		Dialogue dialogue = new Dialogue(dialogueID);
		
		// When the dialogue is invalid, nothing but the debug label changes: a running dialogue
		// keeps its dialogue and node, and _inDialogue keeps its previous value.
		if(dialogue._isValid == false)
		{
			Debug.Log("DialogueManager::StartDialogue called with dialogueID " + dialogueID + " but the parsed Dialogue is not valid. Returning.");
			return false;
		}
		// _currentDialogue must be assigned before SetCurrentNode, because SetCurrentNode looks
		// the node up in it.
		_currentDialogue = dialogue;

		_inDialogue = true;
		SetCurrentNode(_currentDialogue.GetStartingNodeID());
		
		if(_shouldTrack)
		{
			_tracking = true;
			// Runs after SetCurrentNode so _currentNode is the start node, and it reads _texts[0],
			// so the start node needs at least one text.
			_choiceTracker.StartDialogue(dialogueID, _currentNode._texts[0].GetTextContentForLanguageShort("de").GetValue(), _currentNode._texts[0].GetDisplayNameForLanguageShort("de"), _currentNode._databaseID);
		}
		else _tracking = false;
		
		return true;
	}

	public DialogueChoiceTracker GetDialogueChoiceTracker()
	{
		return _choiceTracker;
	}
	
	//Copy into _currentNode here and do all node handling in this function
	private void SetCurrentNode(int index)
	{
		//Let me think this through. Dialogue SHOULD have it's data in place, since only valid dialogues with vlaid data will be parsed from file.
		_currentNode = _currentDialogue.GetDialogueNodeWithID(index);
		// Every node change restarts at text 0, which keeps the index in range for the new node.
		_currentTextIndexInNode = 0;

		// Only the first text's triggers fire on entry; AdvanceTexts fires the later ones as each
		// becomes current.
		if(_currentNode._texts != null)
		{
			if(_currentNode._texts.Count > 0) _currentNode._texts[0].TriggerAllEnabledTriggers();		
		}
		else
		{
			Debug.Log("Problem with Node "+ _currentNode._nodeID);
		}
	}

	public string GetCurrentDisplayNameOfCurrentNode()
	{
		// All four text getters share these three guards and fall back to an empty string or an
		// empty "en" content, so the UI can call them after EndDialogue has cleared the node.
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::GetCurrentDisplayNameOfCurrentNode called with _currentNode being null");
			return "";
		}

		if(_currentNode._texts.Count == 0)
		{
			Debug.Log("Dialogue::GetCurrentDisplayNameOfCurrentNode called with null texts in node.");
			return "";
		}
		
		if(_currentTextIndexInNode >= _currentNode._texts.Count)
		{
			Debug.Log("Dialogue::GetCurrentDisplayNameOfCurrentNode called with _currentTextIndexInNode being higher than the amount of texts in the node.");
			return "";
		}
		
		return _currentNode._texts[(int)_currentTextIndexInNode].GetDisplayName();
	}

	public string GetCurrentDisplayNameOfCurrentNodeForLanguage(string languageShort)
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::GetCurrentDisplayNameOfCurrentNodeForLanguage called with _currentNode being null");
			return "";
		}

		if(_currentNode._texts.Count == 0)
		{
			Debug.Log("Dialogue::GetCurrentDisplayNameOfCurrentNodeForLanguage called with null texts in node.");
			return "";
		}
		
		if(_currentTextIndexInNode >= _currentNode._texts.Count)
		{
			Debug.Log("Dialogue::GetCurrentDisplayNameOfCurrentNodeForLanguage called with _currentTextIndexInNode being higher than the amount of texts in the node.");
			return "";
		}

		return _currentNode._texts[(int)_currentTextIndexInNode].GetDisplayNameForLanguageShort(languageShort);
	}
	
	public DialogueTextContent GetCurrentTextContentOfCurrentNode()
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::GetCurrentTextContentOfCurrentNode called with _currentNode being null");
			return new DialogueTextContent("en", "", "");
		}

		if(_currentNode._texts.Count == 0)
		{
			Debug.Log("Dialogue::GetCurrentTextContentOfCurrentNode called with null texts in node.");
			return new DialogueTextContent("en", "", "");
		}
		
		if(_currentTextIndexInNode >= _currentNode._texts.Count)
		{
			Debug.Log("Dialogue::GetCurrentTextContentOfCurrentNode called with _currentTextIndexInNode being higher than the amount of texts in the node.");
			return new DialogueTextContent("en", "", "");
		}

		return _currentNode._texts[(int)_currentTextIndexInNode].GetTextContent();
	}
	
	public DialogueTextContent GetCurrentTextContentOfCurrentNodeForLanguage(string languageShort)
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::GetCurrentTextContentOfCurrentNodeForLanguage called with _currentNode being null");
			return new DialogueTextContent("en", "", "");
		}

		if(_currentNode._texts.Count == 0)
		{
			Debug.Log("Dialogue::GetCurrentTextContentOfCurrentNodeForLanguage called with null texts in node.");
			return new DialogueTextContent("en", "", "");
		}
		
		if(_currentTextIndexInNode >= _currentNode._texts.Count)
		{
			Debug.Log("Dialogue::GetCurrentTextContentOfCurrentNodeForLanguage called with _currentTextIndexInNode being higher than the amount of texts in the node.");
			return new DialogueTextContent("en", "", "");
		}

		return _currentNode._texts[(int)_currentTextIndexInNode].GetTextContentForLanguageShort(languageShort);
	}

	/// <summary>
	/// Indexes the current text directly, so it needs an active node that has a text at the current
	/// index.
	/// </summary>
	public List<DialogueAvatar> GetAvatarsOfCurrentText()
	{
		if (_currentNode._texts[(int)_currentTextIndexInNode] == null)
		{
			Debug.Log("Problem with Node"+ _currentNode._nodeID);
		}
		return _currentNode._texts[(int)_currentTextIndexInNode]._avatars;
	}
	
	public void AdvanceTexts()
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::AdvanceTexts called with _currentNode being null");
			return;
		}
		
		// Steps forward, then steps back if that passed the end. With 3 texts at index 2, the
		// index becomes 3, 3 >= 3, so it returns to 2 and no triggers fire.
		_currentTextIndexInNode++;

		if (_currentTextIndexInNode >= _currentNode._texts.Count)
		{
			Debug.Log("Dialogue::AdvanceTexts called with _currentTextIndexInNode being higher than the amount of texts in the node after advancing.");
			_currentTextIndexInNode--;
		}
		else
		{
			_currentNode._texts[(int)_currentTextIndexInNode].TriggerAllEnabledTriggers();
		}

		if(_tracking)
		{
			// Reports the text that is now current, so at the end of a node the last text is
			// reported again.
			_choiceTracker.AdvanceText(_currentNode._texts[(int)_currentTextIndexInNode].GetTextContentForLanguageShort("de").GetValue(), _currentNode._texts[(int)_currentTextIndexInNode].GetDisplayNameForLanguageShort("de"));
			
		}
	}
	
	public string GetVoiceFile()
	{
		// Like GetAvatarsOfCurrentText, this needs an active node with a text at the index.
		return _currentNode._texts[(int)_currentTextIndexInNode].GetVoiceFilePath();
	}
	
	public void GoBackInTexts()
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::GoBackInTexts called with _currentNode being null");
			return;
		}
		
		// Decrementing 0 on a uint would wrap to its maximum. Going back never refires triggers.
		if(_currentTextIndexInNode == 0)
		{
			Debug.Log("Dialogue::GoBackInTexts called with _currentTextIndexInNode being 0 already.");
			return;
		}
		
		_currentTextIndexInNode--;
	}

	public int GetTextCountOfCurrentNode()
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::GetTextCountOfCurrentNode called with _currentNode being null");
			// -1 marks that no node is active, which is different from a node with 0 texts.
			return -1;
		}
		
		return _currentNode._texts.Count;
	}
	
	//Return only active ones, keyed by their index in the node's connections.
	public Dictionary<int, DialogueConnection> GetConnectionsOfCurrentNode() 	
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::GetActiveConnectionsOfCurrentNode called with _currentNode being null");
			return new Dictionary<int, DialogueConnection>();
		}
		
		Dictionary<int, DialogueConnection> activeConnections = new Dictionary<int, DialogueConnection>();
		// Keys are positions in the full connection list, not a dense count. For example, with
		// connection 0 disabled and 1 and 2 enabled, the keys are 1 and 2. These keys are what
		// ChooseConnection expects.
		for(int i = 0; i < _currentNode.GetConnections().Count; i++)
		{
			DialogueConnection c = _currentNode.GetConnections()[i];
			if(c._enabled == true)
			{
				activeConnections.Add(i, c);
			}
		}
		return activeConnections;
	}

	public void ChooseConnection(int index)
	{
		if(_currentNode == null)
		{
			Debug.Log("Dialogue::ChooseConnection called with _currentNode being null");
			return;
		}
		
		List <DialogueConnection> connections = _currentNode.GetConnections();
		// index is a position in the full connection list, as given by the keys of
		// GetConnectionsOfCurrentNode.
		if(index >= connections.Count)
		{
			Debug.Log("Dialogue::ChooseConnection called with index " + index + " being more than the count of the connections: " + connections.Count);
			return;
		}
		
		if(connections[index]._enabled == false)
		{
			Debug.Log("Dialogue::ChooseConnection called with index " + index + " but that connection is not enabled.");
			return;
		}
		
		// The connection's triggers fire before the move, whether it leads to another node or ends
		// the dialogue.
		connections[index].TriggerAllEnabledTriggers();
		if(connections[index]._nextNode == 0) //HardCoded 0 as NextNode = End
		{
			if(_tracking)
			{
				// An ending choice has no target node, so the tracker gets 0 for both node IDs and
				// empty display name and text.
				_choiceTracker.ChooseConnection(index, 0, connections[index].GetTextForLanguageShort("de"), "", "", connections[index]._databaseID, 0);
			}
			EndDialogue();
		}
		else
		{
			// The node is switched before tracking so the tracker receives the new node's first
			// text.
			SetCurrentNode(connections[index]._nextNode);
			if(_tracking)
			{
				_choiceTracker.ChooseConnection(index, connections[index]._nextNode, connections[index].GetTextForLanguageShort("de"), _currentNode._texts[0].GetDisplayNameForLanguageShort("de"), _currentNode._texts[0].GetTextContentForLanguageShort("de").GetValue(), connections[index]._databaseID, _currentNode._databaseID);
			}
		}
	}

	public void EndDialogue()
	{
		// When set, ending is skipped entirely: the node, index and tracking all stay as they are.
		if (_ignoreNextEnd) {
			return;
		}
		_inDialogue = false;
		// Clearing the node makes the getters return their fallbacks. _currentDialogue is kept
		// until the next StartDialogue.
		_currentNode = null;
		_currentTextIndexInNode = 0;
		
		if(_tracking)
		{
			_choiceTracker.ExitDialogue();
			_tracking = false;
		}
	}
	
	
}
