using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls Update() every frame on the objects that are not MonoBehaviours and registered for it,
/// such as the http requests. It iterates a copy, so a receiver may deregister in its own Update.
/// </summary>
public class NonMonoBehaviorUpdater : Singleton<NonMonoBehaviorUpdater>
{
    private List<INonMonoBehaviorUpdateReceiver> _receivers = new List<INonMonoBehaviorUpdateReceiver>();

    protected NonMonoBehaviorUpdater()
    { }

    private void Update()
    {
        foreach (INonMonoBehaviorUpdateReceiver receiver in new List<INonMonoBehaviorUpdateReceiver>(_receivers))
        {
            // One that deregistered during an earlier receiver's call is skipped.
            if (_receivers.Contains(receiver))
            {
                receiver.Update();
            }
        }
    }

    public void RegisterReceiver(INonMonoBehaviorUpdateReceiver receiver)
    {
        if (null == receiver)
        {
            Debug.Log("NonMonoBehaviorUpdater::RegisterReceiver called with null receiver.");
            return;
        }

        if (_receivers.Contains(receiver))
        {
            Debug.Log("NonMonoBehaviorUpdater::RegisterReceiver called with receiver already in list of receivers.");
            return;
        }

        _receivers.Add(receiver);
    }

    public void DeRegisterReceiver(INonMonoBehaviorUpdateReceiver receiver)
    {
        if (!_receivers.Remove(receiver))
        {
            Debug.Log("NonMonoBehaviorUpdater::DeRegisterReceiver called with receiver not in list of receivers.");
        }
    }
}
