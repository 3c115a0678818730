// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, RequireComponent): a tree of named objects with components, found by
// path, destroyed at the end of the frame, copied by Instantiate. The frame loop that drives them is
// in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = string.Empty;
        static int nextId;
        readonly int instanceId = ++nextId;

        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return Engine.Copy(go, null) as T;
            Component c = original as Component;
            return Engine.Copy(c.gameObject, null).GetComponent(c.GetType()) as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>Kept across scene loads (DontDestroyOnLoad), for root objects.</summary>
        internal bool keep;
        /// <summary>Made by the stand-in for a scene object the code asked for: a GetComponent of an
        /// engine type it lacks adds a blank one.</summary>
        internal bool blank;
        /// <summary>A scene object: a child path the code asks for that is not there is made blank.
        /// The example can seal one whose children it placed in full.</summary>
        internal bool scene;
        internal bool sealedTree;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObjectRef = this });
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.parentRef == null || transform.parentRef.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            if (blank && !destroyed && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
                return AddComponent(type);
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponent(type, null);

        /// <summary>Adds a component; configure sets its values before Awake, as a scene's inspector does.</summary>
        internal Component AddComponent(Type type, Action<Component> configure)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => !c.destroyed && r.m_Type0.IsInstanceOfType(c))) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            configure?.Invoke(c);
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        /// <summary>Finds an active object: "/a/b" from the roots, "a/b" or "name" anywhere. The loaded
        /// scene is searched before the objects kept across loads. A scene object that is not there at
        /// all, active or not, is made blank at that path.</summary>
        public static GameObject Find(string name) => Engine.FindPath(name, true);
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentRef)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) return;
                list.AddRange(t.gameObject.GetComponents<T>());
                foreach (Transform ch in t.children.ToList()) Walk(ch);
            }
            Walk(transform);
            return list.ToArray();
        }

        /// <summary>A field-for-field copy, for Instantiate.</summary>
        internal Component ShallowCopy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;

        public Vector3 localPosition { get => local; set => local = value; }
        /// <summary>World position: the parent's, plus the local offset scaled by the parent's scale
        /// (a parent mirrored in x mirrors its children); rotation is left out.</summary>
        public Vector3 position
        {
            get => parentRef == null ? local : parentRef.position + Scale(local, parentRef.lossyScale, false);
            set => local = parentRef == null ? value : Scale(value - parentRef.position, parentRef.lossyScale, true);
        }
        static Vector3 Scale(Vector3 v, Vector3 s, bool undo) =>
            undo ? new Vector3(s.x == 0 ? v.x : v.x / s.x, s.y == 0 ? v.y : v.y / s.y, s.z == 0 ? v.z : v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        public Vector3 lossyScale => parentRef == null ? localScale : new Vector3(parentRef.lossyScale.x * localScale.x, parentRef.lossyScale.y * localScale.y, parentRef.lossyScale.z * localScale.z);

        public void Rotate(float x, float y, float z) => eulerAngles = eulerAngles + new Vector3(x, y, z);
        public void Rotate(Vector3 e) => Rotate(e.x, e.y, e.z);
        public void Translate(float x, float y, float z) => position = position + new Vector3(x, y, z);

        public Transform parent { get => parentRef; set => SetParent(value, true); }
        public Transform root => parentRef == null ? this : parentRef.root;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (parentRef != null) parentRef.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentRef = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
        }

        /// <summary>A child by index; under a scene object, a missing one is made blank.</summary>
        public Transform GetChild(int index)
        {
            while (index >= children.Count && gameObject.scene && !gameObject.sealedTree && index >= 0)
                Engine.MakeBlank("child" + children.Count, this);
            return children[index];
        }

        /// <summary>A descendant by relative path, active or not; under a scene object, a missing one
        /// is made blank.</summary>
        public Transform Find(string path) => Engine.FindUnder(this, path, false, true)?.transform;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObjectRef != null && gameObject.activeInHierarchy && mb.awoken)
                    Engine.Invoke(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>A component type that AddComponent adds first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
    }
}
