// Stand-in for Unity's player loop (UnityEngine): one world in one process, stepped by the host one frame
// at a time (1/60 s of game time). Not part of Unity's API: the host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int building;
        static List<GameObject> built = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> doomed = new List<Object>();
        internal static string pendingScene;
        internal static List<AsyncOperation> pendingAsync = new List<AsyncOperation>();
        internal static string activeScene = "";
        internal static double time;
        internal static int frame;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;
        /// <summary>Every Debug.Log line, and every exception the loop caught, in order.</summary>
        public static List<string> log = new List<string>();
        public static int exceptions;
        /// <summary>Whether Debug.Log lines also go to standard output.</summary>
        public static bool echo = true;

        /// <summary>A new, empty world: no objects, servers, clients, input, preferences or time.</summary>
        public static void Reset()
        {
            objects.Clear(); built.Clear(); coroutines.Clear(); doomed.Clear(); pendingAsync.Clear();
            pendingScene = null; activeScene = ""; time = 0; frame = 0; building = 0; quit = false;
            log.Clear(); exceptions = 0;
            // Random restarts from seed 1 on every Reset, so runs repeat number for number; Unity
            // seeds its generator differently each run.
            Input.Clear(); PlayerPrefs.prefs.Clear(); Random.rng = new System.Random(1);
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None; AudioListener.volume = 1;
            Application.targetFrameRate = -1; UI.InputField.focused = null; Physics.contacts.Clear(); Physics.ignored.Clear();
            SceneManager.sceneLoaded = null; Networking.Net.Reset();
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (building > 0) built.Add(g);
        }

        /// <summary>Runs a builder with Awake held back until it ends, as a scene or prefab is loaded whole.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building > 0) return;
            List<GameObject> made = built;
            built = new List<GameObject>();
            foreach (GameObject g in made)
                if (!g.prefab && g.transform.parent == null) Activate(g);
        }

        /// <summary>Turns an object built in the world into a prefab: out of the scene, never awake.</summary>
        public static GameObject ToPrefab(GameObject root)
        {
            foreach (GameObject g in Tree(root)) { g.prefab = true; objects.Remove(g); }
            return root;
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }

        // The loaded scene before DontDestroyOnLoad ones, and objects not being destroyed before those that are.
        internal static GameObject FindObject(Predicate<GameObject> match)
        {
            foreach (bool dying in new[] { false, true })
                foreach (bool persistent in new[] { false, true })
                    foreach (GameObject g in objects)
                        if (g.dying == dying && Persistent(g) == persistent && g.activeInHierarchy && match(g)) return g;
            return null;
        }

        static bool Persistent(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
                if (t.gameObject.dontDestroy) return true;
            return false;
        }

        /// <summary>Live components of a type on active objects, in creation order.</summary>
        public static List<T> All<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T && !c.destroyed) list.Add((T)c);
            return list;
        }

        internal static void Activate(GameObject root)
        {
            if (root.prefab || building > 0 || !root.activeInHierarchy) return;
            foreach (GameObject g in Tree(root))
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Wake(c);
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in Tree(root))
                foreach (Component c in g.components)
                    if (c is Behaviour) ((Behaviour)c).enableSent = false;
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                c.OnWake();
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !b.enableSent && c.go.activeInHierarchy)
            {
                b.enableSent = true;
                b.OnEnabled();
                Send(b, "OnEnable");
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.name = original.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            return root;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = g;
            map[original.transform] = g.transform;
            g.transform.CopyPose(original.transform);
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        // Copies what Unity serializes: public or [SerializeField] fields, not [NonSerialized] ones.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object v = f.GetValue(from);
                    bool copy;
                    object r = Remap(v, map, out copy);
                    if (copy) f.SetValue(to, r);
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map, out bool copy)
        {
            copy = true;
            Object o = v as Object;
            if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) { bool c; a.SetValue(Remap(a.GetValue(i), map, out c), i); }
                return a;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) { bool c; l.Add(Remap(e, map, out c)); }
                return l;
            }
            if (v is Events.UnityEventBase) return ((Events.UnityEventBase)v).Clone(map);
            // A field of any other class type keeps whatever the new instance's constructor gave
            // it; Unity copies [Serializable] class fields into the clone by value.
            copy = v == null || v is string || v.GetType().IsValueType;
            return v;
        }

        internal static void Destroy(Object o)
        {
            if (o == null || doomed.Contains(o)) return;
            doomed.Add(o);
            if (o is GameObject) foreach (GameObject g in Tree((GameObject)o)) g.dying = true;
        }

        static void FlushDestroys()
        {
            while (doomed.Count > 0)
            {
                Object[] now = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            Component c = o as Component;
            if (c != null)
            {
                c.go.components.Remove(c);
                c.destroyed = true;
                c.OnDestroyed();
                return;
            }
            GameObject root = (GameObject)o;
            if (root.transform.parent != null) root.transform.parent.children.Remove(root.transform);
            foreach (GameObject g in Tree(root))
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (Component k in g.components) { k.destroyed = true; k.OnDestroyed(); }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        /// <summary>Ends the owner's coroutines started by this method name.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && co.method == method) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Caught(e); more = false; }
            if (!more) { co.done = true; return; }
            co.frame = frame;
            WaitForSeconds w = co.routine.Current as WaitForSeconds;
            co.until = w == null ? 0 : time + w.seconds;
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo i in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (i.Name == name && i.GetParameters().Length == args) { m = i; break; }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message (private ones too), as Unity does; an exception is logged and the loop goes on.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Caught(e.InnerException); }
        }

        internal static void SendAll(GameObject g, string message, object arg)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Send(c, message, arg);
        }

        internal static void Caught(Exception e)
        {
            exceptions++;
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        static void Each(string message, bool needStarted)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.destroyed || !b.enabled || !b.awoken || !g.activeInHierarchy) continue;
                    if (needStarted && !b.started) continue;
                    if (!needStarted)
                    {
                        if (b.started) continue;
                        b.started = true;
                    }
                    Send(b, message);
                }
            }
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, physics, SyncVar hooks,
        /// destroys, scene loads.</summary>
        public static void Step()
        {
            frame++;
            time += FrameTime;
            Each("Start", false);
            // FixedUpdate runs exactly once per Step, 1/60 s apart; Unity runs it on its own fixed
            // timestep, zero or more times per frame.
            Each("FixedUpdate", true);
            Each("Start", false);
            Each("Update", true);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && !co.owner.destroyed && co.frame < frame && time + 1e-6 >= co.until) Advance(co);
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
            Each("LateUpdate", true);
            Physics.Step();
            NetworkBehaviour.RunHooks();
            FlushDestroys();
            string scene = pendingScene;
            pendingScene = null;
            foreach (AsyncOperation op in pendingAsync.ToArray())
                if (op.allowSceneActivation) { pendingAsync.Remove(op); scene = op.scene; op.done = true; }
            if (scene != null) LoadNow(scene);
            FlushDestroys();
            Input.EndFrame();
        }

        static void LoadNow(string scene)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !Persistent(g)) DestroyNow(g);
            activeScene = scene;
            if (SceneManager.sceneLoaded != null)
                SceneManager.sceneLoaded(new Scene { name = scene }, LoadSceneMode.Single);
        }
    }
}
