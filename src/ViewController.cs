/*
 * Base for views that react to game events: Start registers the view with the EventManager
 * singleton, a language change makes the subclass refresh its texts, and a scene switch
 * deregisters it.
 */
using UnityEngine;

public abstract class ViewController : MonoBehaviour, IEventObserver
{
    protected abstract void UpdateLabelsAndTexts();

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Overrides must call base.Start, or the view is never registered.
    /// </summary>
    protected virtual void Start()
    {
        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        
    }

    public virtual void EventStarted(GameEvent startedEvent)
    {
        if (startedEvent == GameEvent.settings_languageChanged) {
            UpdateLabelsAndTexts();
        } else if (startedEvent == GameEvent.gameManagement_sceneAboutToSwitch) {
            Singleton<EventManager>.Instance.DeregisterObserver (this);
        }
    }

    public virtual void EventEnded(GameEvent endedEvent)
    {

    }
}
