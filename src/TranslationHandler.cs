/*
 * Fills the listed text components with strings from GameManager, looked up by each item's key.
 * Refresh runs every time the object is enabled, and again whenever a settings_languageChanged
 * event starts. Ended events are ignored. An item may hold a legacy Text, a TMP text, both or
 * neither, and each one that is set gets the same translated string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TranslationHandler : MonoBehaviour, IEventObserver
{
    public List<TranslationItem> _translations = new List<TranslationItem>();

    // Start is called before the first frame update
    void Start()
    {
        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    private void OnDestroy()
    {
        Singleton<EventManager>.Instance.DeregisterObserver(this);
    }

    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        foreach (var item in _translations)
        {
            Debug.Log("Checking translation for "+ item._key);
            if (item._text != null)
            {
                item._text.text = Singleton<GameManager>.Instance.GetTranslation(item._key);
            }
            if (item._textPro != null)
            {
                item._textPro.text = Singleton<GameManager>.Instance.GetTranslation(item._key);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EventStarted(GameEvent startedEvent)
    {
        if (startedEvent == GameEvent.settings_languageChanged)
        {
            Refresh();
        }
    }

    public void EventEnded(GameEvent endedEvent)
    {
    }
}

/// <summary>
/// Marked Serializable so its entries can be edited in the inspector list on TranslationHandler.
/// </summary>
[System.Serializable]
public class TranslationItem
{
    public string _key;
    public TMPro.TMP_Text _textPro;
    public Text _text;
}
