// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
// No rendering, no editor; what is here works as the game's scripts expect of Unity 4.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>False for null and for destroyed objects.</summary>
        public static implicit operator bool (Object o)
        {
            return !ReferenceEquals (o, null) && !o.destroyed;
        }

        /// <summary>Clones a game object, or the game object of a component, with its children.</summary>
        public static Object Instantiate (Object original)
        {
            return FrameLoop.Clone (original);
        }

        /// <summary>Destroys a game object or one component at the end of the frame.</summary>
        public static void Destroy (Object o)
        {
            FrameLoop.destroying.Add (o);
        }

        public static void DontDestroyOnLoad (Object o)
        {
            Component c = o as Component;
            FrameLoop.kept.Add (c != null ? c.gameObject : (GameObject)o);
        }

        /// <summary>The components of type T on active game objects.</summary>
        public static T[] FindObjectsOfType<T> () where T : Component
        {
            List<T> found = new List<T> ();
            foreach (GameObject g in FrameLoop.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T && !c.destroyed) found.Add ((T)c);
            return found.ToArray ();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component> ();
        internal bool active = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject (string name)
        {
            this.name = name;
            transform = AddComponent<Transform> ();
            FrameLoop.objects.Add (this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Animation animation { get { return GetComponent<Animation> (); } }

        public void SetActive (bool value)
        {
            active = value;
            if (value) FrameLoop.Wake (this);
        }

        public bool CompareTag (string value)
        {
            return tag == value;
        }

        public T AddComponent<T> () where T : Component, new()
        {
            T c = new T ();
            c.gameObject = this;
            components.Add (c);
            if (transform != null) FrameLoop.Wake (this);
            return c;
        }

        public T GetComponent<T> () where T : Component
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)c;
            return null;
        }

        /// <summary>This object's component of type T, else the first one among its children, depth first.</summary>
        public T GetComponentInChildren<T> () where T : Component
        {
            // The search here does not look at whether a child is active, so it can return a
            // component on an inactive child, while Unity returns only components found on active
            // game objects.
            T found = GetComponent<T> ();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T> ();
            return found;
        }

        /// <summary>The active game objects carrying the tag.</summary>
        public static GameObject[] FindGameObjectsWithTag (string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException for it.
            return FrameLoop.objects.FindAll (g => g.tag == tag && g.activeInHierarchy).ToArray ();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get { return GetComponent<Collider> (); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

        public bool CompareTag (string value)
        {
            return gameObject.tag == value;
        }

        public T GetComponent<T> () where T : Component
        {
            return gameObject.GetComponent<T> ();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke (string methodName, float time)
        {
            FrameLoop.pending.Add (new FrameLoop.Pending (this, methodName, null, time, -1.0f));
        }

        public void InvokeRepeating (string methodName, float time, float repeatRate)
        {
            FrameLoop.pending.Add (new FrameLoop.Pending (this, methodName, null, time, repeatRate));
        }

        public void CancelInvoke ()
        {
            FrameLoop.pending.RemoveAll (p => p.target == this && p.method != null);
        }

        public void CancelInvoke (string methodName)
        {
            FrameLoop.pending.RemoveAll (p => p.target == this && p.method == methodName);
        }

        /// <summary>Runs the routine to its first yield, then on at each frame or wait it yields.</summary>
        public void StartCoroutine (IEnumerator routine)
        {
            FrameLoop.Pending p = new FrameLoop.Pending (this, null, routine, 0.0f, 0.0f);
            if (p.Advance ()) FrameLoop.pending.Add (p);
        }

        /// <summary>Starts the behaviour's coroutine method of that name, whatever its access.</summary>
        public void StartCoroutine (string methodName)
        {
            // A name with no such method leaves m null, so the next line throws
            // NullReferenceException here, while Unity logs an error and starts nothing.
            MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine ((IEnumerator)m.Invoke (this, null));
        }
    }

    public sealed class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform> ();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint (localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { if (value.magnitude > 1e-6f) rotation = Quaternion.LookRotation (value); }
        }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove (this);
                parentTransform = value;
                if (value != null) value.children.Add (this);
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public void Rotate (Vector3 eulerAngles)
        {
            localRot = localRot * Quaternion.Euler (eulerAngles);
        }

        public Vector3 TransformPoint (Vector3 point)
        {
            // This stub's transforms have no scale, so the point is only rotated and moved, while
            // Unity's TransformPoint also scales it by the transform's scale.
            return position + rotation * point;
        }

        public Vector3 InverseTransformPoint (Vector3 point)
        {
            return Quaternion.Inverse (rotation) * (point - position);
        }

        public Vector3 TransformDirection (Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection (Vector3 direction)
        {
            return Quaternion.Inverse (rotation) * direction;
        }
    }
}
