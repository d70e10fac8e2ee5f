/*
 * Serializable pair of a language key and its text, used for both the language list and
 * per-language translation entries. Empty strings are logged, and a null argument throws when
 * Length is read.
 */
using UnityEngine;

// simple data container class
[System.Serializable]
public class LanguageData
{
    [SerializeField] private string _languageKey;
    [SerializeField] private string _value;
    public LanguageData (string key, string value)
    {
        _languageKey = key;
        _value = value;

        if (_languageKey.Length == 0)
        {
            Debug.Log("LanguageData::cTor called with 0 length key.");
        }
        if (_value.Length == 0)
        {
            Debug.Log("LanguageData::cTor called with 0 length name.");
        }
    }

    public string GetLanguageKey ()
    {
        return _languageKey;
    }

    public string GetValue ()
    {
        return _value;
    }

}
