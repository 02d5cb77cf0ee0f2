// Stand-in for the Unity engine: colliders and casts, rigidbodies, animation, renderers, audio and
// cameras. No physics solver and no drawing: colliders are boxes that casts test, a rigidbody moves
// by its velocity, a renderer is seen while it stands in front of the main camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A box, centre and size in the object's space, set by the scene.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3 (1, 1, 1);
        public bool isTrigger;

        public Bounds bounds
        {
            get {
                Vector3 h = size / 2;
                Vector3 ex = transform.TransformDirection (new Vector3 (h.x, 0, 0));
                Vector3 ey = transform.TransformDirection (new Vector3 (0, h.y, 0));
                Vector3 ez = transform.TransformDirection (new Vector3 (0, 0, h.z));
                Vector3 e = new Vector3 (Math.Abs (ex.x) + Math.Abs (ey.x) + Math.Abs (ez.x),
                                         Math.Abs (ex.y) + Math.Abs (ey.y) + Math.Abs (ez.y),
                                         Math.Abs (ex.z) + Math.Abs (ey.z) + Math.Abs (ez.z));
                return new Bounds (transform.TransformPoint (center), e * 2);
            }
        }

        /// <summary>Where a ray from outside the box enters it within maxDistance; a ray that starts inside misses.</summary>
        internal bool Cast (Vector3 origin, Vector3 direction, float maxDistance, ref RaycastHit hit)
        {
            Vector3 o = transform.InverseTransformPoint (origin) - center;
            Vector3 d = transform.InverseTransformDirection (direction);
            Vector3 h = size / 2;
            float near = 0, far = maxDistance;
            int axis = -1;
            for (int i = 0; i < 3; i++) {
                if (Math.Abs (d[i]) < 1e-9f) {
                    if (Math.Abs (o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > near) {
                    near = t1;
                    axis = i;
                }
                far = Math.Min (far, t2);
                if (near > far) return false;
            }
            if (axis < 0) return false;
            hit.transform = transform;
            hit.distance = near;
            hit.point = origin + direction * near;
            hit.normal = transform.TransformDirection (new Vector3 (axis == 0 ? -Math.Sign (d.x) : 0,
                                                                    axis == 1 ? -Math.Sign (d.y) : 0,
                                                                    axis == 2 ? -Math.Sign (d.z) : 0));
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active collider that the ray enters within distance.</summary>
        public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit ();
            bool any = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider> ()) {
                RaycastHit h = new RaycastHit ();
                if (c.Cast (ray.origin, ray.direction, distance, ref h) && (!any || h.distance < hitInfo.distance)) {
                    hitInfo = h;
                    any = true;
                }
            }
            return any;
        }

        public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast (new Ray (start, end - start), out hitInfo, Vector3.Distance (start, end));
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
    }

    /// <summary>Moves by its velocity each frame, less what drag takes; no gravity and no contacts.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public RigidbodyConstraints constraints;
    }

    /// <summary>What OnCollisionEnter and OnCollisionExit receive; the stand-in never sends them.</summary>
    public class Collision
    {
        public GameObject gameObject;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        public float speed = 1.0f;
        public float length { get { return clip.length; } }
    }

    public class Animation : Component
    {
        public List<AnimationClip> clips = new List<AnimationClip> ();
        /// <summary>The clip last played; the host reads it to show what the player would see.</summary>
        public string playingClip;
        Dictionary<string, AnimationState> states;

        public void AddClip (AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add (clip);
        }

        /// <summary>The clip's state, or null where there is no clip of that name.</summary>
        public AnimationState this[string name]
        {
            get {
                if (states == null) {
                    states = new Dictionary<string, AnimationState> ();
                    foreach (AnimationClip c in clips) states[c.name] = new AnimationState { clip = c };
                }
                AnimationState state;
                return name != null && states.TryGetValue (name, out state) ? state : null;
            }
        }

        public AnimationClip GetClip (string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        public void CrossFade (string animation)
        {
            playingClip = animation;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        internal bool seen;
    }

    /// <summary>A device: plays no sound.</summary>
    public class AudioSource : Behaviour
    {
        public void Play ()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000.0f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get {
                foreach (GameObject g in FrameLoop.objects) {
                    Camera c = g.activeInHierarchy && g.CompareTag ("MainCamera") ? g.GetComponent<Camera> () : null;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        internal bool Sees (Vector3 point)
        {
            float depth = transform.InverseTransformPoint (point).z;
            return depth > 0 && depth <= farClipPlane;
        }
    }
}
