/*
 * A button pressed by a collider tagged PlayerFingerTip. Each press starts every event in
 * _eventsToStart and then ends every event in _eventsToEnd. _cooldown starts at 0, Update raises
 * it by frame time until it reaches 1, and a press sets it back to 0. Presses therefore come at
 * least about one second apart, and also no sooner than that after the object starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PressableButton : MonoBehaviour
{
    public List<GameEvent> _eventsToStart = new List<GameEvent>();
    public List<GameEvent> _eventsToEnd = new List<GameEvent>();

    private float _cooldown;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Trigger()
    {
        foreach (var ev in _eventsToStart)
        {
            Singleton<EventManager>.Instance.StartEvent(ev);
        }
        foreach (var ev in _eventsToEnd)
        {
            Singleton<EventManager>.Instance.EndEvent(ev);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_cooldown < 1)
        {
            _cooldown += Time.deltaTime;
        }
    }

    public void OnTriggerEnter(Collider collision)
    {
        // Contacts during the cooldown are ignored completely, and not even logged.
        if (_cooldown >= 1)
        {
            Debug.Log("Trigger Collision with: " + collision.gameObject.name + "(" + collision.gameObject.tag + ")");
            if (collision.gameObject.tag == "PlayerFingerTip")
            {
                Debug.Log("Triggering Button");
                Trigger();
                _cooldown = 0;
            }
        }
    }
}
