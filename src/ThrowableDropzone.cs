/*
 * Snaps a VireThrowable onto an anchor and keeps it there with its rigidbody frozen, firing the
 * configured events and an optional sound on each drop. The zone holds one item at a time:
 * HoldItem first releases any current item, and RemoveItem lifts the freeze and can call the
 * item's Respawn. ItemEnters fires the enter events for allowed item types. Update plays the
 * particle effect while the player carries any allowed type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThrowableDropzone : MonoBehaviour
{
    public GameObject _anchor;
    public VireThrowable _currentHeldItem;
    public Rigidbody _currentHeldItemRigidbody;

    /// <summary>
    /// Item types this zone reacts to. They drive the enter events, the particle hint and
    /// IsItemAllowed.
    /// </summary>
    public List<PatientItemType> _allowedItemTypes = new List<PatientItemType>();

    public GameObject _soundToPlay;
    public bool _playSoundOnDrop = true;

    public ParticleSystem _particleSystem;
    public bool _canDrop = true;

    public bool _heldItemMovesWithAnchor = true;
    /// <summary>
    /// Options read by HoldItem: whether the item takes the anchor's parent, whether its throwable
    /// component is disabled, and whether it copies the anchor's scale.
    /// </summary>
    public bool _heldItemHasAnchorsParent = false;
    public bool _heldItemDestroyThrowable = true;
    public bool _heldItemHasAnchorSize = false;

    /// <summary>
    /// Each event in these lists is started and then ended at once, on drop and on entry
    /// respectively.
    /// </summary>
    public List<GameEvent> _eventsOnDrop = new List<GameEvent>();
    public List<GameEvent> _eventsOnEnter = new List<GameEvent>();

    Player _player;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // With no particle system assigned, the hint is skipped.
        if(_particleSystem != null)
        {
            bool playParticles = false;
            foreach(PatientItemType allowedType in _allowedItemTypes)
            {
                // One allowed type in the player's hands is enough to play the effect.
                if (Singleton<Player>.Instance.IsHoldingItem(allowedType))
                {
                    playParticles = true;
                }
            }

            if (playParticles)
            {
                // Play and Stop are called only when the state changes, not on every frame.
                if (!_particleSystem.isPlaying)
                {
                    _particleSystem.Play();
                }
            }
            else
            {
                if (_particleSystem.isPlaying)
                {
                    _particleSystem.Stop();
                }
            }
        }
        
    }

    public bool HasItem()
    {
        return _currentHeldItem != null;
    }

    public void ReleaseAndResetItem()
    {
        // Passing the held item makes RemoveItem act, and the respawn flag makes it also call
        // Respawn. With nothing held, this call does nothing.
        RemoveItem(_currentHeldItem, true);
    }

    public void ItemEnters(VireThrowable item)
    {
        //if this item is holdable by the player and the player currently does not hold it, call its drop event
        PatientItem holdable = item._patientItem;

        if (holdable != null)
        {
            // An item that is already held here does not fire the enter events again.
            if (_currentHeldItem != item)
            {
                if (_allowedItemTypes.Contains(holdable.GetPatientItemType()))
                {
                    foreach (GameEvent enterEvent in _eventsOnEnter)
                    {
                        Singleton<EventManager>.Instance.StartEvent(enterEvent);
                        Singleton<EventManager>.Instance.EndEvent(enterEvent);
                    }
                }
            }
        }
    }

    public void RemoveItem(VireThrowable item, bool respawn = false)
    {
        // A null item, or any item other than the held one, leaves the zone unchanged.
        if (_currentHeldItem != null && _currentHeldItem == item)
        {
            _currentHeldItemRigidbody.freezeRotation = true;
            // Removing all constraints lets physics move the item again after HoldItem froze it.
            _currentHeldItemRigidbody.constraints = RigidbodyConstraints.None;
            _currentHeldItem.OnDropzoneLeave();

            if (respawn)
            {
                item.gameObject.GetComponent<VireThrowable>().enabled = true; //throwable is reactivated, then the respawn gets called
                _currentHeldItem.Respawn();
            }

            // The references are cleared last because the steps above still use them.
            _currentHeldItem = null;
            _currentHeldItemRigidbody = null;
        }
    }

    public void HoldItem(VireThrowable item, bool force = false)
    {
        if(_currentHeldItem != null)
        {
            // The previous item is released without respawning so that the new one can take its
            // place.
            RemoveItem(_currentHeldItem, false);
        }

        if (_heldItemDestroyThrowable)
        {
            // Disabling this component stops the item acting as a throwable while it is held.
            // RemoveItem enables it again only when respawning.
            item.gameObject.GetComponent<VireThrowable>().enabled = false;
        }

        _currentHeldItem = item;
        _currentHeldItemRigidbody = item.gameObject.GetComponent<Rigidbody>();

        // The item is reparented only if the anchor has a parent.
        if (_heldItemHasAnchorsParent)
        {
            if (_anchor.transform.parent != null)
            {
                _currentHeldItem.transform.parent = _anchor.transform.parent;
            }
        }

        Debug.Log("Holding Item " + _currentHeldItem.gameObject.name + " now");
        _currentHeldItem.SetCurrentDropzone(this);
        _currentHeldItem.OnDropzoneDrop();
        _currentHeldItemRigidbody.freezeRotation = true;
        // FreezeAll keeps the item fixed at the anchor pose that is set below.
        _currentHeldItemRigidbody.constraints = RigidbodyConstraints.FreezeAll;

        // The position is copied in world space, and the rotation is copied as local Euler angles.
        _currentHeldItem.transform.position = _anchor.transform.position;
        _currentHeldItem.transform.localEulerAngles = _anchor.transform.localEulerAngles;

        if (_heldItemHasAnchorSize)
        {
            _currentHeldItem.transform.localScale = _anchor.transform.localScale;
        }

        _currentHeldItem.transform.localEulerAngles = _anchor.transform.localEulerAngles;


        foreach (GameEvent eventOnDrop in _eventsOnDrop)
        {
            Singleton<EventManager>.Instance.StartEvent(eventOnDrop);
            Singleton<EventManager>.Instance.EndEvent(eventOnDrop);
        }

        // A new instance of the sound prefab is spawned at the anchor each time an item is held.
        if(_playSoundOnDrop && _soundToPlay != null)
        {
            GameObject sound = Instantiate(_soundToPlay);
            sound.transform.position = _anchor.transform.position;
        }
    }

    public bool IsHoldingItem()
    {
        return _currentHeldItem != null;
    }

    public bool IsItemAllowed(PatientItemType type)
    {
        return _allowedItemTypes.Contains(type);
    }
}
