/*
 * An action the player can request by text. Request starts and then ends each stored event in list
 * order, then marks the action finished. The constructor stores the caller's list itself, so
 * AddEventOnRequest also appends to that caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoteAction
{
    bool _isFinished;
    string _text;

    List<GameEvent> _eventsOnRequest = new List<GameEvent>();

    public RemoteAction(string text, List<GameEvent> events)
    {
        _text = text;
        _eventsOnRequest = events;
    }

    public void AddEventOnRequest(GameEvent ev)
    {
        _eventsOnRequest.Add(ev);
    }

    public string GetText()
    {
        return _text;
    }

    public void SetText(string text)
    {
        _text = text;
    }

    public void Request()
    {
        foreach (var ev in _eventsOnRequest)
        {
            Singleton<EventManager>.Instance.StartEvent(ev);
            Singleton<EventManager>.Instance.EndEvent(ev);
        }
        SetIsFinished(true);
    }

    public bool IsFinished()
    {
        return _isFinished;
    }

    public void SetIsFinished(bool isFinished)
    {
        _isFinished = isFinished;
    }
}
