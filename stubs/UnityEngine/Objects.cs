// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms,
// messages, coroutines and invokes. The frame loop that drives them is EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>False for null and, as in Unity, for an object that has been destroyed.</summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        /// <summary>Clones a game object with its children, components and field values.</summary>
        public static Object Instantiate(Object original) { return EngineHost.Clone((GameObject)original); }

        public static void Destroy(Object obj)
        {
            // The object goes at once here, whereas Unity delays the actual destruction until
            // after the current Update loop.
            if (obj) obj.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string can be set here; Unity throws for a tag that is not defined in the tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";
        bool active = true;
        internal bool keep;
        internal bool inScene;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.Register(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value && inScene) EngineHost.AwakeAll(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (inScene && activeInHierarchy) EngineHost.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t && c) return t;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type && c) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Hierarchy(true))
                foreach (Component c in go.components) if (c is T t && c) found.Add(t);
            return found.ToArray();
        }

        /// <summary>This object and its descendants, depth first; only active ones if asked.</summary>
        internal List<GameObject> Hierarchy(bool activeOnly)
        {
            List<GameObject> all = new List<GameObject>();
            if (activeOnly && !activeInHierarchy) return all;
            all.Add(this);
            foreach (Transform child in transform.children.ToArray()) all.AddRange(child.gameObject.Hierarchy(activeOnly));
            return all;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in Hierarchy(true)) received |= EngineHost.Send(go, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Matches the whole name only; Unity also takes a path such as a parent and child name
        /// joined by '/'.
        /// </summary>
        public static GameObject Find(string name) { return EngineHost.Find(go => go.name == name); }
        /// <summary>
        /// An undefined tag just finds nothing here, whereas Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return EngineHost.Find(go => go.tag == tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) c.DestroyNow();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            EngineHost.Unregister(this);
            base.DestroyNow();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return gameObject.audio; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }

        internal Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = c.destroyed = false;
            return c;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (awoken) EngineHost.Call(this, "OnDestroy", null);
            gameObject.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

        public Vector3 position
        {
            // World position and rotation come from parent positions and rotations alone; there is
            // no scale, so a parent's scale never moves or stretches a child as it would in Unity.
            get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos; }
            set { localPos = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Setting a parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                    if (!value.gameObject.inScene) EngineHost.Unregister(gameObject);
                }
                position = p;
                rotation = r;
            }
        }

        /// <summary>A transform goes only with its game object.</summary>
        internal override void DestroyNow() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this field runs no code here, whereas Unity calls OnEnable or OnDisable on the
        /// change.
        /// </summary>
        public bool enabled = true;
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double waitUntil;
        internal Coroutine waitFor;
        internal int lastFrame = -1;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            return EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Invoke(this, methodName, value), methodName);
        }

        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutine(this, routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, methodName = methodName, next = EngineHost.now + time, rate = repeatRate });
        }
        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName); }
        public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == this && i.methodName == methodName); }
    }
}
