/*
 * Turns SimpleJSON text into LanguageData pairs: ParseTranslations fills a dictionary the caller
 * owns, keyed by translation key, and ParseLanguageFile returns a flat list. Both parse the text
 * once with JSON.Parse, check the kind of the root, then walk the entries. For each entry they
 * require "key" and "value" to be non-empty strings before building a LanguageData from them. Each
 * rejection the code checks for is logged with Debug.Log and answered with an early return or a
 * continue. The two methods share no state, since the class has no fields.
 */
using SimpleJSON;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static parser for the language list and the translation file. Entries are {"key": language,
/// "value": text}, as the dialogue names in DialogueJsonParser. A bad entry is logged and skipped,
/// and its siblings are still parsed.
/// </summary>
public static class JsonParser
{
    /// <summary>
    /// Reads {"translationKey": [{"key": "en", "value": "text"}, ...], ...} into the caller's
    /// dictionary (created if null). A key that appears again replaces the earlier list. A
    /// translation key without any valid entry is skipped, so it stays unknown to the caller.
    /// </summary>
    public static void ParseTranslations(string json, ref Dictionary<string, List<LanguageData>> translations)
    {
        // This comes before the input checks, so even empty or invalid text leaves the caller
        // holding a non-null dictionary. The dictionary may already hold keys from an earlier
        // call, and those are kept.
        if (translations == null)
        {
            translations = new Dictionary<string, List<LanguageData>>();
        }

        if (string.IsNullOrEmpty(json))
        {
            Debug.Log("JsonParser::ParseTranslations called with null or empty translation data file");
            return;
        }

        JSONNode translationsNode = JSON.Parse(json);
        // A root that is JSON null is reported separately from one that parses but is not an
        // object. An array root, like the language file's, ends up in the second case.
        if (translationsNode.IsNull)
        {
            Debug.Log("JsonParser::ParseTranslations called and received null or invalid JSON for translation data file.");
            return;
        }
        if (!translationsNode.IsObject)
        {
            Debug.Log("JsonParser::ParseTranslations called and received JSON for translation data file that is not an object.");
            return;
        }

        JSONObject translationsObject = translationsNode.AsObject;
        foreach (string translationKey in translationsObject.Keys)
        {
            if (string.IsNullOrEmpty(translationKey))
            {
                Debug.Log("JsonParser::ParseTranslations called and found an empty translation key.");
                continue;
            }

            JSONNode entriesNode = translationsObject[translationKey];
            // Each translation key is checked on its own. "title": "Hello" is a string where an
            // array is needed, so it is logged and skipped, and the keys after it are still
            // parsed.
            if (!entriesNode.IsArray)
            {
                Debug.Log("JsonParser::ParseTranslations called and found translation " + translationKey + " that is not an array.");
                continue;
            }

            List<LanguageData> entries = new List<LanguageData>();
            JSONArray entriesArray = entriesNode.AsArray;
            for (int i = 0; i < entriesArray.Count; i++)
            {
                JSONNode entryNode = entriesArray[i];
                if (!entryNode.IsObject)
                {
                    Debug.Log("JsonParser::ParseTranslations called and found an entry of translation " + translationKey + " that is not an object at index " + i.ToString());
                    continue;
                }

                JSONNode languageNode = entryNode["key"];
                JSONNode valueNode = entryNode["value"];
                // Only real strings pass: {"key": "en", "value": 5} is skipped because IsString is
                // false for a number, which is not converted to text.
                if (languageNode == null || !languageNode.IsString || string.IsNullOrEmpty((string)languageNode))
                {
                    Debug.Log("JsonParser::ParseTranslations called and found an entry of translation " + translationKey + " with missing or empty language key at index " + i.ToString());
                    continue;
                }
                if (valueNode == null || !valueNode.IsString || string.IsNullOrEmpty((string)valueNode))
                {
                    Debug.Log("JsonParser::ParseTranslations called and found an entry of translation " + translationKey + " with missing or empty value at index " + i.ToString());
                    continue;
                }

                // Entries for the same language are not merged. Two "en" entries under one key are
                // both added, in file order.
                entries.Add(new LanguageData((string)languageNode, (string)valueNode));
            }

            // Skipping here, instead of storing an empty list, also means a key the dictionary
            // already held keeps its earlier list when the new data has no valid entry for it.
            if (entries.Count == 0)
            {
                Debug.Log("JsonParser::ParseTranslations called and has 0 entries for translation " + translationKey + " after parsing. It is skipped.");
                continue;
            }

            translations[translationKey] = entries;
        }
    }

    /// <summary>
    /// Reads [{"key": "en", "value": "English"}, ...]. Never returns null: bad input gives an
    /// empty list.
    /// </summary>
    public static List<LanguageData> ParseLanguageFile(string json)
    {
        List<LanguageData> languages = new List<LanguageData>();

        if (string.IsNullOrEmpty(json))
        {
            Debug.Log("JsonParser::ParseLanguageFile called with null or empty language data file");
            return languages;
        }

        JSONNode languagesNode = JSON.Parse(json);
        if (languagesNode.IsNull)
        {
            Debug.Log("JsonParser::ParseLanguageFile called and received null or invalid JSON for language data file.");
            return languages;
        }
        // A root that is an object, such as a translation file passed here by mistake, gives the
        // empty list rather than a partial result.
        if (!languagesNode.IsArray)
        {
            Debug.Log("JsonParser::ParseLanguageFile called and received JSON for language data file that is not an array.");
            return languages;
        }

        JSONArray languagesArray = languagesNode.AsArray;
        for (int i = 0; i < languagesArray.Count; i++)
        {
            JSONNode languageNode = languagesArray[i];
            if (!languageNode.IsObject)
            {
                Debug.Log("JsonParser::ParseLanguageFile called and found an entry that is not an object at index " + i.ToString());
                continue;
            }

            JSONNode keyNode = languageNode["key"];
            JSONNode nameNode = languageNode["value"];
            if (keyNode == null || !keyNode.IsString || string.IsNullOrEmpty((string)keyNode))
            {
                Debug.Log("JsonParser::ParseLanguageFile called and found an entry with missing or empty language key at index " + i.ToString());
                continue;
            }
            if (nameNode == null || !nameNode.IsString || string.IsNullOrEmpty((string)nameNode))
            {
                Debug.Log("JsonParser::ParseLanguageFile called and found an entry with missing or empty language name at index " + i.ToString());
                continue;
            }

            // Duplicate language keys are kept as separate items in file order. Nothing here
            // checks that each language appears only once.
            languages.Add(new LanguageData((string)keyNode, (string)nameNode));
        }

        return languages;
    }
}
