using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerArea : MonoBehaviour
{
    public List<GameEvent> _eventsToTrigger = new List<GameEvent>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnTriggerEnter(Collider collision)
    {
        // Only "Player"-tagged colliders count. Every entry starts each event again, and nothing
        // here ends them.
        if (collision.gameObject.tag == "Player")
        {
            foreach (var ev in _eventsToTrigger)
            {
                Singleton<EventManager>.Instance.StartEvent(ev);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
