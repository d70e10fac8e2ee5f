using System.Collections.Generic;
using UnityEngine;
using Valve.VR;
using Valve.VR.InteractionSystem;

/// <summary>
/// The game's grabbable item. It keeps the player's hands up to date (Player._throwableLeft/Right),
/// tracks the dropzones whose triggers it is in, and when let go drops itself into the last one
/// entered that is active and allows its item type. It remembers where it started so a dropzone can
/// respawn it there. It observes game events so that subclasses can react to them.
/// </summary>
public class VireThrowable : Throwable, IEventObserver
{
    public PatientItem _patientItem;

    protected ThrowableDropzone _currentDropzone;

    private List<ThrowableDropzone> _potentialDropzones = new List<ThrowableDropzone>();
    private Hand _hand;
    private bool _addingToDropzone;

    private Transform _spawnParent;
    private Vector3 _spawnLocalPosition;
    private Quaternion _spawnLocalRotation;
    private Vector3 _spawnLocalScale;

    /// <summary>
    /// The start pose is taken here, when the item first becomes active. The item registers itself,
    /// so subclasses need not (a second registration is only logged by the event manager).
    /// </summary>
    protected virtual void Awake()
    {
        if (_patientItem == null)
        {
            _patientItem = GetComponent<PatientItem>();
        }

        TakeSpawnPose();
        Singleton<EventManager>.Instance.RegisterObserver(this);
    }

    /// <summary>
    /// Taken again here for an item placed right after it was spawned (MainTabletInterface's
    /// medicine). A subclass with its own Start keeps the pose taken in Awake.
    /// </summary>
    void Start()
    {
        TakeSpawnPose();
    }

    private void TakeSpawnPose()
    {
        _spawnParent = transform.parent;
        _spawnLocalPosition = transform.localPosition;
        _spawnLocalRotation = transform.localRotation;
        _spawnLocalScale = transform.localScale;
    }

    void OnDestroy()
    {
        Singleton<EventManager>.Instance.DeregisterObserver(this);
    }

    /// <summary>
    /// Taking the item out of a dropzone releases it there without respawn.
    /// </summary>
    protected override void OnAttachedToHand(Hand hand)
    {
        base.OnAttachedToHand(hand);
        Debug.Log("VireThrowable::OnAttachedToHand " + gameObject.name + " in " + hand.handType);
        _hand = hand;

        if (hand.handType == SteamVR_Input_Sources.LeftHand)
        {
            Singleton<Player>.Instance._throwableLeft = this;
        }
        else if (hand.handType == SteamVR_Input_Sources.RightHand)
        {
            Singleton<Player>.Instance._throwableRight = this;
        }

        if (_currentDropzone != null)
        {
            ThrowableDropzone dropzone = _currentDropzone;
            _currentDropzone = null;
            dropzone.RemoveItem(this);
        }
    }

    /// <summary>
    /// A dropzone's drop events run before a subclass's own code after base.OnDetachedFromHand.
    /// </summary>
    protected override void OnDetachedFromHand(Hand hand)
    {
        base.OnDetachedFromHand(hand);
        Debug.Log("VireThrowable::OnDetachedFromHand " + gameObject.name + " from " + hand.handType);
        _hand = null;

        if (Singleton<Player>.Instance._throwableLeft == this)
        {
            Singleton<Player>.Instance._throwableLeft = null;
        }
        if (Singleton<Player>.Instance._throwableRight == this)
        {
            Singleton<Player>.Instance._throwableRight = null;
        }

        // Chosen before HoldItem, whose drop events may clear the list (ScenarioTutorial).
        ThrowableDropzone dropzone = _addingToDropzone ? null : GetDropzoneToDropInto();
        if (dropzone != null)
        {
            dropzone.HoldItem(this);
        }
    }

    /// <summary>
    /// A zone switched off while the item was inside never sends a trigger exit, so inactive zones
    /// are skipped here.
    /// </summary>
    private ThrowableDropzone GetDropzoneToDropInto()
    {
        if (_patientItem == null)
        {
            return null;
        }

        for (int i = _potentialDropzones.Count - 1; i >= 0; i--)
        {
            ThrowableDropzone dropzone = _potentialDropzones[i];
            if (dropzone != null && dropzone.gameObject.activeInHierarchy && dropzone._canDrop
                && dropzone.IsItemAllowed(_patientItem.GetPatientItemType()))
            {
                return dropzone;
            }
        }
        return null;
    }

    public void OnTriggerEnter(Collider other)
    {
        ThrowableDropzone dropzone = other.gameObject.GetComponentInParent<ThrowableDropzone>();
        if (dropzone != null && !_potentialDropzones.Contains(dropzone))
        {
            _potentialDropzones.Add(dropzone);
            dropzone.ItemEnters(this);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        ThrowableDropzone dropzone = other.gameObject.GetComponentInParent<ThrowableDropzone>();
        if (dropzone != null)
        {
            _potentialDropzones.Remove(dropzone);
        }
    }

    public void ClearPotentialDropzones()
    {
        _potentialDropzones.Clear();
    }

    /// <summary>
    /// Puts the item into the dropzone without the player: out of the hand holding it and out of
    /// the zone it was in. Nothing happens if the zone already holds it.
    /// </summary>
    public void AddToDropzone(ThrowableDropzone dropzone)
    {
        Debug.Log("VireThrowable::AddToDropzone " + gameObject.name + " into " + dropzone.gameObject.name);
        if (_hand != null)
        {
            // Let go without dropping into a zone the item happens to be in.
            _addingToDropzone = true;
            _hand.DetachObject(gameObject);
            _addingToDropzone = false;
        }

        if (dropzone._currentHeldItem == this)
        {
            return;
        }

        if (_currentDropzone != null && _currentDropzone != dropzone)
        {
            ThrowableDropzone previous = _currentDropzone;
            _currentDropzone = null;
            previous.RemoveItem(this);
        }

        dropzone.HoldItem(this);
    }

    public void SetCurrentDropzone(ThrowableDropzone dropzone)
    {
        _currentDropzone = dropzone;
    }

    public virtual void OnDropzoneDrop()
    {
        Debug.Log("VireThrowable::OnDropzoneDrop " + gameObject.name);
    }

    public virtual void OnDropzoneLeave()
    {
        Debug.Log("VireThrowable::OnDropzoneLeave " + gameObject.name);
    }

    /// <summary>
    /// Back under the parent it started with, at its start pose and size, at rest.
    /// </summary>
    public void Respawn()
    {
        Debug.Log("VireThrowable::Respawn " + gameObject.name);
        _currentDropzone = null;

        transform.SetParent(_spawnParent, false);
        transform.localPosition = _spawnLocalPosition;
        transform.localRotation = _spawnLocalRotation;
        transform.localScale = _spawnLocalScale;

        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity = Vector3.zero;
        }
    }

    public virtual void EventStarted(GameEvent startedEvent)
    {
    }

    public virtual void EventEnded(GameEvent endedEvent)
    {
    }
}
