/*
 * Empty base for scenario settings panels; each subclass shown overrides Refresh to reload saved
 * values.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour
{
    protected void Start()
    {
    }

    public virtual void Refresh()
    {
    }

    protected void Update()
    {
    }
}
