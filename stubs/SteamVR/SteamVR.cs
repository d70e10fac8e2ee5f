// Stand-in for the VR device layer (Valve.VR / Valve.VR.InteractionSystem), not its code: written
// from the game's calls. Controller actions keep states that the host sets, a haptic pulse logs one
// line, and a hand attaches and detaches the objects the host tells it to grab and release.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Valve.VR
{
    public enum SteamVR_Input_Sources
    {
        Any,
        LeftHand,
        RightHand
    }

    // A button action. The host sets its state per hand; Any is true while either hand's is.
    [System.Serializable]
    public class SteamVR_Action_Boolean
    {
        private readonly Dictionary<SteamVR_Input_Sources, bool> _states = new Dictionary<SteamVR_Input_Sources, bool>();

        public bool GetState(SteamVR_Input_Sources inputSource)
        {
            if (inputSource == SteamVR_Input_Sources.Any)
            {
                return _states.Values.Any(state => state);
            }
            return _states.TryGetValue(inputSource, out bool state) && state;
        }

        // For the host. Setting Any sets both hands.
        public void SetState(SteamVR_Input_Sources inputSource, bool state)
        {
            if (inputSource == SteamVR_Input_Sources.Any)
            {
                _states[SteamVR_Input_Sources.LeftHand] = state;
                _states[SteamVR_Input_Sources.RightHand] = state;
                return;
            }
            _states[inputSource] = state;
        }
    }

    // An axis action. The host sets its value per hand; Any gives the left hand's unless it is zero.
    [System.Serializable]
    public class SteamVR_Action_Vector3
    {
        private readonly Dictionary<SteamVR_Input_Sources, Vector3> _axes = new Dictionary<SteamVR_Input_Sources, Vector3>();

        public Vector3 GetAxis(SteamVR_Input_Sources inputSource)
        {
            if (inputSource == SteamVR_Input_Sources.Any)
            {
                Vector3 left = GetAxis(SteamVR_Input_Sources.LeftHand);
                return left != Vector3.zero ? left : GetAxis(SteamVR_Input_Sources.RightHand);
            }
            return _axes.TryGetValue(inputSource, out Vector3 axis) ? axis : Vector3.zero;
        }

        // For the host. Setting Any sets both hands.
        public void SetAxis(SteamVR_Input_Sources inputSource, Vector3 axis)
        {
            if (inputSource == SteamVR_Input_Sources.Any)
            {
                _axes[SteamVR_Input_Sources.LeftHand] = axis;
                _axes[SteamVR_Input_Sources.RightHand] = axis;
                return;
            }
            _axes[inputSource] = axis;
        }
    }

    // A vibration action; indexing it by hand gives that hand's controller.
    public class SteamVR_Action_Vibration
    {
        private readonly Dictionary<SteamVR_Input_Sources, SteamVR_Action_Vibration_Source> _sources = new Dictionary<SteamVR_Input_Sources, SteamVR_Action_Vibration_Source>();

        public SteamVR_Action_Vibration_Source this[SteamVR_Input_Sources inputSource]
        {
            get
            {
                if (!_sources.TryGetValue(inputSource, out SteamVR_Action_Vibration_Source source))
                {
                    source = new SteamVR_Action_Vibration_Source(inputSource);
                    _sources[inputSource] = source;
                }
                return source;
            }
        }
    }

    public class SteamVR_Action_Vibration_Source
    {
        public SteamVR_Action_Vibration_Source(SteamVR_Input_Sources inputSource)
        {
            this.inputSource = inputSource;
        }

        public SteamVR_Input_Sources inputSource { get; private set; }

        // There is no controller to shake: each pulse is one line of the log.
        public void Execute(float secondsFromNow, float durationSeconds, float frequency, float amplitude)
        {
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "SteamVR haptic pulse {0}: in {1} s for {2} s at {3} Hz, amplitude {4}",
                inputSource, secondsFromNow, durationSeconds, frequency, amplitude));
        }
    }

    public static class SteamVR_Actions
    {
        private static readonly SteamVR_Action_Vibration _defaultHaptic = new SteamVR_Action_Vibration();
        private static readonly SteamVR_Action_Boolean _defaultInteractUI = new SteamVR_Action_Boolean();

        // The controllers' select button, which the host presses.
        public static SteamVR_Action_Boolean default_InteractUI { get { return _defaultInteractUI; } }

        public static SteamVR_Action_Vibration default_Haptic { get { return _defaultHaptic; } }
    }
}

namespace Valve.VR.InteractionSystem
{
    // A controller hand. It holds one object at a time, parented to the hand; attaching and detaching
    // send OnAttachedToHand(Hand) and OnDetachedFromHand(Hand) to every script on the object, as the
    // VR layer does with Unity's messages.
    public class Hand : MonoBehaviour
    {
        public SteamVR_Input_Sources handType;

        private GameObject _attachedObject;
        private Transform _attachedObjectOriginalParent;

        public GameObject currentAttachedObject
        {
            get { return _attachedObject != null ? _attachedObject : null; }
        }

        public bool ObjectIsAttached(GameObject obj)
        {
            return obj != null && currentAttachedObject == obj;
        }

        // Takes the object into this hand, out of the other hand if that holds it. An inactive object,
        // or one whose throwables are all disabled (a dropzone may switch them off), is not picked up.
        public void AttachObject(GameObject objectToAttach)
        {
            if (objectToAttach == null || ObjectIsAttached(objectToAttach))
            {
                return;
            }
            Throwable[] throwables = objectToAttach.GetComponents<Throwable>();
            if (!objectToAttach.activeInHierarchy || (throwables.Length > 0 && !throwables.Any(t => t.enabled)))
            {
                Debug.Log("Hand::AttachObject " + objectToAttach.name + " cannot be picked up now");
                return;
            }

            Hand holdingHand = HoldingHand(objectToAttach);
            if (holdingHand != null)
            {
                holdingHand.DetachObject(objectToAttach);
            }
            if (currentAttachedObject != null)
            {
                DetachObject(currentAttachedObject);
            }

            _attachedObject = objectToAttach;
            _attachedObjectOriginalParent = objectToAttach.transform.parent;
            objectToAttach.transform.SetParent(transform, true);
            objectToAttach.transform.localPosition = Vector3.zero;

            Debug.Log("Hand::AttachObject " + objectToAttach.name + " to " + handType);
            SendToScripts(objectToAttach, "OnAttachedToHand");
        }

        // Lets go of the object; it goes back under its former parent, keeping where it is now.
        public void DetachObject(GameObject objectToDetach, bool restoreOriginalParent = true)
        {
            if (objectToDetach == null || !ObjectIsAttached(objectToDetach))
            {
                return;
            }
            _attachedObject = null;
            objectToDetach.transform.SetParent(restoreOriginalParent ? _attachedObjectOriginalParent : null, true);
            _attachedObjectOriginalParent = null;

            Debug.Log("Hand::DetachObject " + objectToDetach.name + " from " + handType);
            SendToScripts(objectToDetach, "OnDetachedFromHand");
        }

        // For the host: the active hand of that type in the scene, else a new one named and tagged
        // after it ("LeftHand", "RightHand").
        public static Hand GetHand(SteamVR_Input_Sources handType)
        {
            Hand hand = FindObjectsOfType<Hand>().FirstOrDefault(h => h.handType == handType);
            if (hand == null)
            {
                GameObject handObject = new GameObject(handType.ToString());
                handObject.tag = handType.ToString();
                hand = handObject.AddComponent<Hand>();
                hand.handType = handType;
            }
            return hand;
        }

        // For the host: the hand that holds the object, or null.
        public static Hand HoldingHand(GameObject obj)
        {
            return FindObjectsOfType<Hand>().FirstOrDefault(h => h.ObjectIsAttached(obj));
        }

        private void SendToScripts(GameObject obj, string message)
        {
            foreach (MonoBehaviour script in obj.GetComponents<MonoBehaviour>())
            {
                EngineHost.Send(script, message, this);
            }
        }
    }

    // A grabbable object; a hand tells it when it is taken and let go. A rigidbody comes with it.
    [RequireComponent(typeof(Rigidbody))]
    public class Throwable : MonoBehaviour
    {
        protected virtual void OnAttachedToHand(Hand hand)
        {
        }

        protected virtual void OnDetachedFromHand(Hand hand)
        {
        }
    }
}
