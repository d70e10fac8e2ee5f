/*
 * Holds one line of dialogue: its speaker avatars, localized display names and localized text
 * contents, each content with a voice file path, plus triggers handled by the base class. Lookups
 * pick the entry whose language key equals the LanguageManager's current key, and for name and
 * text the key 'da' is served from the 'en' entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueText : DialogueTriggerHandler{
    public List<DialogueAvatar> _avatars {get;}
    private List<LanguageData> _displayName;
    private List<DialogueTextContent> _textContent;
    public DialogueText(List<DialogueAvatar> avatars, List<LanguageData> displayName, List<DialogueTextContent> textContent, List<DialogueTrigger> triggers):base(triggers){
        _avatars = avatars;
        _displayName = displayName;
        _textContent = textContent;
        // Empty lists are only logged; the object is still built, and the lookups below then take
        // their fallback paths.
        if(_displayName.Count == 0) {
            Debug.Log("DialogueText::cTor called with 0 count display names.");
        }
        if(_textContent.Count == 0) {
            Debug.Log("DialogueText::cTor called with 0 count text content.");
        }
    }

    public string GetDisplayName() {
        // Under 'da' the 'en' display name is returned; any other key is looked up as it is.
        if(Singleton<LanguageManager>.Instance.GetCurrentLanguageKey()=="da") {
            return GetDisplayNameForLanguageShort("en");
        }
        return GetDisplayNameForLanguageShort(Singleton<LanguageManager>.Instance.GetCurrentLanguageKey());
    }

    /// <summary>
    /// Linear search that returns the first entry whose key matches exactly; with no match it logs
    /// and returns an empty string.
    /// </summary>
    public string GetDisplayNameForLanguageShort(string languageShort){
        foreach(LanguageData dispName in _displayName) {
            if(dispName.GetLanguageKey().Equals(languageShort)) {
                return dispName.GetValue();
            }
        }
        Debug.Log("DialogueText::GetDisplayNameForLanguageShort called with language short "+languageShort+" but no such key available in _displayNames.");
        return "";
    }
    
    public DialogueTextContent GetTextContent(){
        if(Singleton<LanguageManager>.Instance.GetCurrentLanguageKey()=="da") {
            return GetTextContentForLanguageShort("en");
        }
        return GetTextContentForLanguageShort(Singleton<LanguageManager>.Instance.GetCurrentLanguageKey());
    }
    /// <summary>
    /// Same first-match search as the display name, but over the text contents.
    /// </summary>
    public DialogueTextContent GetTextContentForLanguageShort(string languageShort){
        foreach(DialogueTextContent textContent in _textContent) {
            if(textContent.GetLanguageKey().Equals(languageShort)) {
                return textContent;
            }
        }
        Debug.Log("DialogueText::GetTextcontentForLanguageShort called with language short "+languageShort+" but no such key available in _textContent.");
        // On no match a new 'en' content with value 'error' and an empty voice path is returned,
        // so callers never get null.
        return new DialogueTextContent("en", "error", "");
    }
    /// <summary>
    /// Uses the current key directly, without the 'da' to 'en' mapping the name and text getters
    /// apply, so under 'da' the path comes from a 'da' entry if one exists.
    /// </summary>
    public string GetVoiceFilePath() {
        return GetVoiceFilePathForLanguageShort(Singleton<LanguageManager>.Instance.GetCurrentLanguageKey());
    }
    public string GetVoiceFilePathForLanguageShort(string languageShort){
        Debug.Log("Trying to get voice file path for "+languageShort);
        foreach(DialogueTextContent textContent in _textContent) {
            if(textContent.GetLanguageKey().Equals(languageShort)) {
                Debug.Log("Voice File Path for "+languageShort+ " is "+textContent._voiceFilePath);
                return textContent._voiceFilePath;
            }
        }
        Debug.Log("DialogueText::GetVoiceFilePathForLanguageShort called with language short "+languageShort+" but no such key available in _textContent.");
        return "";
    }
}

/// <summary>
/// A language-keyed text value that also carries a voice file path.
/// </summary>
public class DialogueTextContent : LanguageData{
    public string _voiceFilePath {get;}
    public DialogueTextContent(string languageKey, string textValue, string voiceFilePath):base(languageKey, textValue){
        _voiceFilePath = voiceFilePath;
    }
}
