// Stand-in for the Unity engine (not Unity's code): the engine components that the game uses.
// Nothing is rendered or heard: sounds, animations, particles and renderers keep their state, and
// a sound plays for the length of its clip.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _startTime;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        // As in Unity: on by default; the source plays when its object becomes active.
        public bool playOnAwake = true;

        public bool isPlaying
        {
            get { return _playing && (loop || Time.time < _startTime + (clip == null ? 0f : clip.length)); }
        }

        public void Play()
        {
            _playing = clip != null;
            _startTime = Time.time;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            _playing = oneShot != null;
            _startTime = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }

        public void Pause()
        {
            _playing = false;
        }
    }

    public class AnimationClip : Object
    {
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // Keeps its parameters; the last trigger set stands for the state it plays.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _state = "";

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            _state = name;
        }

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public int GetInteger(string name) { return _parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // The layer index is ignored and one clip is always given, named after the last
            // trigger, or empty before any; Unity gives the clips actually playing on that layer.
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = _state } } };
        }
    }

    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here; Unity's Shader.Find gives null for a shader it
            // cannot find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public HideFlags hideFlags;
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            shader = source.shader;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        public Material[] materials
        {
            // Unlike Unity, whose materials getter hands out instanced copies, this array holds
            // the renderer's own materials, so a change to one of them reaches the renderer.
            get { return material == null ? new Material[0] : new[] { material }.Concat(_more).ToArray(); }
            set
            {
                material = value.FirstOrDefault();
                _more = value.Skip(1).ToArray();
            }
        }

        private Material[] _more = new Material[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public bool useWorldSpace = true;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public Vector3 GetPosition(int index) { return _positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        private Vector3 _force;
        private Vector3 _torque;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        /// <summary>
        /// Only Acceleration is scaled by the mass; Impulse and VelocityChange are added as a plain
        /// force and spread over the next step, whereas Unity changes the velocity at once for
        /// those modes.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            _force += mode == ForceMode.Acceleration ? force * mass : force;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            _force += force;
            _torque += Vector3.Cross(position - transform.position, force);
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position);
        }

        // A plain stand-in, not a physics engine: the forces added since the last step change the
        // velocities (the torque over the mass, the angular one), and the velocities move the body.
        // No gravity, no drag, no constraints.
        internal void Step(float dt)
        {
            Vector3 force = _force, torque = _torque;
            _force = _torque = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            velocity += force / mass * dt;
            angularVelocity += torque / mass * dt;
            if (velocity != Vector3.zero)
            {
                transform.position += velocity * dt;
            }
            if (angularVelocity != Vector3.zero)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
        }
    }

    // A collider is the box of its object's world scale around its position; there is no collision
    // detection: the host delivers trigger and collision messages.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        // Each frame, after FixedUpdate: every body moves by its forces and velocities (Rigidbody.Step).
        public static void Simulate(float step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(step);
            }
        }

        // Nearest collider box hit within maxDistance, on a layer in layerMask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min = c.transform.position - c.transform.lossyScale / 2f, max = c.transform.position + c.transform.lossyScale / 2f;
                float near = 0f, far = best;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-6f)
                    {
                        hit = o >= lo && o <= hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                // A ray that starts inside a box hits it at distance 0 here; Unity's raycast does
                // not report a collider the ray starts inside.
                if (hit && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
