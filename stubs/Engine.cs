// Stand-in for the Unity player loop: the scene's objects, scripts' messages (Awake, OnEnable, Start,
// FixedUpdate, physics, mouse messages, Update, coroutines, LateUpdate, OnGUI), destruction at the end
// of the frame and scene loading. The host program (play/) calls Frame() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static object pendingLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The build's scene list, in order.</summary>
        public static readonly string[] SceneNames = { "sceneinit", "scenestory", "scenestageselect", "sceneplayfield", "sceneupgrades", "scenevictory", "scenedemoover", "sceneleveledit" };
        /// <summary>Places a scene's scripts when it loads; the host sets it.</summary>
        public static Action<string> ScenePlacer;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Object the pointer is over (OnMouseEnter/Over/Exit) and object clicked this frame.</summary>
        public static GameObject MouseOver, MouseClick;
        static GameObject lastOver;

        /// <summary>Forgets every object and script, for a fresh start.</summary>
        public static void Reset()
        {
            roots.Clear(); behaviours.Clear(); pendingDestroy.Clear(); coroutines.Clear();
            pendingLoad = null; QuitRequested = false; MouseOver = MouseClick = lastOver = null;
            Time.time = 0; Time.frameCount = 0; Application.loadedLevelName = string.Empty;
            Input.Clear();
            Physics2D.Reset();
        }

        internal static IEnumerable<GameObject> OrderedRoots() => roots.Where(r => !r.keep).Concat(roots.Where(r => r.keep)).ToList();

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in OrderedRoots())
                foreach (GameObject g in Tree(r)) yield return g;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        /// <summary>The object at a path, as GameObject.Find looks it up; made blank when it is not
        /// there at all and make is set.</summary>
        public static GameObject FindPath(string path, bool make)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string[] parts = path.TrimStart('/').Split('/');
            IEnumerable<GameObject> starts = path.StartsWith("/") ? OrderedRoots() : AllObjects();
            foreach (bool activeOnly in new[] { true, false })
                foreach (GameObject s in starts)
                {
                    if (s.name != parts[0] || (activeOnly && !s.activeInHierarchy)) continue;
                    GameObject hit = parts.Length == 1 ? s : FindUnder(s.transform, string.Join("/", parts.Skip(1)), activeOnly, false);
                    if (hit != null) return activeOnly ? hit : null;
                }
            // Unlike GameObject.Find, which never creates anything, a path missing from every root
            // is built here from blank objects when make is set. A path that exists only as
            // inactive objects still gives null.
            if (!make) return null;
            GameObject root = OrderedRoots().FirstOrDefault(r => r.name == parts[0]) ?? MakeBlank(parts[0], null);
            return parts.Length == 1 ? root : FindUnder(root.transform, string.Join("/", parts.Skip(1)), false, true);
        }

        internal static GameObject FindUnder(Transform t, string path, bool activeOnly, bool make)
        {
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.FirstOrDefault(c => c.name == part && (!activeOnly || c.gameObject.activeInHierarchy));
                if (next == null && make && t.gameObject.scene && !t.gameObject.sealedTree && !t.children.Any(c => c.name == part))
                    next = MakeBlank(part, t).transform;
                if (next == null) return null;
                t = next;
            }
            return t.gameObject;
        }

        /// <summary>A blank scene object: it gets engine components on demand and blank children.</summary>
        public static GameObject MakeBlank(string name, Transform parent)
        {
            var g = new GameObject(name) { blank = true, scene = true };
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>Places a script on the scene object at path (made blank if missing), as a scene
        /// would hold it; configure sets its inspector values before Awake.</summary>
        public static T Place<T>(string path, Action<T> configure = null) where T : MonoBehaviour
        {
            GameObject g = FindPath(path, false) ?? FindInactive(path) ?? FindPath(path, true);
            return (T)g.AddComponent(typeof(T), configure == null ? null : c => configure((T)c));
        }

        /// <summary>The object at an absolute path, active or not.</summary>
        public static GameObject FindInactive(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject r in OrderedRoots().Where(r => r.name == parts[0]))
            {
                GameObject hit = parts.Length == 1 ? r : FindUnder(r.transform, string.Join("/", parts.Skip(1)), false, false);
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>Stops blank children being made under this object: the example placed them all.</summary>
        public static void Seal(GameObject g) => g.sealedTree = true;

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Invoke(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Invoke(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (GameObject d in ActiveSubtree(g))
                foreach (MonoBehaviour mb in d.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive) Wake(mb);
                    else if (mb.enabled && mb.awoken) { Invoke(mb, "OnDisable"); coroutines.RemoveAll(co => co.owner == mb); }
                }
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                if (c.gameObject.activeSelf)
                    foreach (GameObject d in ActiveSubtree(c.gameObject)) yield return d;
        }

        /// <summary>Calls a message by name on a script, private ones too; an exception is printed and
        /// the frame goes on, as Unity logs it.</summary>
        public static object Invoke(Component c, string name, object[] args = null)
        {
            Type t = c.GetType();
            if (!methods.TryGetValue((t, name), out MethodInfo m))
            {
                for (Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                    m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(t, name)] = m;
            }
            if (m == null) return null;
            object[] pass = m.GetParameters().Length == 0 ? null : args;
            if (pass == null && m.GetParameters().Length > 0) return null;
            try
            {
                object r = m.Invoke(c, pass);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
                return r;
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return null;
        }

        public static void LogException(Exception ex)
        {
            string at = ex.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains(" at ") && !l.Contains("UnityEngine."))?.Trim() ?? string.Empty;
            Console.WriteLine(ex.GetType().Name + ": " + ex.Message + " " + at);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                    // Any yielded value that is not an IEnumerator, including null or a wait
                    // object such as WaitForSeconds, resumes on the next frame's pass. So a timed
                    // wait here lasts one frame, not the given time as in Unity.
                    return;
                }
            }
            catch (Exception ex) { LogException(ex); co.stack.Clear(); }
            coroutines.Remove(co);
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            while (true)
            {
                var pending = behaviours.Where(mb => !mb.started && mb.awoken && Live(mb)).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                    if (!mb.started && Live(mb)) { mb.started = true; Invoke(mb, "Start"); }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && Live(mb)) Invoke(mb, message);
        }

        static void SendToScripts(GameObject g, string message)
        {
            if (g == null || !g.activeInHierarchy) return;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                if (Live(mb)) Invoke(mb, message);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
            // them zero or more times a frame to keep to its fixed timestep.
            Broadcast("FixedUpdate");
            Physics2D.Step();
            RunStarts();
            if (lastOver != MouseOver) { SendToScripts(lastOver, "OnMouseExit"); SendToScripts(MouseOver, "OnMouseEnter"); lastOver = MouseOver; }
            SendToScripts(MouseOver, "OnMouseOver");
            // A click sends OnMouseDown and OnMouseUp in the same frame and then clears
            // MouseClick, whereas Unity sends each in the frame the button goes down or comes up.
            if (MouseClick != null) { SendToScripts(MouseClick, "OnMouseDown"); SendToScripts(MouseClick, "OnMouseUp"); MouseClick = null; }
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToList())
                if (coroutines.Contains(co)) { if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co); else Step(co); }
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            Broadcast("OnGUI");
            GUI.EndFrame();
            EndOfFrame();
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o is GameObject g) DestroyTree(g);
                else if (o is Component c && !c.destroyed)
                {
                    c.gameObject.components.Remove(c);
                    Kill(c);
                }
            }
            pendingDestroy.Clear();
            if (pendingLoad != null)
            {
                string name = pendingLoad is int i ? SceneNames[i] : (string)pendingLoad;
                pendingLoad = null;
                LoadNow(name);
            }
            if (MouseOver != null && MouseOver.destroyed) MouseOver = lastOver = null;
        }

        /// <summary>Loads a scene at once: every root not kept across loads goes, then the example
        /// places the scene's scripts.</summary>
        public static void LoadNow(string name)
        {
            foreach (GameObject r in roots.Where(r => !r.keep).ToList()) DestroyTree(r);
            Application.loadedLevelName = name;
            Console.WriteLine("[scene] " + name + " loaded");
            ScenePlacer?.Invoke(name);
        }

        static void DestroyTree(GameObject g)
        {
            if (g.destroyed) return;
            if (g.transform.parentRef != null) g.transform.parentRef.children.Remove(g.transform); else roots.Remove(g);
            foreach (GameObject d in Tree(g).ToList())
            {
                d.destroyed = true;
                foreach (Component c in d.components) Kill(c);
            }
        }

        /// <summary>
        /// Removal only marks and unlists the component and sends no OnDisable or OnDestroy
        /// message, unlike Unity, which calls both on the scripts it destroys.
        /// </summary>
        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { behaviours.Remove(mb); coroutines.RemoveAll(co => co.owner == mb); }
        }

        /// <summary>Instantiate: copies an object tree with its components and their field values;
        /// references inside the tree point at the copies.</summary>
        internal static GameObject Copy(GameObject src, Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject CopyTree(GameObject s, Transform p)
            {
                var g = new GameObject(p == null ? s.name + "(Clone)" : s.name) { blank = s.blank, scene = s.scene, sealedTree = s.sealedTree, layer = s.layer };
                g.activeSelfFlag = s.activeSelfFlag;
                map[s] = g;
                map[s.transform] = g.transform;
                if (p != null) g.transform.SetParent(p, false);
                g.transform.localPosition = s.transform.localPosition;
                g.transform.localScale = s.transform.localScale;
                g.transform.localRotation = s.transform.localRotation;
                foreach (Component c in s.components.Skip(1).Where(c => !c.destroyed))
                {
                    Component n;
                    if (c is MonoBehaviour)
                    {
                        n = (Component)Activator.CreateInstance(c.GetType(), true);
                        n.gameObjectRef = g;
                        foreach (FieldInfo f in Fields(c.GetType()).Where(Serialized)) f.SetValue(n, f.GetValue(c));
                        ((Behaviour)n).enabled = ((Behaviour)c).enabled;
                    }
                    else
                    {
                        n = c.ShallowCopy();
                        n.gameObjectRef = g;
                        foreach (FieldInfo f in Fields(c.GetType()).Where(f => f.FieldType.IsArray))
                            f.SetValue(n, (f.GetValue(c) as Array)?.Clone());
                    }
                    g.components.Add(n);
                    map[c] = n;
                }
                foreach (Transform ch in s.transform.children.ToList()) CopyTree(ch.gameObject, g.transform);
                return g;
            }
            GameObject root = CopyTree(src, parent);
            if (parent == null) root.transform.position = src.transform.position;
            foreach (Component n in map.Values.OfType<Component>())
                foreach (FieldInfo f in Fields(n.GetType()).Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly || !f.Name.EndsWith("Ref")))
                {
                    object v = f.GetValue(n);
                    if (v != null && map.TryGetValue(v, out object to)) f.SetValue(n, to);
                    else if (v is IList list && !(v is Array a && a.GetType().GetElementType().IsValueType) && n is MonoBehaviour)
                        f.SetValue(n, CopyList(list, map));
                }
            foreach (Component n in map.Values.OfType<Component>().ToList()) Added(n);
            return root;
        }

        static object CopyList(IList list, Dictionary<object, object> map)
        {
            IList copy = list is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(list.GetType(), list);
            for (int i = 0; i < copy.Count; i++)
                if (copy[i] != null && map.TryGetValue(copy[i], out object to)) copy[i] = to;
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.DeclaringType.Assembly != typeof(Engine).Assembly;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
