// Stand-in for the Unity player loop: the host (example/ or a test) registers scene builders, loads
// a scene and runs frames; Host calls the scripts' Awake, OnEnable, Start, Update and OnGUI and
// resumes coroutines in Unity's order. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public object wait;
            public float until;
            public int frame;
            public bool dead;
        }

        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        private static List<Routine> routines = new List<Routine>();
        private static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene, pendingScene;
        private static int suspended, frameCount;
        // A wait that ends within this many seconds of now is due: sums of frame times are not exact.
        private const float Epsilon = 1e-4f;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Ends the running scene and builds the named one whole before any Awake runs.
        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            routines.Clear();
            doomed.Clear();
            activeScene = name;
            pendingScene = null;
            suspended++;
            scenes[name]();
            suspended--;
            Activate(null);
        }

        // One frame of the given real length, in Unity's order; a scene that LoadScene asked for is built last.
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Start(b);
            foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) { Start(b); Call(b, "Update"); }
            Resume(false);
            foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && b.started) Call(b, "OnGUI");
            Resume(true);
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
            {
                if (d.Value > Time.time + Epsilon) continue;
                doomed.Remove(d);
                Remove(d.Key);
            }
            Input.mouseDown = Input.mouseUp = false;
            Input.keys.Clear();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        // The pointer for the next frame, in screen pixels.
        public static void Pointer(Vector2 screen, bool down, bool held, bool up)
        {
            Input.mousePosition = screen;
            Input.mouseDown = down;
            Input.mouseHeld = held;
            Input.mouseUp = up;
        }

        // The key is down for the next frame.
        public static void Key(KeyCode key) { Input.keys.Add(key); }

        private static List<MonoBehaviour> Behaviours() { return components.OfType<MonoBehaviour>().ToList(); }

        private static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        private static void Start(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Call(b, "Start");
        }

        private static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return root == null;
        }

        private static IEnumerable<MonoBehaviour> Below(Transform root)
        {
            return Behaviours().Where(b => !b.destroyed && Under(b.transform, root));
        }

        // Awake, then OnEnable, of the active components below root (the whole scene when null).
        internal static void Activate(Transform root)
        {
            List<MonoBehaviour> list = Below(root).ToList();
            foreach (MonoBehaviour b in list)
            {
                if (b.awoken || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in list)
                if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Awaken(Transform t)
        {
            if (suspended == 0 && t.gameObject.activeInHierarchy) Activate(t);
        }

        // Stops Update and the coroutines below root.
        internal static void Deactivate(Transform root)
        {
            foreach (MonoBehaviour b in Below(root)) Disable(b);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Enable(b); else Disable(b);
        }

        private static void Enable(MonoBehaviour b)
        {
            if (b.live) return;
            b.live = true;
            Call(b, "OnEnable");
        }

        private static void Disable(MonoBehaviour b)
        {
            // Unity keeps a script's coroutines running when only its enabled flag is cleared.
            // This stub stops them on every Disable, including the one that EnabledChanged makes.
            foreach (Routine r in routines.Where(r => r.owner == b)) r.dead = true;
            routines.RemoveAll(r => r.dead);
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }

        // Calls the named method of the script, if it has one; an exception is logged as Unity does.
        internal static object Call(MonoBehaviour b, string method)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { return m.Invoke(b, null); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        private static void Step(Routine r)
        {
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more)
            {
                r.dead = true;
                routines.Remove(r);
                return;
            }
            r.wait = r.routine.Current;
            r.frame = frameCount;
            // Unity waits for a yielded Coroutine or nested IEnumerator to finish. Here any yield
            // other than WaitForSeconds or WaitForEndOfFrame, those included, simply resumes on
            // the next frame.
            WaitForSeconds w = r.wait as WaitForSeconds;
            r.until = w != null ? Time.time + w.seconds : 0f;
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.dead || (r.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && (r.frame == frameCount || Time.time + Epsilon < r.until)) continue;
                Step(r);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        // Takes a GameObject with everything below it, or one component, out of the scene.
        private static void Remove(Object obj)
        {
            // Unity calls OnDestroy on the scripts it removes. This stub only calls OnDisable
            // through Disable, and never calls OnDestroy.
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                return;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (MonoBehaviour b in Below(go.transform)) Disable(b);
            foreach (Component c in components.Where(c => Under(c.transform, go.transform)).ToList())
            {
                c.destroyed = true;
                c.gameObject.destroyed = true;
                components.Remove(c);
                objects.Remove(c.gameObject);
            }
        }

        // Instantiate: copies the hierarchy with each component's public and [SerializeField] fields;
        // references into the copied hierarchy point at the copies. The copy is active.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            suspended++;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, parent, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            suspended--;
            // Unity gives a clone its original's active state, so an inactive original yields an
            // inactive clone. Here the copy's root is always made active.
            copy.active = true;
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Awaken(copy.transform);
            return copy;
        }

        private static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            GameObject c = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            c.tag = g.tag;
            c.layer = g.layer;
            c.active = g.active;
            c.transform.SetParent(parent);
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (Component comp in g.components.Where(x => !(x is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(comp.GetType(), true);
                c.Attach(n);
                map[comp] = n;
            }
            foreach (Transform child in g.transform.children) CopyTree(child.gameObject, c.transform, map);
            return c;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object value = f.GetValue(from);
                    object mapped;
                    if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            }
        }
    }
}
