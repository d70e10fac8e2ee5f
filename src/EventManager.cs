/*
 * Keeps a list of observers and calls each one's EventStarted or EventEnded when an event starts
 * or ends. While a dispatch runs, registrations and removals are queued instead of changing the
 * list, because a List cannot be changed while a foreach walks it. The queues are applied once the
 * outermost dispatch finishes, additions first. An observer's callback may start or end another
 * event, and that nested dispatch restores the outer flag when it returns.
 */
using System.Collections.Generic;
using UnityEngine;

// notifies all currently registered observers whenever an event with the same name as supplied in the first param is invoked
public class EventManager : Singleton<EventManager>
{
    /// <summary>
    /// Decides whether register and deregister calls change _observers at once or go to the queues.
    /// </summary>
    private bool _isIterating = false;
    private List<IEventObserver> _observers = new List<IEventObserver>();
    private List<IEventObserver> _observersToAdd = new List<IEventObserver>();
    private List<IEventObserver> _observersToRemove = new List<IEventObserver>();

    protected EventManager()
    { }

    #region unity_base_functionality
    private void Awake()
    { }

    private void Start()
    { }

    private void Update()
    { }
    #endregion unity_base_functionality

    public void RegisterObserver(IEventObserver newObserver)
    {
        if (null == newObserver)
        {
            Debug.Log("EventManager::RegisterObserver called with null newObserver.");
            return;
        }

        // The duplicate check covers only the active list, so the same observer registered twice
        // during a dispatch is queued twice. When the queue is applied, the second entry finds it
        // already present and only logs.
        if(_observers.Contains(newObserver))
        {
            Debug.Log("EventManager::RegisterObserver called with observer already in list of observers.");
            return;
        }

        if (_isIterating)
        {
            // An observer queued here receives no notification from the dispatch in progress.
            _observersToAdd.Add(newObserver);
            return;
        }

        _observers.Add(newObserver);
        return;
    }

    /// <summary>
    /// Clears only the active list; queued additions and removals stay and are applied after the
    /// next dispatch.
    /// </summary>
    public void ResetObservers()
    {
        _observers.Clear();
    }

    public void DeregisterObserver(IEventObserver observer)
    {
        if(null == observer)
        {
            Debug.Log("EventManager::DeregisterObserver called with null observer.");
            return;
        }

        // An observer registered during this dispatch is still queued: it is taken out of the queue.
        if(_observersToAdd.Remove(observer))
        {
            return;
        }

        if(!_observers.Contains(observer))
        {
            Debug.Log("EventManager::DeregisterObserver called with observer not in list of observers.");
            return;
        }

        if (_isIterating)
        {
            // The observer stays in the list until the dispatch ends, so if it comes later in the
            // list it still receives the current event.
            _observersToRemove.Add(observer);
            return;
        }

        _observers.Remove(observer);
        return;
    }

    private void RegisterStoredObservers()
    {
        if(_isIterating)
        {
            Debug.Log("EventManager::RegisterStoredObservers called while iterating, this should not happen.");
            return;
        }

        foreach(IEventObserver observer in _observersToAdd)
        {
            // Runs with the flag false, so RegisterObserver adds straight to _observers and the
            // queue being walked is not changed.
            RegisterObserver(observer);
        }

        _observersToAdd.Clear();
        return;
    }

    private void DeregisterStoredObservers()
    {
        if (_isIterating)
        {
            Debug.Log("EventManager::DeregisterStoredObservers called while iterating, this should not happen.");
            return;
        }

        foreach (IEventObserver observer in _observersToRemove)
        {
            // By this point additions were already applied and their queue cleared, so this
            // removes from _observers directly.
            DeregisterObserver(observer);
        }

        _observersToRemove.Clear();
        return;
    }

    public void StartEvent(GameEvent eventToStart)
    {
        // An unknown event is only logged, and observers are still notified with it.
        if(GameEvent.unknown == eventToStart)
        {
            Debug.Log("EventManager::StartEvent called with unknown event.");
        }

        // An event started from an observer's callback leaves the flag as the outer dispatch set it.
        bool wasIterating = _isIterating;
        _isIterating = true;
        Debug.Log("Starting Event " + eventToStart.ToString());
        foreach(IEventObserver observer in _observers)
        {
            observer.EventStarted(eventToStart);
        }
        _isIterating = wasIterating;

        // Queued additions are applied before queued removals, once the outermost dispatch is done.
        if (!_isIterating && _observersToAdd.Count > 0)
        {
            RegisterStoredObservers();
        }

        if (!_isIterating && _observersToRemove.Count > 0)
        {
            DeregisterStoredObservers();
        }

        return;
    }

    public void EndEvent(GameEvent eventToEnd)
    {
        if (GameEvent.unknown == eventToEnd)
        {
            Debug.Log("EventManager::EndEvent called with unknown event.");
        }

        Debug.Log("Ending Event " + eventToEnd.ToString());

        // Same dispatch and queue handling as StartEvent, calling EventEnded instead.
        bool wasIterating = _isIterating;
        _isIterating = true;
        foreach (IEventObserver observer in _observers)
        {
            observer.EventEnded(eventToEnd);
        }
        _isIterating = wasIterating;

        if (!_isIterating && _observersToAdd.Count > 0)
        {
            RegisterStoredObservers();
        }

        if (!_isIterating && _observersToRemove.Count > 0)
        {
            DeregisterStoredObservers();
        }

        return;
    }
}
