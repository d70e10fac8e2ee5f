/*
 * Singleton that holds the string table for the active language, a dialogue flag that gates
 * advanced actions, and save/load calls to a SaveManager using slot 1. LoadTranslations reads a
 * JSON resource and parses it into a list of language entries per key, keeping only the entry for
 * LanguageManager's current language. GetTranslation loads the table lazily on first use. Start
 * loads the saved game, and Awake hooks scene-load notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

[System.Serializable]
public class GameManager : Singleton<GameManager>
{
    protected GameManager () {} // guarantee this will be always a singleton only - can't use the constructor!

    /// <summary>
    /// Maps each translation key to its text in the current language; a key with no entry for the
    /// current language maps to an empty string.
    /// </summary>
    private Dictionary<string, string> _translations = new System.Collections.Generic.Dictionary<string, string>();
    private bool _loadedTranslations = false;
    private bool _isInDialogue = false;
    private SaveManager _saveMgr = new SaveManager();

    void Awake()
    {       
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneLoaded;
    }

    public void LoadTranslations ()
    {
        // Clearing happens before the null check, so a missing asset leaves the table empty.
        _translations.Clear();         // clear existing old translations
        TextAsset jsonAsset = Resources.Load<TextAsset>(FilePathHelper.GetTranslationFilePath());
        if (jsonAsset == null)
        {
            Debug.Log("GameManager::UpdateLabelsAndTexts called and got 0 language Json asset.");
            return;
        }

        Debug.Log("Loading Translations....");
        Dictionary<string, List<LanguageData>> parsedTranslations = new Dictionary<string, List<LanguageData>>();
        JsonParser.ParseTranslations(jsonAsset.text, ref parsedTranslations);

        // map the available translations to our current language
        foreach (string translationKey in parsedTranslations.Keys)
        {
            Debug.Log(translationKey);
            // The key is defaulted to an empty string so it exists even without a match. If
            // several entries share the current language key, the last one wins; e.g. with entries
            // en and de and current key "de", the de value is stored.
            _translations[translationKey] = "";
            // get correct translation for our current language
            foreach(LanguageData translation in parsedTranslations[translationKey])
            {
                Debug.Log("Value: " + translation.GetValue());
                if(string.Equals(translation.GetLanguageKey(), Singleton<LanguageManager>.Instance.GetCurrentLanguageKey()))
                {
                    _translations[translationKey] = translation.GetValue();
                }
            }
        }
        _loadedTranslations = true;
        Debug.Log("Loaded " + _translations.Count + " translations");
    }

    public string GetTranslation (string key)
    {
        // you may call this earlier than start and before we initialized our translations. 
        if (!_loadedTranslations)
        {
            LoadTranslations();
            Debug.Log("Translations are not available!");
        }else{
            Debug.Log("Translations are available!");
        }
        
        if (_translations.ContainsKey(key))
        {
            Debug.Log("Returning "+_translations[key].Replace("\n", System.Environment.NewLine));
            return _translations[key].Replace("\n", System.Environment.NewLine);
        }
        // An unknown key comes back wrapped in braces, e.g. key title yields "{title}". A known
        // key with no text for the current language returns an empty string instead.
        return "{" + key + "}";
    }

	// Use this for initialization
	void Start () {
        LoadGame();
    }

    public void SetIsInDialogue (bool isInDialogue)
    {
        _isInDialogue = isInDialogue;
    }

    public bool IsInDialogue ()
    {
        return _isInDialogue;
    }

    /// <summary>
    /// Returns false exactly while the flag set by SetIsInDialogue is true.
    /// </summary>
    public bool CanDoAdvancedActions ()
    {
        if (_isInDialogue)
        {
            return false;
        }
        return true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void BackToMainMenu ()
    {
        Singleton<SceneSwitcher>.Instance.SwitchToScene(SceneName.mainMenu);
    }

    public void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Singleton<SceneSwitcher>.Instance.GetCurrentScene();
    }

    public void SaveGame ()
    {
        _saveMgr.SaveGame("default", 1);
    }

    public void LoadGame()
    {
        _saveMgr.LoadGame(1);
    }

    public void OpenAppURL ()
    {
    }


}
