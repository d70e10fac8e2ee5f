/*
 * Drives one answer button of the dialogue view. Awake looks up the dialogue view controller and
 * the sound manager by scene object name. The owner then labels the button either through
 * AssignConnection for a dialogue choice or through SetAnswerElementType with next or end.
 * ClickAnswer dispatches on the stored type: a choice hands its index and target node to the view
 * controller, next advances the texts, and end closes the dialogue.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogueAnswerElement : MonoBehaviour
{
    /// <summary>
    /// Label of the button, written by SetAnswerElementType for next and end buttons and by
    /// AssignConnection for choice buttons.
    /// </summary>
    public TMP_Text _text;

    SoundManager _soundManager;
    DialogueViewController _dialogueViewController;
    GameManager _gameMgr;

    DialogueConnection _connection;
    /// <summary>
    /// Position of this choice among the node's answers as given to AssignConnection, handed back
    /// to ChooseConnection on click.
    /// </summary>
    int _connectionIndex;

    /// <summary>
    /// Selects the ClickAnswer branch; any value other than connection, next or end only logs on
    /// click.
    /// </summary>
    DialogueAnswerElementType _type;

    /// <summary>
    /// Lookups go by exact object name and a failure is only logged, leaving the field null.
    /// ClickAnswer calls the view controller directly, so a scene using this button needs an object
    /// named DialogueViewController carrying that component.
    /// </summary>
    private void Awake()
    {
        GameObject dialogueViewControllObj = GameObject.Find("DialogueViewController");

        if (dialogueViewControllObj == null)
        {
            Debug.Log("DialogueAnswerElement::Awake() could not find Dialogue View Controller Game Object");
            _dialogueViewController = null;
        }
        else
        {
            _dialogueViewController = dialogueViewControllObj.GetComponent<DialogueViewController>();
            if (_dialogueViewController == null)
            {
                Debug.Log("DialogueAnswerElement::Awake() could not find Dialogue View Controller Component.");
            }
        }

        GameObject tempSound = GameObject.Find("SoundManager");
        if (tempSound == null)
        {
            Debug.Log("DialogueAnswerElement::Awake() could not find Sound Manager Object");
            _soundManager = null;
        }
        else
        {
            _soundManager = tempSound.GetComponent<SoundManager>();

            if (_soundManager == null)
            {
                Debug.Log("DialogueAnswerElement::Awake() could not find Sound Manager Component.");
            }
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Only next and end change the label here; a connection button keeps the text written by
    /// AssignConnection.
    /// </summary>
    public void SetAnswerElementType(DialogueAnswerElementType type)
    {
        _type = type;

        if (_type == DialogueAnswerElementType.next || _type == DialogueAnswerElementType.end)
        {
            List<LanguageData> tempListNext = new List<LanguageData>();
            List<LanguageData> tempListEnd = new List<LanguageData>();

            if (_type == DialogueAnswerElementType.next)
            {
                if (tempListNext.Count == 0)
                {
                    Debug.Log("DialogueAnswerElement::SetAnswerElementType called with next element but didn't get the next language strings from json.");

                    // The label language follows the active scene name: the two listed scenes get
                    // the German word and every other scene gets the English one, so a next button
                    // reads Weiter in tutorial and Next in any other scene.
                    if(SceneManager.GetActiveScene().name == "room_module1_scenario1" || SceneManager.GetActiveScene().name == "tutorial")
                    {
                        _text.text = "Weiter";
                        Debug.Log("Setting to Weiter");
                    }
                    else
                    {
                        _text.text = "Next";
                    }
                }
                else
                {
                    Debug.Log("DialogueAnswerElement::SetAnswerElementType called with next element but didn't find value for language key " + Singleton<LanguageManager>.Instance.GetCurrentLanguageKey() + " in data.");

                    if (SceneManager.GetActiveScene().name == "room_module1_scenario1" || SceneManager.GetActiveScene().name == "tutorial")
                    {
                        _text.text = "Weiter";
                        Debug.Log("Setting to Weiter");
                    }
                    else
                    {
                        _text.text = "Next";
                    }
                }
            }
            else if (_type == DialogueAnswerElementType.end)
            {
                if (tempListEnd.Count == 0)
                {
                    Debug.Log("DialogueAnswerElement::SetAnswerElementType called with end element but didn't get the next language strings from json.");

                    if (SceneManager.GetActiveScene().name == "room_module1_scenario1" || SceneManager.GetActiveScene().name == "tutorial")
                    {
                        _text.text = "Beenden";
                        Debug.Log("Setting to Beenden");
                    }
                    else
                    {
                        _text.text = "End";
                    }
                }
                else
                {
                    Debug.Log("DialogueAnswerElement::SetAnswerElementType called with end element but didn't find value for language key " + Singleton<LanguageManager>.Instance.GetCurrentLanguageKey() + " in data.");

                    if (SceneManager.GetActiveScene().name == "room_module1_scenario1" || SceneManager.GetActiveScene().name == "tutorial")
                    {
                        _text.text = "Beenden";
                        Debug.Log("Setting to Beenden");
                    }
                    else
                    {
                        _text.text = "End";
                    }
                }
            }
        }        
    }

    public void ClickAnswer()
    {
        switch(_type)
        {
            case DialogueAnswerElementType.connection:
                // A connection click before AssignConnection has run is logged and ignored.
                if(_connection == null)
                {
                    Debug.Log("DialogueAnswerElement::ClickAnswer() called without having connection assigned.");
                    break;
                }
                // The view controller receives the choice's position and the next node stored on
                // the connection.
                _dialogueViewController.ChooseConnection(_connectionIndex, _connection._nextNode);
                break;
            case DialogueAnswerElementType.next:
                _dialogueViewController.AdvanceTexts();
                break;
            case DialogueAnswerElementType.end:
                _dialogueViewController.EndDialogue();
                break;
            default:
                Debug.Log("DialogueAnswerElement::ClickAnswer() called with an unknown or unset _type: " + _type);
                break;
        }
    }

    /// <summary>
    /// Sets only the connection, label and index, not _type, so the caller must also set the type
    /// to connection or ClickAnswer will not route the click to ChooseConnection.
    /// </summary>
    public void AssignConnection(DialogueConnection connection, int index)
    {
        _connection = connection;
        _text.text = _connection.GetText();

        _connectionIndex = index;
    }
}
