// Stand-in for Unity's object model (Object, GameObject, Component, Transform, RectTransform,
// Behaviour, MonoBehaviour, the coroutine yields and the script attributes): a hierarchy kept in
// memory whose life cycle Host drives as Unity would. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
            set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
        }

        // False for null and for what Destroy has removed.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        /// <summary>
        /// Unity's Instantiate(original) keeps the original's rotation. This stub keeps only the
        /// position and gives the copy Quaternion.identity.
        /// </summary>
        public static GameObject Instantiate(GameObject original) { return Host.Clone(original, original.transform.position, Quaternion.identity, null); }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation, null); }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) { return Host.Clone(original, position, rotation, parent); }
        public static void Destroy(Object obj) { Host.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Host.Destroy(obj, t); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object") { }

        // Passing typeof(RectTransform) makes the transform a RectTransform, as for UI objects.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (Type type in types)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Host.components.Add(c);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Adds what [RequireComponent] names first; out of a scene build, Awake and OnEnable run at once.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Awaken(transform);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Activate(transform);
            if (was && !activeInHierarchy) Host.Deactivate(transform);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject g in Host.objects)
                if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        // World position: the parent's position plus its world scale times the local position.
        public Vector3 position
        {
            // Unity also turns the local position by the parents' rotations. This stub ignores
            // rotation, so positions differ under a rotated parent.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        // Moves under another parent and keeps the world position.
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            // Unity also keeps the world rotation and scale by changing the local ones. This stub
            // keeps only the world position, so lossyScale follows the new parent.
            position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Unity measures anchoredPosition from the anchors and pivot. This stub treats it as the x
        /// and y of localPosition.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; Host.EnabledChanged(this); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Host.Call(this, methodName)); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine { }
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
