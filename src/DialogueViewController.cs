/*
 * Drives the on-screen dialogue: it starts and ends conversations through NewDialogueManager and,
 * after every step, redraws the current node from what the manager reports. StartDialogue marks
 * the game as in dialogue, hides the listed objects while remembering their visibility, moves the
 * dialogue object to an anchor and draws the node; AdvanceTexts and ChooseConnection move the
 * manager forward and redraw, and EndDialogue undoes the hiding and the flag. DisplayCurrentNode
 * rebuilds the message panel from the node text, turning #label|keys# pieces into information
 * buttons, plays a voice clip, and fills the answers panel with a next, end or connection buttons.
 * The manager references are found by GameObject name in Start, so those objects must exist in the
 * scene.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogueViewController : MonoBehaviour
{
    /// <summary>
    /// Grows with every information button made; entries leave only through
    /// ReactToLearnedInformation, not when the message panel is cleared.
    /// </summary>
    private List<DialogueButtonElement> _generatedInformationButtons = new List<DialogueButtonElement>();
    [SerializeField] private GameObject _messagePanel;
    [SerializeField] private GameObject _dialogueObject;
    [SerializeField] private GameObject _answersPanel;
    [SerializeField] private GameObject _targetPanel;
    [SerializeField] private GameObject _npcMessagePanel;
    [SerializeField] private GameObject _npcNameObject;
    [SerializeField] private TMP_Text _currentNpcNameText;
    [SerializeField] private Image _currentAvatarImage;
    [SerializeField] private AudioSource _audioSource;
    /// <summary>
    /// _hideOnDialogueMemory holds, per index, the activeSelf each _hideOnDialogue object had
    /// before a dialogue hid it; both lists are read by the same index, so their order must match.
    /// </summary>
    public List<GameObject> _hideOnDialogue = new List<GameObject>();
    public List<bool> _hideOnDialogueMemory = new List<bool>();
    /// <summary>
    /// Set by ForceStartDialogue so EndDialogue calls made before this component's next Update do
    /// nothing; Update clears it.
    /// </summary>
    private bool _ignoreNextEnd = false;
    /// <summary>
    /// Seconds left before a delayed dialogue object is shown; counted down in Update.
    /// </summary>
    private float _delayBeforeShow = 0f;
    private NewDialogueManager _dialogueMgr;
    private TimeManager _timeMgr;
    private SoundManager _soundManager;
    private GameManager _gameMgr;

    [SerializeField] private ScrollRect _scroll1;
    [SerializeField] private ScrollRect _scroll2;
    public DialogueHighlighter _dialogueHighlighter;

    /// <summary>
    /// Empty when no dialogue runs; HasDialogue and Update read it as the running state.
    /// </summary>
    private string _currentDialogueKey = "";
    public ScenarioManager _scenarioManager;

    private void Awake() {
        
        
    }
    void Start()
    {
        // Looks the three managers up by GameObject name and stops at the first one missing, so a
        // missing dialogue manager also leaves the time and sound managers unset.
        _gameMgr = Singleton<GameManager>.Instance;
        GameObject dialogueManagerGameObject = GameObject.Find("NewDialogueManager");
        if(dialogueManagerGameObject == null) {
            Debug.Log("DialogueViewController::Awake() could not find Dialogue Manager Game Object");
            _dialogueMgr = null;
            return;
        } else {
            _dialogueMgr = dialogueManagerGameObject.GetComponent<NewDialogueManager>();
            if(_dialogueMgr == null) {
                Debug.Log("DialogueViewController::Awake() could not find Dialogue Manager Component.");
                return;
            }
        }
        GameObject timeManagerGameObject = GameObject.Find("TimeManager");
        if(timeManagerGameObject == null) {
            Debug.Log("DialogueViewController::Awake() could not find Time Manager Game Object");
            _timeMgr = null;
            return;
        } else {
            _timeMgr = timeManagerGameObject.GetComponent<TimeManager>();
            if(_timeMgr == null) {
                Debug.Log("DialogueViewController::Awake() could not find Time Manager Component.");
                return;
            }
        }
        GameObject soundManagerGameObject = GameObject.Find("SoundManager");
        if(soundManagerGameObject == null) {
            Debug.Log("DialogueViewController::Awake() could not find Sound Manager Game Object");
            _soundManager = null;
            return;
        } else {
            _soundManager = soundManagerGameObject.GetComponent<SoundManager>();
            if(_soundManager == null) {
                Debug.Log("DialogueViewController::Awake() could not find Sound Manager Component.");
                return;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing both flags at the start of every frame limits a ForceStartDialogue guard to the
        // time until this Update runs again, on this component and on the manager.
        _ignoreNextEnd = false;
        _dialogueMgr._ignoreNextEnd = false;
        if(_currentDialogueKey != "") {
            // Counts down only while a dialogue is set; e.g. a delay of 2 reaches 0 after frames
            // totalling about 2 seconds, and the object is then shown if still hidden.
            if(_delayBeforeShow > 0f) {
                _delayBeforeShow -= Time.deltaTime;
                if(_delayBeforeShow <= 0f && !_dialogueObject.activeSelf) {
                    _delayBeforeShow = 0f;
                    _dialogueObject.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Ends any running dialogue first, then sets the ignore flags so EndDialogue calls until the
    /// next Update leave the new dialogue running.
    /// </summary>
    public void ForceStartDialogue(string dialogueKey, Transform anchor) {
        if(_currentDialogueKey != "") {
            EndDialogue();
        }
        _ignoreNextEnd = true;
        _dialogueMgr._ignoreNextEnd = true;
        StartDialogue(dialogueKey, anchor);
    }

    public void StartDialogue(string dialogueKey, Transform anchor, int delayBeforeShow = 0)
    {
        // A delay of 0 shows the dialogue object at once; a positive value hides it until Update's
        // countdown reaches 0.
        _delayBeforeShow = delayBeforeShow;
        
        if(_delayBeforeShow == 0f) {
            _dialogueObject.SetActive(true);
        } else {
            _dialogueObject.SetActive(false);
        }
        // The game is marked as in dialogue before the manager's answer is known; a failed start
        // undoes it below.
        Singleton<GameManager>.Instance.SetIsInDialogue(true);
        Debug.Log("Start Dialogue "+dialogueKey);
        if(_dialogueMgr.StartDialogue(dialogueKey)){
            // On success, objects still hidden by an earlier dialogue that was never ended are
            // restored first, so the memory taken next records their real state and not false.
            for(int i = 0; i < _hideOnDialogueMemory.Count; i++) {
                _hideOnDialogue[i].SetActive(_hideOnDialogueMemory[i]);
            }
            _hideOnDialogueMemory.Clear();
            // Records each object's current activeSelf at the same index, then hides it;
            // EndDialogue restores from this list.
            foreach(GameObject go in _hideOnDialogue) {
                Debug.Log(go.name+": "+go.activeSelf);
                _hideOnDialogueMemory.Add(go.activeSelf);
                go.SetActive(false);
            }
            Debug.Log("Enabling Dialogue Canvas");
            // Places the dialogue object at the world position of the given anchor.
            _dialogueObject.transform.position = anchor.position;
            // From here on HasDialogue is true, which also lets Update run the show delay.
            _currentDialogueKey = dialogueKey;
            _dialogueHighlighter.HighlightForDialogue(_currentDialogueKey);
            DisplayCurrentNode();
            
        } else {
            Debug.Log("Is not Okay");
            // Nothing started: undo the panel and the flag set above, unless a dialogue still runs.
            if(!HasDialogue()) {
                _dialogueObject.SetActive(false);
                Singleton<GameManager>.Instance.SetIsInDialogue(false);
            }
        }
    }

    /// <summary>
    /// True while a dialogue key is stored; the failed-start branch of StartDialogue uses it to
    /// leave a running dialogue visible.
    /// </summary>
    public bool HasDialogue()
    {
        return !string.IsNullOrEmpty(_currentDialogueKey);
    }

    /// <summary>
    /// Rebuilds the whole view from the manager's current node and text index; it returns without
    /// drawing if any required inspector object is unset.
    /// </summary>
    private void DisplayCurrentNode() {
        Debug.Log("Displaying Node now");
        if(_dialogueObject == null)
        {
            Debug.Log("DialogueViewController::DisplayNode called with unset dialogue object. Have you forgotten to set the dialogue object in the inspector?");
            return;
        }
        if(_npcMessagePanel == null)
        {
            Debug.Log("DialogueViewController::DisplayNode called with unset npc message panel object. Have you forgotten to set the npc message panel object in the inspector?");
            return;
        }
        if(_npcNameObject == null)
        {
            Debug.Log("DialogueViewController::DisplayNode called with unset npc name object. Have you forgotten to set the npc name object in the inspector?");
            return;
        }
        if(_messagePanel == null)
        {
            Debug.Log("DialogueViewController::DisplayNode called with unset message panel object. Have you forgotten to set the message panel object in the inspector?");
            return;
        }
        if(_answersPanel == null)
        {
            Debug.Log("DialogueViewController::DisplayNode called with unset answers panel object. Have you forgotten to set the answers panel object in the inspector?");
            return;
        }
    
        //============== SCROLLUP

        _scroll1.verticalNormalizedPosition = 1;
        // Both scroll views are reset to the top (normalized 1) so a new text is shown from its
        // beginning.
        _scroll2.verticalNormalizedPosition = 1;

        //============== SHOW CURRENT NPC
        if (!(SceneManager.GetActiveScene().name == "tutorial") && !(SceneManager.GetActiveScene().name == "room_module1_scenario1")) {
            _currentNpcNameText.text = _dialogueMgr.GetCurrentDisplayNameOfCurrentNode();
        } else {
            _currentNpcNameText.text = _dialogueMgr.GetCurrentDisplayNameOfCurrentNode();
        }

        //============== DELETE PREVIOUS MESSAGES
        foreach (Transform item in _messagePanel.GetComponentsInChildren<Transform>(true))
        {
            // GetComponentsInChildren with true returns inactive children and the panel's own
            // Transform as well; the panel itself is skipped so only old messages are destroyed.
            if (item != _messagePanel.transform)
                Destroy(item.gameObject);
        }


        //============== GENERATE NEW MESSAGES
        string text = _dialogueMgr.GetCurrentTextContentOfCurrentNode().GetValue();
        // 'error' is the value of DialogueText's fallback content for a missing language, so it is
        // treated as no text, which hides the NPC panel below.
        if(text == "error") {
            text = "";
        }
        if(!string.IsNullOrEmpty(text))
        {
            _npcMessagePanel.SetActive(true);
            _npcNameObject.SetActive(true);
            // Each text piece becomes one text element and each info piece one or more buttons,
            // added in text order.
            List<DialogueTextPiece> textPieces = SplitTextPieces(text);
            for(int i = 0; i < textPieces.Count; i++) {
                if(textPieces[i].GetTextPieceType() == TextPieceType.text) {
                    //generate text field
                    GameObject newMessagePrefab = Instantiate(Resources.Load("DialogueManager/DialogueTextElement")) as GameObject;
                    TMP_Text newMessageText = newMessagePrefab.GetComponent<TMP_Text>();
                    // Line breaks are stripped, so the layout alone decides wrapping.
                    newMessageText.text = RemoveCRLFFromString(textPieces[i].GetText());
                    newMessagePrefab.transform.SetParent(_messagePanel.transform); // set parent to the message panel
                    newMessagePrefab.transform.localScale = new Vector3(1, 1, 1);
                    newMessagePrefab.transform.localPosition = new Vector3(0, 0, 0);
                    newMessagePrefab.transform.localEulerAngles = new Vector3(0, 0, 0);
                } else {
                    //generate button
                    string[] splitText = textPieces[i].GetText().Split(char.Parse("|"),System.StringSplitOptions.None);
                    // An info piece must hold exactly one '|': the part before it is the button
                    // label and the part after it a space-separated list of keys, one button per
                    // key. E.g. 'Label|key1 key2' makes two buttons, both labelled 'Label', with
                    // keys key1 and key2.
                    if(splitText.GetLength(0) == 2){
                        
                        string[] keywords = splitText[1].Split(' ', System.StringSplitOptions.None);
                        foreach(string key in keywords) {
                                GameObject newMessagePrefab = Instantiate(Resources.Load("DialogueManager/DialogueButtonElement")) as GameObject;
                                DialogueButtonElement el = newMessagePrefab.GetComponent<DialogueButtonElement>();
                                Text newMessageText = newMessagePrefab.GetComponent<Text>();

                                // Info buttons start non-interactable; each is stored with its
                                // keyword so ReactToLearnedInformation can turn it into text later.
                                el.SetInteractable(false);
                                el.SetKey(key);
                                newMessageText.text = splitText[0];

                                newMessagePrefab.transform.SetParent(_messagePanel.transform); // set parent to the message panel
                                newMessagePrefab.transform.localScale = new Vector3(1, 1, 1);

                                newMessagePrefab.transform.localPosition = new Vector3(0, 0, 0);
                                newMessagePrefab.transform.localEulerAngles = new Vector3(0, 0, 0);
                                _generatedInformationButtons.Add(el);
                        }
                    } else {
                        // No '|' or more than one gives a single non-interactable ERROR button,
                        // which is still tracked but never gets a key.
                        GameObject newMessagePrefab = Instantiate(Resources.Load("DialogueManager/DialogueButtonElement")) as GameObject;
                        DialogueButtonElement el = newMessagePrefab.GetComponent<DialogueButtonElement>();
                        Text newMessageText = newMessagePrefab.GetComponent<Text>();
                        el.SetInteractable(false);
                        newMessageText.text = "ERROR";
                        Debug.Log("DialogueManager::DisplayNode() Detected wrong synthax for generating a handbook information. Generates Button with 'ERROR' as text instead.");
                        
                        newMessagePrefab.transform.SetParent(_messagePanel.transform); // set parent to the message panel
                        newMessagePrefab.transform.localScale = new Vector3(1, 1, 1);
                        newMessagePrefab.transform.localPosition = new Vector3(0, 0, 0);
                        newMessagePrefab.transform.localEulerAngles = new Vector3(0, 0, 0);    
                        _generatedInformationButtons.Add(el);
                    }
                    
                }
                
            }
            
            //handle voice recording
            if(_audioSource != null) {
                // Any clip still playing is stopped first; the path is loaded from Resources under
                // 'Audios/', and an empty path or missing clip leaves the source silent.
                string voiceFile = _dialogueMgr.GetVoiceFile();
                _audioSource.Stop();
                if(!string.IsNullOrEmpty(voiceFile)) {
                    Debug.Log("Voice File: " + voiceFile);
                    var soundAsset = Resources.Load<AudioClip>("Audios/" + voiceFile);
                    if (soundAsset != null){
                        _audioSource.clip = soundAsset;
                        _audioSource.Play();
                    } else {
                        Debug.Log("AudioVoiceManager::PlayKey called without finding file for key: " + voiceFile);
                    }
                }
            }
        } else {
            // With no text the NPC panel and name are hidden and voice playback stops.
            _npcMessagePanel.SetActive(false);
            _npcNameObject.SetActive(false);
            if(_audioSource != null) {
                _audioSource.Stop();
            }
        }

        //============== DELETE OLD ANSWERS
        foreach (Transform item in _answersPanel.GetComponentsInChildren<Transform>(true))
        {
            if (item != _answersPanel.transform)
                Destroy(item.gameObject);
        }

        //============== GENERATE NEW ANSWERS
        //show next button if there are more messages to go through
        //(GetTextCountOfCurrentNode - 1 because I'm comparing with the index not the count (index starts at 0 which is count of 1))
        if(_dialogueMgr._currentTextIndexInNode < _dialogueMgr.GetTextCountOfCurrentNode() - 1) {
            GameObject newAnswerPrefab = Instantiate(Resources.Load("DialogueManager/AnswerElement")) as GameObject;
            newAnswerPrefab.transform.SetParent(_answersPanel.transform); // set parent to the answers panel
            newAnswerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newAnswerPrefab.transform.localPosition = new Vector3(0, 0, 0);
            newAnswerPrefab.transform.localEulerAngles = new Vector3(0, 0, 0);
            var answScript = newAnswerPrefab.GetComponent<DialogueAnswerElement>();
            answScript.SetAnswerElementType(DialogueAnswerElementType.next);
        }
        //otherwise show connections or if no connections, end the dialogue
        else {
            Dictionary<int, DialogueConnection> connections = _dialogueMgr.GetConnectionsOfCurrentNode();
            // No connections means the node is final, so a single end button is offered.
            if(connections.Count == 0) {
                GameObject newAnswerPrefab = Instantiate(Resources.Load("DialogueManager/AnswerElement")) as GameObject;
                newAnswerPrefab.transform.SetParent(_answersPanel.transform); // set parent to the answers panel
                newAnswerPrefab.transform.localScale = new Vector3(1, 1, 1);
                newAnswerPrefab.transform.localPosition = new Vector3(0, 0, 0);
                newAnswerPrefab.transform.localEulerAngles = new Vector3(0, 0, 0);
                var answScript = newAnswerPrefab.GetComponent<DialogueAnswerElement>();
                answScript.SetAnswerElementType(DialogueAnswerElementType.end);


            } else {
                foreach(KeyValuePair<int, DialogueConnection> connection in connections) {
                    GameObject newAnswerPrefab = Instantiate(Resources.Load("DialogueManager/AnswerElement")) as GameObject;
                    newAnswerPrefab.transform.SetParent(_answersPanel.transform); // set parent to the answers panel
                    newAnswerPrefab.transform.localScale = new Vector3(1, 1, 1);
                    newAnswerPrefab.transform.localPosition = new Vector3(0, 0, 0);
                    newAnswerPrefab.transform.localEulerAngles = new Vector3(0, 0, 0);
                    var answScript = newAnswerPrefab.GetComponent<DialogueAnswerElement>();
                    answScript.SetAnswerElementType(DialogueAnswerElementType.connection);
                    // Each button keeps the connection together with its dictionary key.
                    answScript.AssignConnection(connection.Value, connection.Key);

                }
                // Forces the answers panel to lay out its new buttons within this frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)_answersPanel.transform);
            }
        }
    }

    /// <summary>
    /// The manager always applies the choice first; a nextNode of 0 then ends the dialogue, any
    /// other value redraws from the manager's new state.
    /// </summary>
    public void ChooseConnection(int index, int nextNode)
    {
        _dialogueMgr.ChooseConnection(index);
        if(nextNode == 0) {
            EndDialogue();
        } else {
            DisplayCurrentNode();
        }
    }

    /// <summary>
    /// Moves the manager to the next text of the current node, then redraws.
    /// </summary>
    public void AdvanceTexts()
    {
        _dialogueMgr.AdvanceTexts();
        DisplayCurrentNode();
    }

    public void EndDialogue()
    {
        // Does nothing while a ForceStartDialogue guard is active.
        if(!_ignoreNextEnd) {
            if(_dialogueObject == null)
            {
                Debug.Log("DialogueManager::ExitDialogue called with unset dialogue object. Have you forgotten to set the dialogue object in the inspector?");
                return;
            }
            Debug.Log("Disabling DialogueObject");
            _dialogueObject.SetActive(false);
            _dialogueHighlighter.UnHighlight();
            // Restores each hidden object to its remembered state, then clears the memory so the
            // next StartDialogue records afresh.
            for(int i = 0; i < _hideOnDialogueMemory.Count; i++) {
                _hideOnDialogue[i].SetActive(_hideOnDialogueMemory[i]);
            }
            _hideOnDialogueMemory.Clear();
            _dialogueMgr.EndDialogue();
            if(_scenarioManager != null) {
                // The played key is recorded before _currentDialogueKey is cleared below; the
                // other order would record an empty key.
                _scenarioManager.AddPlayedDialogue(_currentDialogueKey);
            }
            // The endDialogue event is started and then immediately ended.
            Singleton<EventManager>.Instance.StartEvent(GameEvent.endDialogue);
            Singleton<EventManager>.Instance.EndEvent(GameEvent.endDialogue);
            _currentDialogueKey = "";
            Singleton<GameManager>.Instance.SetIsInDialogue(false);
        }
    }
    
    public void ReactToLearnedInformation(string key) {
        List<DialogueButtonElement> buttonsToRemove = new List<DialogueButtonElement>();
        foreach(DialogueButtonElement button in _generatedInformationButtons) {
            if(button.GetKey() == key && button._text != null)// with recent changes, sometimes buttons get destroyed before removedInformation is sent, since they have been turned into Text -> _text is null.
            {
                button.BecomeTextElement();
                buttonsToRemove.Add(button);
            }
        }
        // Matching buttons are removed only after the loop, since removing from the list inside
        // the foreach would throw InvalidOperationException.
        for(int i = 0; i < buttonsToRemove.Count; i++) {
            _generatedInformationButtons.Remove(buttonsToRemove[i]);
        }
    }
    
    ///######################Some Static Helper Functions
    public static string RemoveCRLFFromString(string pString) {
        // Null gives an empty string; e.g. 'a\r\nb' becomes 'ab'.
        if (pString == null)
            return "";
        return pString.Replace("\n", "").Replace("\r", "");
    }
    
    /// <summary>
    /// Each '#' toggles between text and info mode, and in text mode a space ends a piece once the
    /// buffer is longer than five characters. E.g. 'Hello there #Label|key1 key2# done' gives text
    /// 'Hello there', info 'Label|key1 key2' and text ' done'; the space after 'Hello' is kept
    /// because the buffer then holds only five characters.
    /// </summary>
    private List<DialogueTextPiece> SplitTextPieces(string formattedText) {
        List<DialogueTextPiece> pieces = new List<DialogueTextPiece>();
        string textBuffer = "";
        TextPieceType currentType = TextPieceType.text;
        for(int i = 0; i < formattedText.Length; i++) {
            // Empty buffers are skipped, so '##' or a leading '#' adds no piece.
            if(formattedText[i] == char.Parse("#")) { //_information marker
                if(!string.IsNullOrEmpty(textBuffer)) // only add text-elements if they have any content
                    pieces.Add(new DialogueTextPiece(currentType, textBuffer));
                textBuffer = "";
                if(currentType == TextPieceType.text) {
                    currentType = TextPieceType.infoHelpful;
                } else {
                    currentType = TextPieceType.text;
                }
            } else if(textBuffer.Length > 5 && formattedText[i] == char.Parse(" ") ) {
                // Second Condition is to prevent linebreaks after something like "asdf. ". Adapted with a quick and dirty fix by checking textBuffer.Length if it is not something small like "asdf". But might cause problems.
                //also not working if the first piece is an info, since the first check in the next iteration fails and does nothing, changing the text type and generating the actual button
                if(!string.IsNullOrEmpty(textBuffer) && currentType == TextPieceType.text) { //handle space between text and button
                    // The space that ends a text piece is dropped and belongs to neither piece.
                    pieces.Add(new DialogueTextPiece(currentType, textBuffer));
                    textBuffer = "";
                } else {
                    // In info mode spaces are kept, so the key list after '|' stays whole.
                    textBuffer += " ";
                }
            } else {
                textBuffer += formattedText[i];
            }
        }
        // The leftover buffer keeps the current type, so an unclosed '#' turns the rest of the
        // text into an info piece.
        if(!string.IsNullOrEmpty(textBuffer))
            pieces.Add(new DialogueTextPiece(currentType, textBuffer));
        return pieces;
    }
}
