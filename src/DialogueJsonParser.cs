/*
 * Turns dialogue JSON text into the game's dialogue model using SimpleJSON. ParseDialogueData
 * reads a dialogue ID, a list of starting-node conditions and a list of nodes. Each node is built
 * from text entries and connections, and those in turn hold conditions and triggers. Every level
 * has its own private parser: it validates required keys and their JSON types, logs and returns
 * null at the first failure, and the calling level then logs, drops that element and carries on
 * with its siblings. Conditions and triggers are polymorphic: a type string is parsed into an
 * enum, and a switch hands the same JSON object to a type-specific parser, which checks the type
 * again before reading its own fields.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class has no fields. Every method works only on its arguments and on the output lists it is
/// given, apart from the LanguageManager lookup in ParseDialogueTextContent, so separate parses do
/// not share state.
/// </summary>
public static class DialogueJsonParser
{
    #region public interface

    /// <summary>
    /// Fills the three ref outputs from one dialogue JSON text. Outputs are written as parsing
    /// proceeds, so an early return keeps whatever was already set. For example, if "nodes" is
    /// missing, dialogueID is already assigned and startingNodeConditions already holds its parsed
    /// entries, while nodes stays as passed in. The lists are appended to, never cleared, and must
    /// be non-null because Add is called on them. There is no return value, so the caller can tell
    /// success from an early exit only by inspecting the outputs.
    /// </summary>
    public static void ParseDialogueData(string dialogueJsonFile, ref string dialogueID, ref List<DialogueNode> nodes, ref List<DialogueCondition> startingNodeConditions)
    {
        // A null or empty input returns before anything is assigned, leaving all three outputs
        // exactly as the caller passed them.
        if (string.IsNullOrEmpty(dialogueJsonFile))
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called with null or empty dialogue data file");
            return;
        }

        // A root that parses to a JSON null is rejected here. Any other root goes on to the key
        // lookups below, which then fail on their own if the keys are absent.
        JSONNode dialogueDataNode = JSON.Parse(dialogueJsonFile);
        if (dialogueDataNode.IsNull)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called and received null or invalid JSON for dialogue data file.");
            return;
        }

        // In SimpleJSON, looking up an absent key yields a node that compares equal to null, and
        // so does a JSON null value. That is why every lookup in this class is followed by an ==
        // null test rather than a try/catch.
        JSONNode dialogueIDNode = dialogueDataNode["dialogueID"];
        if (dialogueIDNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called and did not find dialogueID in json data.");
            return;
        }
        // IsString requires a quoted JSON string. A bare number such as 42 is rejected here rather
        // than being converted to text.
        if (!dialogueIDNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called and did  find dialogueID in json data but its not a string.");
            return;
        }

        // Implicit node-to-string conversion. It is assigned before the condition and node
        // sections are validated, so the ID survives even if a later section aborts the parse.
        dialogueID = dialogueIDNode;

        //construct node conditions
        JSONNode conditionsArrayNode = dialogueDataNode["startingNodeConditions"];
        if (conditionsArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called and did not find startingNodeConditions node in json data.");
            return;
        }
        if (!conditionsArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called and did  find startingNodeConditions node in json data but its not an array.");
            return;
        }

        JSONArray startingNodeConditionsArray = conditionsArrayNode.AsArray;
        // Each condition is parsed on its own. For example, with three entries where the second
        // lacks "conditionType", two conditions are appended and one failure is logged. The shared
        // dispatcher accepts any of its six condition kinds, so nothing restricts this list to the
        // starting-node kinds.
        for (int startingNodeConditionIndex = 0; startingNodeConditionIndex < startingNodeConditionsArray.Count; startingNodeConditionIndex++)
        {
            DialogueCondition parsedStartingNodeCondition = ParseDialogueCondition(startingNodeConditionsArray[startingNodeConditionIndex]);
            if (parsedStartingNodeCondition != null)
            {
                startingNodeConditions.Add(parsedStartingNodeCondition);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueData called, parses the node array and tried to add a new startingNodeCondition but ParseDialogueCondition returned null.");
            }
        }


        //construct nodes
        JSONNode nodeArrayNode = dialogueDataNode["nodes"];
        // This key is checked only after the condition loop has run, so a file without "nodes"
        // still appends all of its valid starting conditions.
        if (nodeArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called and did not find nodes node in json data.");
            return;
        }
        if (!nodeArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueData called and did  find nodes node in json data but its not an array.");
            return;
        }

        JSONArray nodesArray = nodeArrayNode.AsArray;
        for (int nodesIndex = 0; nodesIndex < nodesArray.Count; nodesIndex++)
        {
            // Same skip-on-null policy as the conditions: a node missing any required key is
            // dropped while its siblings are kept. Connections elsewhere can therefore name a
            // nextNode ID that was never added to this list.
            DialogueNode parsedNode = ParseDialogueNode(nodesArray[nodesIndex]);
            if (parsedNode != null)
            {
                nodes.Add(parsedNode);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueData called, parses the node array and tried to add a new Dialogue node but ParseDialogueNode returned null.");
            }
        }

        return;
    }
    #endregion public interface

    #region dialogue parsing
    /// <summary>
    /// Builds one node from "nodeID", "texts", "connections" and "databaseID", read in that order.
    /// A missing or wrongly typed key at any of these steps returns null, which ParseDialogueData
    /// logs and skips. The inner arrays follow a softer rule: bad entries are dropped one by one,
    /// and the node is still built even when its texts array ends up empty.
    /// </summary>
    private static DialogueNode ParseDialogueNode(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called with null dataNode");
            return null;
        }

        // These lists are filled in place by the loops below and are handed directly to the
        // DialogueNode constructor.
        List<DialogueText> texts = new List<DialogueText>();
        List<DialogueConnection> connections = new List<DialogueConnection>();

        JSONNode nodeIDNode = dataNode["nodeID"];
        if (nodeIDNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did not find nodeID in json data.");
            return null;
        }
        // IsNumber also accepts fractional JSON numbers. AsInt then converts them to an int
        // instead of failing, so a nodeID of 3.5 is not rejected here.
        if (!nodeIDNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did  find nodeID in json data but its not a number.");
            return null;
        }
        int nodeID = nodeIDNode.AsInt;

        JSONNode textsArrayNode = dataNode["texts"];
        if (textsArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did not find texts node in json data.");
            return null;
        }
        if (!textsArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did  find texts node in json data but its not an array.");
            return null;
        }

        JSONArray textsArray = textsArrayNode.AsArray;
        for (int textsIndex = 0; textsIndex < textsArray.Count; textsIndex++)
        {
            // A text entry that fails any of its own checks comes back as null and is left out.
            // The remaining entries keep their relative order from the JSON array.
            DialogueText parsedText = ParseDialogueText(textsArray[textsIndex]);
            if (parsedText != null)
            {
                texts.Add(parsedText);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueNode called, parses the text array and tried to add a new Dialogue text but ParseDialogueText returned null.");
            }
        }
        // This only logs. Unlike the name and text-content checks in ParseDialogueText, an empty
        // result here does not abort, and the node is built with zero texts.
        if (texts.Count == 0)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and has 0 texts after parsing the texts array. This is not supposed to happen.");
        }

        // Connections are required as a key but may be an empty array; a node with no connections
        // is still returned.
        JSONNode connectionsArrayNode = dataNode["connections"];
        if (connectionsArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did not find connections node in json data.");
            return null;
        }
        if (!connectionsArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did  find connections node in json data but its not an array.");
            return null;
        }

        JSONArray connectionsArray = connectionsArrayNode.AsArray;
        for (int connectionsIndex = 0; connectionsIndex < connectionsArray.Count; connectionsIndex++)
        {
            // Each connection is parsed independently. A connection that fails is dropped, and the
            // node keeps its other connections in their original order.
            DialogueConnection parsedConnection = ParseDialogueConnection(connectionsArray[connectionsIndex]);
            if (parsedConnection != null)
            {
                connections.Add(parsedConnection);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueNode called, parses the connections array and tried to add a new Dialogue connection but ParseDialogueConnection returned null.");
                // Writes the raw JSON of the rejected connection after the generic message, so the
                // offending entry can be found in the source data.
                Debug.Log(connectionsArray[connectionsIndex].ToString());

            }
        }

        // databaseID is read last, so a node that lacks it is rejected only after all of its texts
        // and connections have already been parsed and then discarded.
        JSONNode nodeDatabaseIDNode = dataNode["databaseID"];
        if (nodeDatabaseIDNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did not find databaseIDNode Node in json data.");
            return null;
        }
        if (!nodeDatabaseIDNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNode called and did find databaseIDNode node in json data but its not a number.");
            return null;
        }
        int databaseID = nodeDatabaseIDNode.AsInt;

        return new DialogueNode(nodeID, texts, connections, databaseID);
    }

    /// <summary>
    /// Builds one text entry from four arrays: "name" (language/content pairs), "avatars",
    /// "textContent" and "triggers". The names and text contents must each keep at least one valid
    /// entry, or null is returned. Avatars and triggers may end up empty. The constructor takes
    /// avatars first and names second, which is not the order they are read in.
    /// </summary>
    private static DialogueText ParseDialogueText(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called with null dataNode");
            return null;
        }

        // Target-typed new. Each list starts empty and is filled only by its matching loop below.
        List<LanguageData> parsedNames = new();
        List<DialogueAvatar> avatars = new();
        List<DialogueTextContent> texts = new();
        List<DialogueTrigger> triggers = new();

        JSONNode namesNode = dataNode["name"];
        if (namesNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did not find namesNode in json data.");
            return null;
        }
        if (!namesNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did  find namesNode in json data but its not an array.");
            return null;
        }

        JSONArray namesArray = namesNode.AsArray;
        // Each name entry is an object with "key" for the language and "value" for the content.
        // Connection button texts use "languageID" and "textContent" instead, so the two shapes
        // are not interchangeable.
        for (int i = 0; i < namesArray.Count; i++)
        {
            JSONNode nameLanguageDataNode = namesArray[i];

            // Implicit string conversion. A missing key converts to null, which the IsNullOrEmpty
            // tests below treat as invalid.
            string language = nameLanguageDataNode["key"];
            string content = nameLanguageDataNode["value"];

            // A bad entry is skipped with continue and its index is logged. For example, entries
            // [valid, no key, valid] give two names and a log line for index 1.
            if (string.IsNullOrEmpty(language))
            {
                Debug.Log("DialogueJsonParser::ParseDialogueText called and found language array with empty language key at index " + i.ToString());
                continue;
            }
            if (string.IsNullOrEmpty(content))
            {
                Debug.Log("DialogueJsonParser::ParseDialogueText called and found language array with empty language value at index " + i.ToString());
                continue;
            }

            LanguageData parsedName = new LanguageData(language, content);
            parsedNames.Add(parsedName);
        }
        // Unlike empty avatars or triggers, an empty name list is fatal for this text entry.
        if (parsedNames.Count == 0)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and has 0 names after parsing the names array. This is not supposed to happen.");
            return null;
        }

        JSONNode avatarsNode = dataNode["avatars"];
        if (avatarsNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did not find avatarsNode in json data.");
            return null;
        }
        if (!avatarsNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did  find avatarsNode in json data but its not an array.");
            return null;
        }

        JSONArray avatarsArray = avatarsNode.AsArray;
        for (int avatarsIndex = 0; avatarsIndex < avatarsArray.Count; avatarsIndex++)
        {
            // An avatar failure only drops that avatar, so an empty or fully invalid avatars array
            // still yields a text entry.
            DialogueAvatar parsedAvatar = ParseDialogueAvatar(avatarsArray[avatarsIndex]);
            if (parsedAvatar != null)
            {
                avatars.Add(parsedAvatar);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueText called, parses the avatar array and tried to add a new avatar but ParseDialogueAvatar returned null.");
            }
        }

        // Here "textContent" is an array of content objects, while inside each content object the
        // same key names a plain string.
        JSONNode textNode = dataNode["textContent"];
        if (textNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did not find textContentNode in json data.");
            return null;
        }
        if (!textNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did  find textContentNode in json data but its not an array.");
            return null;
        }

        JSONArray textContentsArray = textNode.AsArray;
        for (int textContentsArrayIndex = 0; textContentsArrayIndex < textContentsArray.Count; textContentsArrayIndex++)
        {
            // Each content object is checked for language, text and voice file. Entries that fail
            // are skipped; the rest keep their JSON order.
            DialogueTextContent parsedTextContent = ParseDialogueTextContent(textContentsArray[textContentsArrayIndex]);
            if (parsedTextContent != null)
            {
                texts.Add(parsedTextContent);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueText called, parses the text content array and tried to add a new text content but ParseDialogueTextContent returned null.");
            }
        }
        // At least one content object must survive. For example, two entries that both have an
        // empty languageID leave zero, and the whole text entry is rejected.
        if (texts.Count == 0)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and has 0 text contents after parsing the text content array. This is not supposed to happen.");
            return null;
        }

        // Triggers are required as a key but may be an empty array.
        JSONNode triggersArrayNode = dataNode["triggers"];
        if (triggersArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did not find triggersNode in json data.");
            return null;
        }
        if (!triggersArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueText called and did  find triggersNode in json data but its not an array.");
            return null;
        }

        JSONArray triggersArray = triggersArrayNode.AsArray;
        for (int triggersIndex = 0; triggersIndex < triggersArray.Count; triggersIndex++)
        {
            // Each trigger goes through the type dispatcher in ParseDialogueTrigger. An unknown or
            // malformed trigger is dropped without affecting the text entry.
            DialogueTrigger parsedTrigger = ParseDialogueTrigger(triggersArray[triggersIndex]);
            if (parsedTrigger != null)
            {
                triggers.Add(parsedTrigger);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueText called, parses the triggers array and tried to add a new Dialogue trigger but ParseDialogueTrigger returned null.");
            }
        }

        return new DialogueText(avatars, parsedNames, texts, triggers);
    }

    /// <summary>
    /// Builds an avatar from "id", "isGreyedOut", "posX" and "posY". All four are required, and any
    /// failure returns null, which ParseDialogueText logs and skips.
    /// </summary>
    private static DialogueAvatar ParseDialogueAvatar(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called with null dataNode");
            return null;
        }

        string avatarID;
        // These starting values are placeholders; every path that reaches the constructor has
        // overwritten them from the JSON.
        bool avatarGreyedOut = false;
        float avatarPositionX = 0, avatarPositionY = 0;

        JSONNode idNode = dataNode["id"];
        if (idNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did not find id Node in json data.");
            return null;
        }
        if (!idNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did find id node in json data but its not a string.");
            return null;
        }
        avatarID = idNode;
        // A quoted empty string passes IsString, so this extra test is what rejects "" as an
        // avatar ID.
        if (string.IsNullOrEmpty(avatarID))
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called, found an avatar ID but the resulting string is null or empty.");
            return null;
        }

        JSONNode grayedOutNode = dataNode["isGreyedOut"];
        if (grayedOutNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did not find isGreyedOut Node in json data.");
            return null;
        }
        // IsBoolean requires a JSON true or false literal. The string "true" fails this check.
        if (!grayedOutNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did find isGreyedOut node in json data but its not a bool.");
            return null;
        }
        avatarGreyedOut = grayedOutNode.AsBool;

        JSONNode posXNode = dataNode["posX"];
        if (posXNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did not find posX Node in json data.");
            return null;
        }
        if (!posXNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did find posX node in json data but its not a float.");
            return null;
        }
        // posX and posY accept both integers and fractions; AsFloat yields single precision.
        avatarPositionX = posXNode.AsFloat;

        JSONNode posYNode = dataNode["posY"];
        if (posYNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did not find posY Node in json data.");
            return null;
        }
        if (!posYNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called and did find posY node in json data but its not a float.");
            return null;
        }
        avatarPositionY = posYNode.AsFloat;

        // The argument order is id, x, y, greyed-out, which differs from the order the fields are
        // read in.
        return new DialogueAvatar(avatarID, avatarPositionX, avatarPositionY, avatarGreyedOut);
    }

    /// <summary>
    /// Builds one localized line from "languageID", "textContent" and "voiceFile", all of which
    /// must be JSON strings. Only the language must also be non-empty. An unknown language code, an
    /// empty text or an empty voice file is logged or accepted, and a content object is still
    /// produced.
    /// </summary>
    private static DialogueTextContent ParseDialogueTextContent(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueAvatar called with null dataNode");
            return null;
        }

        string language, textContent, voiceFile;

        JSONNode languageNode = dataNode["languageID"];
        if (languageNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called and did not find language Node in json data.");
            return null;
        }
        if (!languageNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called and did find language node in json data but its not a string.");
            return null;
        }
        language = languageNode;
        if (string.IsNullOrEmpty(language))
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called, found an language ID but the resulting string is null or empty.");
            return null;
        }
        // LanguageManager.Instance must exist at parse time because it is dereferenced without a
        // check. An unrecognised short code only logs; the content is kept with that code.
        if (!LanguageManager.Instance.IsLanguageShortAvailable(language))
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called, found an language ID but the language manager doesn't know any language with the short " + language + ".");
        }

        JSONNode textContentNode = dataNode["textContent"];
        if (textContentNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called and did not find textContent Node in json data.");
            return null;
        }
        if (!textContentNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called and did find textContent node in json data but its not a string.");
            return null;
        }
        // There is no emptiness test here, so "" is accepted as text content.
        textContent = textContentNode;

        JSONNode voiceFileNode = dataNode["voiceFile"];
        if (voiceFileNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called and did not find voiceFile Node in json data.");
            return null;
        }
        if (!voiceFileNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called and did find voiceFile node in json data but its not a string.");
            return null;
        }
        voiceFile = voiceFileNode;
        // This only logs; an empty voice file name is still passed to the constructor.
        if (string.IsNullOrEmpty(voiceFile))
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTextContent called, found an voice file but the resulting string is null or empty.");
        }

        return new DialogueTextContent(language, textContent, voiceFile);
    }

    /// <summary>
    /// Builds one connection from "nextNode", "texts", "enabled", "conditions", "triggers" and
    /// "databaseID", read in that order. A missing or wrongly typed key at any step returns null.
    /// nextNode is stored as parsed, with no check that a node with that ID exists.
    /// </summary>
    private static DialogueConnection ParseDialogueConnection(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called with null dataNode");
            return null;
        }

        int nextNode;
        List<LanguageData> buttonTexts = new List<LanguageData>();
        // This default is always replaced, because a missing "enabled" key makes the method return
        // null before the constructor is reached.
        bool enabled = true;
        List<DialogueCondition> conditions = new List<DialogueCondition>();
        List<DialogueTrigger> triggers = new List<DialogueTrigger>();

        JSONNode nextNodeNode = dataNode["nextNode"];
        if (nextNodeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did not find nextNode Node in json data.");
            return null;
        }
        if (!nextNodeNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did find nextNode node in json data but its not a number.");
            return null;
        }
        nextNode = nextNodeNode.AsInt;

        JSONNode textsArrayNode = dataNode["texts"];
        if (textsArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did not find button in json data.");
            return null;
        }
        if (!textsArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did  find button in json data but its not an array.");
            return null;
        }

        JSONArray textArray = textsArrayNode.AsArray;
        // Button text entries use "languageID" and "textContent", the same keys as content
        // objects, but they are stored as LanguageData pairs. No other keys in these entries are
        // read.
        for (int parsedIndex = 0; parsedIndex < textArray.Count; parsedIndex++)
        {
            var languageDataJSON = textArray[parsedIndex];
            string language = languageDataJSON["languageID"];
            string content = languageDataJSON["textContent"];

            if (string.IsNullOrEmpty(language))
            {
                Debug.Log("DialogueJsonParser::ParseDialogueConnection called and found language array with empty language key at index " + parsedIndex.ToString());
                continue;
            }
            if (string.IsNullOrEmpty(content))
            {
                Debug.Log("DialogueJsonParser::ParseDialogueConnection called and found language array with empty language value at index " + parsedIndex.ToString());
                continue;
            }

            // The pair is built only after both strings passed the checks, so an entry with an
            // empty language or content never reaches the list.
            LanguageData parsedButtonText = new LanguageData(language, content);
            buttonTexts.Add(parsedButtonText);
        }
        // At least one button text must survive. For example, an empty texts array returns null
        // even if every other key of the connection is valid.
        if (buttonTexts.Count == 0)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and has 0 texts after parsing the texts array. This is not supposed to happen.");
            return null;
        }

        JSONNode enabledNode = dataNode["enabled"];
        if (enabledNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did not find enabledNode Node in json data.");
            return null;
        }
        if (!enabledNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did find enabledNode node in json data but its not a bool.");
            return null;
        }
        enabled = enabledNode.AsBool;

        // Conditions go through the shared ParseDialogueCondition dispatcher, so the starting-node
        // condition kinds are accepted here as well.
        JSONNode conditionsArrayNode = dataNode["conditions"];
        if (conditionsArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did not find conditionsNode in json data.");
            return null;
        }
        if (!conditionsArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did  find conditionsNode in json data but its not an array.");
            return null;
        }

        JSONArray conditionsArray = conditionsArrayNode.AsArray;
        for (int conditionsIndex = 0; conditionsIndex < conditionsArray.Count; conditionsIndex++)
        {
            // A failed condition is dropped and the rest are kept, so a connection can end up with
            // fewer conditions than its JSON lists.
            DialogueCondition parsedCondition = ParseDialogueCondition(conditionsArray[conditionsIndex]);
            if (parsedCondition != null)
            {
                conditions.Add(parsedCondition);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueConnection called, parses the triggers array and tried to add a new Dialogue trigger but ParseDialogueTrigger returned null.");
            }
        }

        JSONNode triggersArrayNode = dataNode["triggers"];
        if (triggersArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did not find triggersNode in json data.");
            return null;
        }
        if (!triggersArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did  find triggersNode in json data but its not an array.");

            return null;
        }

        JSONArray triggersArray = triggersArrayNode.AsArray;
        for (int triggersIndex = 0; triggersIndex < triggersArray.Count; triggersIndex++)
        {
            // Rejected trigger entries are logged along with their raw JSON and skipped.
            DialogueTrigger parsedTrigger = ParseDialogueTrigger(triggersArray[triggersIndex]);
            if (parsedTrigger != null)
            {
                triggers.Add(parsedTrigger);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueConnection called, parses the triggers array and tried to add a new Dialogue trigger but ParseDialogueTrigger returned null.");
                Debug.Log(triggersArray[triggersIndex].ToString());
            }
        }

        // As in ParseDialogueNode, databaseID is checked last, after the nested lists have been
        // parsed.
        JSONNode nodeDatabaseIDNode = dataNode["databaseID"];
        if (nodeDatabaseIDNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did not find databaseIDNode Node in json data.");
            return null;
        }
        if (!nodeDatabaseIDNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnection called and did find databaseIDNode node in json data but its not a number.");
            return null;
        }
        int databaseID = nodeDatabaseIDNode.AsInt;

        return new DialogueConnection(nextNode, buttonTexts, enabled, conditions, triggers, databaseID);
    }

    /// <summary>
    /// Reads the fields every trigger shares, "enabled" and "triggerConditions", then
    /// "triggerType", and passes the same JSON object plus the parsed values to the matching
    /// subtype parser. Failing conditions are dropped one by one. A missing enabled flag,
    /// conditions array or type returns null, and so does any type without a handler.
    /// </summary>
    private static DialogueTrigger ParseDialogueTrigger(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger called with null dataNode");
            return null;
        }

        bool enabled;
        List<DialogueCondition> conditions = new List<DialogueCondition>();
        DialogueTriggerType triggerType;

        JSONNode enabledNode = dataNode["enabled"];
        if (enabledNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger called and did not find enabled in json data.");
            return null;
        }
        if (!enabledNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger called and did find enabled node in json data but its not a bool.");
            return null;
        }
        enabled = enabledNode.AsBool;

        JSONNode conditionsArrayNode = dataNode["triggerConditions"];
        if (conditionsArrayNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger called and did not find triggerConditions in json data.");
            return null;
        }
        if (!conditionsArrayNode.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger called and did find triggerConditions node in json data but its not an array.");
            return null;
        }

        JSONArray conditionsArray = conditionsArrayNode.AsArray;
        for (int conditionsIndex = 0; conditionsIndex < conditionsArray.Count; conditionsIndex++)
        {
            DialogueCondition parsedCondition = ParseDialogueCondition(conditionsArray[conditionsIndex]);
            if (parsedCondition != null)
            {
                conditions.Add(parsedCondition);
            }
            else
            {
                Debug.Log("DialogueJsonParser::ParseDialogueTrigger called, parses the triggerConditionss array and tried to add a new Dialogue trigger but ParseDialogueTrigger returned null.");
            }
        }

        JSONNode triggerTypeNode = dataNode["triggerType"];
        if (triggerTypeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger called and did not find triggerTypeNode in json data.");
            return null;
        }
        if (!triggerTypeNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger called and did find triggerTypeNode in json data but its not a string.");
            return null;
        }
        // Enum.Parse without ignoreCase is case-sensitive, so "GameEvent" does not match
        // gameEvent. An undefined name throws ArgumentException, which is caught here. A numeric
        // string is accepted by Enum.Parse and becomes the enum value with that number.
        try
        {
            triggerType = (DialogueTriggerType)System.Enum.Parse(typeof(DialogueTriggerType), triggerTypeNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTrigger found a trigger type that is unknown: " + (string)triggerTypeNode);
            return null;
        }

        // Each subtype parser re-reads and re-checks triggerType, so it rejects a node of the
        // wrong kind even when called on its own.
        switch (triggerType)
        {
            case DialogueTriggerType.gameStateVariable:
                return ParseDialogueTriggerGameStateVariable(dataNode, enabled, conditions);
            case DialogueTriggerType.gameStateCounter:
                return ParseDialogueTriggerGameStateCounter(dataNode, enabled, conditions);
            case DialogueTriggerType.gameEvent:
                return ParseDialogueTriggerGameEvent(dataNode, enabled, conditions);
            // This branch is reached by any parsed DialogueTriggerType value other than the three
            // handled ones.
            default:
                Debug.Log("DialogueJsonParser::ParseDialogueTrigger found a trigger type that is not implemented: " + triggerType.ToString());
                return null;
        }
    }

    /// <summary>
    /// Reads the trigger type again and requires gameStateVariable, then reads "variableName" as a
    /// GameStateVariable name and "variableValue" as a JSON boolean. enabled and conditions come
    /// already parsed from ParseDialogueTrigger and are passed through unchanged.
    /// </summary>
    private static DialogueTriggerGameStateVariable ParseDialogueTriggerGameStateVariable(JSONNode dataNode, bool enabled, List<DialogueCondition> conditions)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called with null dataNode");
            return null;
        }

        DialogueTriggerType triggerType;
        GameStateVariable variableID;
        bool variableState = false;

        JSONNode triggerTypeNode = dataNode["triggerType"];
        if (triggerTypeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called and did not find triggerTypeNode in json data.");
            return null;
        }
        if (!triggerTypeNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called and did find triggerTypeNode in json data but its not a string.");
            return null;
        }
        try
        {
            triggerType = (DialogueTriggerType)System.Enum.Parse(typeof(DialogueTriggerType), triggerTypeNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable found a trigger type that is unknown: " + (string)triggerTypeNode);
            return null;
        }
        // The type was already checked by the caller; checking it here again keeps the method
        // correct if it is ever called outside the dispatcher.
        if (triggerType != DialogueTriggerType.gameStateVariable)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called with a node where the trigger type is not GSV.");
            return null;
        }

        JSONNode variableNameNode = dataNode["variableName"];
        if (variableNameNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called and did not find variableNode in json data.");
            return null;
        }
        if (!variableNameNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called and did find variableNode in json data but its not a string.");
            return null;
        }
        // This is the same case-sensitive lookup. A name that is not a GameStateVariable member
        // returns null, and the caller drops the trigger.
        try
        {
            variableID = (GameStateVariable)System.Enum.Parse(typeof(GameStateVariable), variableNameNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable found a variable is unknown: " + (string)variableNameNode);
            return null;
        }

        JSONNode variableValueNode = dataNode["variableValue"];
        if (variableValueNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called and did not find valueNode in json data.");
            return null;
        }
        if (!variableValueNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateVariable called and did find valueNode in json data but its not a bool.");
            return null;
        }
        // The trigger's key is "variableValue", whereas the matching conditions read
        // "variableState".
        variableState = variableValueNode.AsBool;

        return new DialogueTriggerGameStateVariable(variableID, variableState, enabled, conditions);
    }

    /// <summary>
    /// Same pattern for counters: the type must be gameStateCounter, "counterName" must name a
    /// GameStateCounter member, and "counterChange" is a JSON number converted with AsInt. Nothing
    /// limits the sign or size of the change.
    /// </summary>
    private static DialogueTriggerGameStateCounter ParseDialogueTriggerGameStateCounter(JSONNode dataNode, bool enabled, List<DialogueCondition> conditions)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called with null dataNode");
            return null;
        }

        DialogueTriggerType triggerType;
        GameStateCounter counterID;
        int counterChange;

        JSONNode triggerTypeNode = dataNode["triggerType"];
        if (triggerTypeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called and did not find triggerTypeNode in json data.");
            return null;
        }
        if (!triggerTypeNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called and did find triggerTypeNode in json data but its not a string.");
            return null;
        }
        try
        {
            triggerType = (DialogueTriggerType)System.Enum.Parse(typeof(DialogueTriggerType), triggerTypeNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter found a trigger type that is unknown: " + (string)triggerTypeNode);
            return null;
        }
        // This guards against a node whose triggerType parsed successfully but names another kind.
        if (triggerType != DialogueTriggerType.gameStateCounter)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called with a node where the trigger type is not GSC.");
            return null;
        }

        JSONNode counterNameNode = dataNode["counterName"];
        if (counterNameNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called and did not find counterNode in json data.");
            return null;
        }
        if (!counterNameNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called and did find counterNode in json data but its not a string.");
            return null;
        }
        try
        {
            counterID = (GameStateCounter)System.Enum.Parse(typeof(GameStateCounter), counterNameNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter found a count that is unknown: " + (string)counterNameNode);
            return null;
        }

        JSONNode counterChangeNode = dataNode["counterChange"];
        if (counterChangeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called and did not find counterChangeNode in json data.");
            return null;
        }
        if (!counterChangeNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameStateCounter called and did find counterChangeNode in json data but its not a number.");
            return null;
        }
        // For example, a counterChange of -2 gives -2, and 1.5 passes IsNumber and is converted to
        // an int by AsInt.
        counterChange = counterChangeNode.AsInt;

        return new DialogueTriggerGameStateCounter(counterID, counterChange, enabled, conditions);
    }

    /// <summary>
    /// Same pattern for events: the type must be gameEvent and "eventName" must name a GameEvent
    /// member. No other event-specific keys are read.
    /// </summary>
    private static DialogueTriggerGameEvent ParseDialogueTriggerGameEvent(JSONNode dataNode, bool enabled, List<DialogueCondition> conditions)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent called with null dataNode");
            return null;
        }

        DialogueTriggerType triggerType;
        GameEvent eventID;

        JSONNode triggerTypeNode = dataNode["triggerType"];
        if (triggerTypeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent called and did not find triggerTypeNode in json data.");
            return null;
        }
        if (!triggerTypeNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent called and did find triggerTypeNode in json data but its not a string.");
            return null;
        }
        try
        {
            triggerType = (DialogueTriggerType)System.Enum.Parse(typeof(DialogueTriggerType), triggerTypeNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent found a trigger type that is unknown: " + (string)triggerTypeNode);
            return null;
        }
        // A node that names another trigger kind is rejected before its eventName is looked at.
        if (triggerType != DialogueTriggerType.gameEvent)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent called with a node where the trigger type is not Event.");
            return null;
        }

        JSONNode eventNameNode = dataNode["eventName"];
        if (eventNameNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent called and did not find counterNode in json data.");
            return null;
        }
        if (!eventNameNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent called and did find eventName in json data but its not a string.");
            return null;
        }
        try
        {
            eventID = (GameEvent)System.Enum.Parse(typeof(GameEvent), eventNameNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueTriggerGameEvent found an event that is unknown: " + (string)eventNameNode);
            return null;
        }

        // The second argument is the constant true, not a value taken from the JSON.
        return new DialogueTriggerGameEvent(eventID, true, enabled, conditions);
    }

    /// <summary>
    /// Dispatches one condition object, by its "conditionType" string, to one of six subtype
    /// parsers, each of which returns null on failure. It is used for starting-node conditions,
    /// connection conditions and trigger conditions alike.
    /// </summary>
    private static DialogueCondition ParseDialogueCondition(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionCondition called with null dataNode");
            return null;
        }

        // A missing, non-string or unknown type comes back as unset, which falls to the default
        // case and returns null.
        DialogueConditionType conditionType = GetConditionTypeFromDataNode(dataNode);
        switch (conditionType)
        {
            case DialogueConditionType.gameStateVariable:
                return ParseDialogueConditionGameStateVariable(dataNode);
            case DialogueConditionType.gameStateCounter:
                return ParseDialogueConditionGameStateCounter(dataNode);
            case DialogueConditionType.itemCondition:
                return ParseDialogueConditionItemPossession(dataNode);
            case DialogueConditionType.startingNodeGameStateVariable:
                return ParseDialogueConditionStartingNodeVariable(dataNode);
            case DialogueConditionType.startingNodeGameStateCounter:
                return ParseDialogueConditionStartingNodeCounter(dataNode);
            case DialogueConditionType.startingNodeItemCondition:
                return ParseDialogueConditionStartingNodeItemPossession(dataNode);
            default:
                Debug.Log("DialogueJsonParser::ParseDialogueConnectionCondition found a trigger type that is not implemented: " + conditionType.ToString());
                return null;
        }
    }

    /// <summary>
    /// Requires conditionType gameStateVariable, then reads "variableName" as a GameStateVariable
    /// name and "variableState" and "enabled" as JSON booleans. All three keys are required.
    /// </summary>
    private static DialogueConditionGameStateVariable ParseDialogueConditionGameStateVariable(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable called with null dataNode");
            return null;
        }

        // Re-reads the type so the method rejects a wrong node even when called outside the
        // dispatcher. Through GetConditionTypeFromDataNode, this also logs the node a second time.
        if (GetConditionTypeFromDataNode(dataNode) != DialogueConditionType.gameStateVariable)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionCondition called with a node where the condition type is not GSV.");
            return null;
        }

        GameStateVariable variableID;
        bool variableState, enabled;

        JSONNode variableNameNode = dataNode["variableName"];
        if (variableNameNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable called and did not find variableNameNode in json data.");
            return null;
        }
        if (!variableNameNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable called and did find variableNameNode in json data but its not a string.");
            return null;
        }
        try
        {
            variableID = (GameStateVariable)System.Enum.Parse(typeof(GameStateVariable), variableNameNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable found a game state variable is unknown: " + (string)variableNameNode);
            return null;
        }

        JSONNode variableStateNode = dataNode["variableState"];
        if (variableStateNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable called and did not find variableStateNode in json data.");
            return null;
        }
        if (!variableStateNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable called and did find variableStateNode in json data but its not a bool.");
            return null;
        }
        variableState = variableStateNode.AsBool;

        JSONNode enabledNode = dataNode["enabled"];
        if (enabledNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable called and did not find enabledNode in json data.");
            return null;
        }
        if (!enabledNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConnectionConditionGameStateVariable called and did find enabledNode in json data but its not a bool.");
            return null;
        }
        enabled = enabledNode.AsBool;

        return new DialogueConditionGameStateVariable(variableID, variableState, enabled);
    }

    /// <summary>
    /// Requires gameStateCounter, then reads "counterName" as a GameStateCounter name,
    /// "comparisonType" as a GSCConditionType name, "counterValue" as a number via AsInt, and
    /// "enabled". The comparison is only stored here, not evaluated.
    /// </summary>
    private static DialogueConditionGameStateCounter ParseDialogueConditionGameStateCounter(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called with null dataNode");
            return null;
        }

        // A counter node passed here with another condition type is turned away before any field
        // is read.
        if (GetConditionTypeFromDataNode(dataNode) != DialogueConditionType.gameStateCounter)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called with a node where the condition type is not GSC.");
            return null;
        }

        GameStateCounter counterID;
        GSCConditionType comparisonType;
        int comparisonValue;
        bool enabled;

        JSONNode counterNameNode = dataNode["counterName"];
        if (counterNameNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did not find counterNameNode in json data.");
            return null;
        }
        if (!counterNameNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did find counterNameNode in json data but its not a string.");
            return null;
        }
        try
        {
            counterID = (GameStateCounter)System.Enum.Parse(typeof(GameStateCounter), counterNameNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter found a game state counter is unknown: " + (string)counterNameNode);
            return null;
        }

        JSONNode comparisonTypeNode = dataNode["comparisonType"];
        if (comparisonTypeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did not find counterStateNode in json data.");
            return null;
        }
        if (!comparisonTypeNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did find counterStateNode in json data but its not a string.");
            return null;
        }
        try
        {
            // The comparison name must match a GSCConditionType member exactly, including case, or
            // the condition is dropped.
            comparisonType = (GSCConditionType)System.Enum.Parse(typeof(GSCConditionType), comparisonTypeNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter found a gscconditiontype is unknown: " + (string)comparisonTypeNode);
            return null;
        }

        JSONNode counterValueNode = dataNode["counterValue"];
        if (counterValueNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did not find counterValue in json data.");
            return null;
        }
        if (!counterValueNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did find counterValue in json data but its not a number.");
            return null;
        }
        // The JSON key is counterValue, but it is stored as the comparison value; for example,
        // counterValue 5 becomes comparisonValue 5.
        comparisonValue = counterValueNode.AsInt;

        JSONNode enabledNode = dataNode["enabled"];
        if (enabledNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did not find enabledNode in json data.");
            return null;
        }
        if (!enabledNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionGameStateCounter called and did find enabledNode in json data but its not a bool.");
            return null;
        }
        enabled = enabledNode.AsBool;

        return new DialogueConditionGameStateCounter(counterID, comparisonType, comparisonValue, enabled);
    }

    /// <summary>
    /// Requires itemCondition, then reads "itemID" as any string and "itemOwned" and "enabled" as
    /// JSON booleans. Unlike avatar IDs, an empty itemID is accepted.
    /// </summary>
    private static DialogueConditionItemPossession ParseDialogueConditionItemPossession(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called with null dataNode");
            return null;
        }

        if (GetConditionTypeFromDataNode(dataNode) != DialogueConditionType.itemCondition)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called with a node where the condition type is not item possession.");
            return null;
        }

        string itemID;
        bool itemOwned, enabled;

        JSONNode itemIDNode = dataNode["itemID"];
        if (itemIDNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called and did not find itemIDNode in json data.");
            return null;
        }
        if (!itemIDNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called and did find itemIDNode in json data but its not a string.");
            return null;
        }
        // The item ID is not looked up or checked against any item list here.
        itemID = itemIDNode;

        JSONNode itemOwnedNode = dataNode["itemOwned"];
        if (itemOwnedNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called and did not find itemOwnedNode in json data.");
            return null;
        }
        if (!itemOwnedNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called and did find itemOwnedNode in json data but its not a bool.");
            return null;
        }
        itemOwned = itemOwnedNode.AsBool;

        JSONNode enabledNode = dataNode["enabled"];
        if (enabledNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called and did not find enabledNode in json data.");
            return null;
        }
        if (!enabledNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionItemPossession called and did find enabledNode in json data but its not a bool.");
            return null;
        }
        enabled = enabledNode.AsBool;

        return new DialogueConditionItemPossession(itemID, itemOwned, enabled);
    }

    /// <summary>
    /// The starting-node variant of the variable condition. It reads variableName and variableState
    /// in the same way as ParseDialogueConditionGameStateVariable, but instead of "enabled" it
    /// takes a numeric "startingNode", which becomes the last constructor argument.
    /// </summary>
    private static DialogueConditionStartingNodeVariable ParseDialogueConditionStartingNodeVariable(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called with null dataNode");
            return null;
        }

        // Only the startingNodeGameStateVariable kind passes; the plain gameStateVariable kind is
        // rejected here.
        if (GetConditionTypeFromDataNode(dataNode) != DialogueConditionType.startingNodeGameStateVariable)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called with a node where the condition type is not starting node game state variable.");
            return null;
        }

        GameStateVariable variableID;
        bool variableState;
        int startingNode;

        JSONNode variableNameNode = dataNode["variableName"];
        if (variableNameNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called and did not find variableNameNode in json data.");
            return null;
        }
        if (!variableNameNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called and did find variableNameNode in json data but its not a string.");
            return null;
        }
        try
        {
            variableID = (GameStateVariable)System.Enum.Parse(typeof(GameStateVariable), variableNameNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable found a game state variable is unknown: " + (string)variableNameNode);
            return null;
        }

        JSONNode variableStateNode = dataNode["variableState"];
        if (variableStateNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called and did not find variableStateNode in json data.");
            return null;
        }
        if (!variableStateNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called and did find variableStateNode in json data but its not a bool.");
            return null;
        }
        variableState = variableStateNode.AsBool;

        // startingNode is a number whose value is not checked against the node IDs parsed in
        // ParseDialogueData.
        JSONNode startingNodeNode = dataNode["startingNode"];
        if (startingNodeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called and did not find startingNodeNode in json data.");
            return null;
        }
        if (!startingNodeNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeVariable called and did find enabledNode in json data but its not a number.");
            return null;
        }
        startingNode = startingNodeNode.AsInt;

        return new DialogueConditionStartingNodeVariable(variableID, variableState, startingNode);
    }

    /// <summary>
    /// The starting-node variant of the counter condition. It reads counterName, comparisonType and
    /// counterValue the same way as ParseDialogueConditionGameStateCounter, with "startingNode" in
    /// place of "enabled".
    /// </summary>
    private static DialogueConditionStartingNodeCounter ParseDialogueConditionStartingNodeCounter(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called with null dataNode");
            return null;
        }

        if (GetConditionTypeFromDataNode(dataNode) != DialogueConditionType.startingNodeGameStateCounter)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called with a node where the condition type is not starting node counter.");
            return null;
        }

        GameStateCounter counterID;
        GSCConditionType comparisonType;
        int comparisonValue, startingNode;

        JSONNode counterNameNode = dataNode["counterName"];
        if (counterNameNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did not find counterNameNode in json data.");
            return null;
        }
        if (!counterNameNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did find counterNameNode in json data but its not a string.");
            return null;
        }
        try
        {
            counterID = (GameStateCounter)System.Enum.Parse(typeof(GameStateCounter), counterNameNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter found a game state counter is unknown: " + (string)counterNameNode);
            return null;
        }

        JSONNode comparisonTypeNode = dataNode["comparisonType"];
        if (comparisonTypeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did not find counterStateNode in json data.");
            return null;
        }
        if (!comparisonTypeNode.IsString)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did find counterStateNode in json data but its not a string.");
            return null;
        }
        try
        {
            comparisonType = (GSCConditionType)System.Enum.Parse(typeof(GSCConditionType), comparisonTypeNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter found a gscconditiontype is unknown: " + (string)comparisonTypeNode);
            return null;
        }

        JSONNode counterValueNode = dataNode["counterValue"];
        if (counterValueNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did not find counterValue in json data.");
            return null;
        }
        if (!counterValueNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did find counterValue in json data but its not a number.");
            return null;
        }
        // As in the plain counter condition, a fractional counterValue passes IsNumber and is
        // converted by AsInt.
        comparisonValue = counterValueNode.AsInt;

        // Starting-node counter conditions have no enabled field; this integer becomes the
        // startingNode argument.
        JSONNode startingNodeNode = dataNode["startingNode"];
        if (startingNodeNode == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did not find enabledNode in json data.");
            return null;
        }
        if (!startingNodeNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueConditionStartingNodeCounter called and did find enabledNode in json data but its not a number.");
            return null;
        }
        startingNode = startingNodeNode.AsInt;

        return new DialogueConditionStartingNodeCounter(counterID, comparisonType, comparisonValue, startingNode);
    }

    /// <summary>
    /// The starting-node variant of the item condition. itemID and itemOwned are read as in
    /// ParseDialogueConditionItemPossession, with a numeric "startingNode" replacing "enabled".
    /// </summary>
    private static DialogueConditionStartingNodeItemCondition ParseDialogueConditionStartingNodeItemPossession(JSONNode dataNode)
    {
        if (dataNode == null)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemCondition called with null dataNode");
            return null;
        }

        // Only startingNodeItemCondition passes; a plain itemCondition node is rejected here.
        if (GetConditionTypeFromDataNode(dataNode) != DialogueConditionType.startingNodeItemCondition)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemPossession called with a node where the condition type is not item possession.");
            return null;
        }

        string itemID;
        bool itemOwned;
        int startingNode;

        JSONNode itemIDNode = dataNode["itemID"];
        if (itemIDNode == null)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemPossession called and did not find itemIDNode in json data.");
            return null;
        }
        if (!itemIDNode.IsString)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemPossession called and did find itemIDNode in json data but its not a string.");
            return null;
        }
        itemID = itemIDNode;

        JSONNode itemOwnedNode = dataNode["itemOwned"];
        if (itemOwnedNode == null)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemPossession called and did not find itemOwnedNode in json data.");
            return null;
        }
        if (!itemOwnedNode.IsBoolean)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemPossession called and did find itemOwnedNode in json data but its not a bool.");
            return null;
        }
        itemOwned = itemOwnedNode.AsBool;

        JSONNode startingNodeNode = dataNode["startingNode"];
        if (startingNodeNode == null)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemPossession called and did not find startingNode in json data.");
            return null;
        }
        if (!startingNodeNode.IsNumber)
        {
            Debug.Log("DialogueJsonParser::DialogueConditionStartingNodeItemPossession called and did find startingNode in json data but its not a number.");
            return null;
        }
        // Converted with AsInt like the other starting-node values; no range is enforced.
        startingNode = startingNodeNode.AsInt;

        return new DialogueConditionStartingNodeItemCondition(itemID, itemOwned, startingNode);
    }

    #endregion

    #region misc Json stuff
    /// <summary>
    /// Reads "conditionType" and maps it onto DialogueConditionType. unset is the failure value for
    /// a missing key, a non-string, or a name not in the enum. Every caller compares the result
    /// with a specific handled member, so unset always leads to rejection. Because each condition
    /// goes through the dispatcher and then a subtype parser, this runs twice for every condition.
    /// </summary>
    private static DialogueConditionType GetConditionTypeFromDataNode(JSONNode dataNode)
    {
        // Serializes and logs the whole node on every call, so each parsed condition appears in
        // the log twice.
        Debug.Log(dataNode.ToString());

        DialogueConditionType conditionType;
        JSONNode conditionTypeNode = dataNode["conditionType"];
        if (conditionTypeNode == null)
        {
            Debug.Log("DialogueJsonParser::GetConditionTypeFromDataNode called and did not find conditionTypeNode in json data.");
            return DialogueConditionType.unset;
        }
        // A numeric conditionType such as 2 fails here, before Enum.Parse could read it as a
        // number.
        if (!conditionTypeNode.IsString)
        {
            Debug.Log("DialogueJsonParser::GetConditionTypeFromDataNode called and did find conditionTypeNode in json data but its not a string.");
            return DialogueConditionType.unset;
        }
        try
        {
            // Case-sensitive, so "GameStateVariable" fails and yields unset.
            conditionType = (DialogueConditionType)System.Enum.Parse(typeof(DialogueConditionType), conditionTypeNode);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("DialogueJsonParser::GetConditionTypeFromDataNode found a condition type that is unknown: " + (string)conditionTypeNode);
            return DialogueConditionType.unset;
        }

        return conditionType;
    }
    #endregion misc Json stuff

    /// <summary>
    /// Checks an interface JSON text for a "nextButtonString" array and then an "endButtonString"
    /// array. It returns early with a log message at the first problem: empty input, a JSON null
    /// root, a missing key, or a value that is not an array.
    /// </summary>
    public static void ParseDialogueNextAndEndButtonStrings(string interfaceDataFile, ref List<LanguageData> nextButtonStrings, ref List<LanguageData> endButtonStrings)
    {
        if (string.IsNullOrEmpty(interfaceDataFile))
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNextAndEndButtonStrings called with null or empty interface data file");
            return;
        }

        // As in ParseDialogueData, only a root that parses to a JSON null is rejected here.
        JSONNode interfaceDataNode = JSON.Parse(interfaceDataFile);
        if (interfaceDataNode.IsNull)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNextAndEndButtonStrings called and received null or invalid JSON for interface data file.");
            return;
        }

        //parse nextButtonStrings
        JSONNode nextButtonNodes = interfaceDataNode["nextButtonString"];
        // The end key is looked up only after the next key has passed both of its checks.
        if (nextButtonNodes == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNextAndEndButtonStrings called and did not find nextButtonString in json data.");
            return;
        }
        if (!nextButtonNodes.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNextAndEndButtonStrings called and did  find nextButtonString in json data but its not an array.");
            return;
        }

        JSONArray nextButtonStringsArray = nextButtonNodes.AsArray;
        //parse endButtonStrings
        JSONNode endButtonNodes = interfaceDataNode["endButtonString"];
        if (endButtonNodes == null)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNextAndEndButtonStrings called and did not find endButtonString in json data.");
            return;
        }
        if (!endButtonNodes.IsArray)
        {
            Debug.Log("DialogueJsonParser::ParseDialogueNextAndEndButtonStrings called and did  find endButtonString in json data but its not an array.");
            return;
        }

        JSONArray endButtonStringsArray = endButtonNodes.AsArray;
    }
}
