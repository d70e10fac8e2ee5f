/*
 * Singleton that loads the list of supported languages from a JSON resource and picks the current
 * one. It falls back in order from the saved PlayerPrefs choice to the system language, then
 * English, then the first listed entry. Initialize runs on Awake, and every public getter and
 * SetLanguage call it first if it has not yet succeeded, so a failed load is retried on the next
 * call. SetLanguage switches the language, reloads GameManager's translations, saves the choice
 * and raises a language-changed event.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class LanguageManager : Singleton<LanguageManager>
{
    protected LanguageManager () {}

    /// <summary>
    /// Becomes true only at the end of a successful Initialize; every early return leaves it false.
    /// Because the field is serialized, a true value restored by Unity makes Awake skip Initialize.
    /// </summary>
    [SerializeField] private bool _initialized = false;
    /// <summary>
    /// Each entry pairs a language key such as "en" with its display name, which is the value
    /// SetLanguage matches when isKey is false.
    /// </summary>
    [SerializeField] private List<LanguageData> _availableLanguages = new List<LanguageData>();
    /// <summary>
    /// Empty until a language is chosen; each fallback step below tests for emptiness.
    /// </summary>
    [SerializeField] private string _currentLanguage = "";

    void Awake ()
    {
        if (!_initialized)
        {
            Initialize();
        }
    }

    public void Initialize ()
    {
        TextAsset jsonAsset = Resources.Load<TextAsset>(FilePathHelper.GetLanguageDataPath());
        if (jsonAsset == null)
        {
            Debug.Log("LanguageManager::cTor tried to load language data but no available data json file at expected location.");
            return;
        }

        // ToString on a TextAsset returns its text, so an empty file is caught here before
        // parsing.
        string jsonAssetText = jsonAsset.ToString();
        if (string.IsNullOrEmpty(jsonAssetText))
        {
            Debug.Log("LanguageManager::cTor called and received null or empty string from language file.");
            return;
        }

        _availableLanguages = JsonParser.ParseLanguageFile(jsonAssetText);
        // Returning on zero entries also guarantees the list is non-empty when the last fallback
        // reads element 0.
        if (_availableLanguages.Count == 0)
        {
            Debug.Log(("LanguageManager::Start tried to load language data but got 0 or incompatible languages from json file."));
            return;
        }

        string supportedLanguages = "";
        foreach (LanguageData ld in _availableLanguages)
        {
            // Builds a comma-separated list for the log only, e.g. "en, de, ".
            supportedLanguages = supportedLanguages  + ld.GetLanguageKey()+", ";
        }
        Debug.Log("Supported Languages: " + supportedLanguages);

        // look if we have a saved language, use this one first.
        if (PlayerPrefs.HasKey("language"))
        {
            string playerprefLanguage = PlayerPrefs.GetString("language");
            // The saved key is accepted only if it appears in the available list. An unmatched key
            // leaves _currentLanguage empty, so the system-language step runs.
            if (!string.IsNullOrEmpty(playerprefLanguage))
            {
                for (int i = 0; i < _availableLanguages.Count; i++)
                {
                    if (_availableLanguages[i].GetLanguageKey().Equals(playerprefLanguage))
                    {
                        _currentLanguage = playerprefLanguage;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(_currentLanguage))
                {
                    Debug.Log("LanguageManager::Start called and found setLanguage " + playerprefLanguage + " in playerprefs that's not in _availableLanguages. This is weird. Using system language instead.");
                }
            }
        }


        // try to use system language as our default language
        if (string.IsNullOrEmpty(_currentLanguage))
        {
            // An unmapped system language yields an empty string, which skips this step. E.g. if
            // the saved "fr" is not available and the system language is German, "de" is chosen if
            // listed; otherwise the English step runs.
            string systemLanguageKey = TranslationSystemLanguageToISO(Application.systemLanguage);
            if (!string.IsNullOrEmpty(systemLanguageKey))
            {
                for (int i = 0; i < _availableLanguages.Count; i++)
                {
                    if (_availableLanguages[i].GetLanguageKey().Equals(systemLanguageKey))
                    {
                        _currentLanguage = systemLanguageKey;
                        break;
                    }
                }
            }
        }

        // english as our default fallback language
        if (string.IsNullOrEmpty(_currentLanguage))
        {
            for (int i = 0; i < _availableLanguages.Count; i++)
            {
                if (_availableLanguages[i].GetLanguageKey().Equals("en"))
                {
                    _currentLanguage = "en";
                    break;
                }
            }
        }

        // this should never happen but if all else fails use our first available lang
        if (string.IsNullOrEmpty(_currentLanguage))
        {
            // Reached only when none of the saved key, the system key or "en" is listed.
            _currentLanguage = _availableLanguages[0].GetLanguageKey();
        }

        // great success
        _initialized = true;

    }

    // Use this for initialization
    void Start()
    {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public List<LanguageData> GetAvailableLanguages ()
    {
        if (!_initialized)
        {
            Initialize();
        }
        return _availableLanguages;
    }

    public string GetCurrentLanguageKey ()
    {
        if (!_initialized)
        {
            Initialize();
        }
        return _currentLanguage;
    }

    public LanguageData GetCurrentLanguage ()
    {
        if (!_initialized)
        {
            Initialize();
        }
        // Returns null if the current key is empty or not in the list.
        return GetLanguageDataForKey(_currentLanguage);
    }

    public LanguageData GetLanguageDataForKey (string languageKey)
    {
        if (!_initialized)
        {
            Initialize();
        }

        if (string.IsNullOrEmpty(languageKey))
        {
            Debug.Log("LanguageManager::GetLanguageDataForKey called with empty key.");
            return null;
        }

        foreach(LanguageData ld in _availableLanguages)
        {
            // Keys are compared with ordinal string equality, so "EN" does not match "en".
            if (ld.GetLanguageKey() == languageKey)
            {
                return ld;
            }
        }
        Debug.Log("LanguageManager::GetLanguageDataForKey called with key " + languageKey + " but couldn't find equivalent entry in available languages.");
        return null;
    }

    /// <summary>
    /// isKey selects whether languageKeyOrValue is matched against entry keys, e.g. "de", or
    /// against display values. The first matching entry wins, and a value match stores that entry's
    /// key, not the value.
    /// </summary>
    public void SetLanguage (string languageKeyOrValue, bool isKey)
    {
        if (!_initialized)
        {
            Initialize();
        }

        if (string.IsNullOrEmpty(languageKeyOrValue))
        {
            Debug.Log("LanguageManager::SetLanguage called with empty key.");
            return;
        }

        foreach (LanguageData ld in _availableLanguages)
        {
            // With isKey false this branch never matches, and the else-if compares the display
            // value instead.
            if (ld.GetLanguageKey().Equals(languageKeyOrValue) & isKey)
            {
                // The key is stored before LoadTranslations because GameManager reads
                // GetCurrentLanguageKey to pick its texts. Saving it under "language" lets
                // Initialize restore this choice on the next start, and the event is raised after
                // both.
                _currentLanguage = languageKeyOrValue;
                Singleton<GameManager>.Instance.LoadTranslations(); // update the translations
                PlayerPrefs.SetString("language", _currentLanguage);
                Singleton<EventManager>.Instance.StartEvent(GameEvent.settings_languageChanged);
                return;
            }else
            if (ld.GetValue().Equals(languageKeyOrValue) && !isKey)
            {
                _currentLanguage = ld.GetLanguageKey();
                Singleton<GameManager>.Instance.LoadTranslations(); // update the translations
                PlayerPrefs.SetString("language", _currentLanguage);
                Singleton<EventManager>.Instance.StartEvent(GameEvent.settings_languageChanged);
                return;
            }
        }
        // When nothing matches, the language, translations and PlayerPrefs stay unchanged.
        Debug.Log("LanguageManager::SetLanguage called with key " + languageKeyOrValue + " but couldn't find equivalent entry in available languages. Not setting new language.");
    }

    /// <summary>
    /// Unlike the getters above, this does not call Initialize, so before initialization it sees
    /// the initially empty list and returns false.
    /// </summary>
    public bool IsLanguageShortAvailable (string languageShort)
    {
        foreach(LanguageData ld in _availableLanguages)
        {
            if(ld.GetLanguageKey().Equals(languageShort))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Also skips Initialize; returns an empty string when no display value equals name.
    /// </summary>
    public string GetLanguageShortForLanguageName (string name)
    {
        foreach(LanguageData ld in _availableLanguages)
        {
            if(ld.GetValue().Equals(name))
            {
                return ld.GetLanguageKey();
            }
        }
        Debug.Log("LanguageManager::GetLanguageShortForLanguageName called with name " + name + " but that name is not available.");
        return "";
    }
    /// <summary>
    /// Maps Unity's SystemLanguage to two-letter ISO 639-1 codes. All three Chinese variants share
    /// "zh", SerboCroatian maps to "sr", and any unlisted language, including Unknown, returns an
    /// empty string.
    /// </summary>
    private string TranslationSystemLanguageToISO(SystemLanguage lang)
    {
        switch (lang)
        {
            case SystemLanguage.Afrikaans:
                return "af";
            case SystemLanguage.Arabic:
                return "ar";
            case SystemLanguage.Basque:
                return "eu";
            case SystemLanguage.Belarusian:
                return "be";
            case SystemLanguage.Bulgarian:
                return "bg";
            case SystemLanguage.Catalan:
                return "ca";
            case SystemLanguage.Chinese:
                return "zh";
            case SystemLanguage.ChineseSimplified:
                return "zh";
            case SystemLanguage.ChineseTraditional:
                return "zh";
            case SystemLanguage.Czech:
                return "cs";
            case SystemLanguage.Danish:
                return "da";
            case SystemLanguage.Dutch:
                return "nl";
            case SystemLanguage.English:
                return "en";
            case SystemLanguage.Estonian:
                return "et";
            case SystemLanguage.Faroese:
                return "fo";
            case SystemLanguage.Finnish:
                return "fi";
            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.German:
                return "de";
            case SystemLanguage.Greek:
                return "el";
            case SystemLanguage.Hebrew:
                return "he";
            case SystemLanguage.Hungarian:
                return "hu";
            case SystemLanguage.Icelandic:
                return "is";
            case SystemLanguage.Indonesian:
                return "id";
            case SystemLanguage.Italian:
                return "it";
            case SystemLanguage.Japanese:
                return "ja";
            case SystemLanguage.Korean:
                return "ko";
            case SystemLanguage.Latvian:
                return "lv";
            case SystemLanguage.Lithuanian:
                return "lt";
            case SystemLanguage.Norwegian:
                return "no";
            case SystemLanguage.Polish:
                return "pl";
            case SystemLanguage.Portuguese:
                return "pt";
            case SystemLanguage.Romanian:
                return "ro";
            case SystemLanguage.Russian:
                return "ru";
            case SystemLanguage.SerboCroatian:
                return "sr";
            case SystemLanguage.Slovak:
                return "sk";
            case SystemLanguage.Slovenian:
                return "sl";
            case SystemLanguage.Spanish:
                return "es";
            case SystemLanguage.Swedish:
                return "sv";
            case SystemLanguage.Thai:
                return "th";
            case SystemLanguage.Turkish:
                return "tr";
            case SystemLanguage.Ukrainian:
                return "uk";
            case SystemLanguage.Vietnamese:
                return "vi";
            default:
                return "";
        }
    }
}
