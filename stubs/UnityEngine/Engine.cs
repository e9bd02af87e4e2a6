// Stand-in for Unity's engine (UnityEngine): the player loop. It holds the loaded scene's objects, sends the
// messages Unity sends (found by reflection, private ones too), runs coroutines, steps time and loads scenes.
// The host program registers the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static float fixedClock;

        internal static bool Building;
        public static string ActiveScene { get; private set; } = "";
        public static int ErrorCount { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Every game object of the loaded scene that is not a prefab asset, in creation order.
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed && !g.isAsset).ToList();

        internal static void Register(GameObject g) => objects.Add(g);

        // Marks a hierarchy as a prefab asset: it stays out of the scene and gets no messages.
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObject g = root is GameObject go ? go : ((Component)(Object)root).gameObject;
            foreach (GameObject h in Hierarchy(g)) h.isAsset = true;
            return root;
        }

        // Clears everything and starts a scene at once (the host's first load; the game itself uses SceneManager).
        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            ActiveScene = name;
            if (scenes.TryGetValue(name, out Action build))
            {
                Building = true;
                try { build(); }
                finally { Building = false; }
            }
            else Debug.Log("Scene '" + name + "' has no scripts of this game; it is empty.");
            foreach (GameObject root in objects.Where(o => !o.destroyed && !o.isAsset && o.transform.parent == null).ToList())
                if (root.activeInHierarchy) Activate(root);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        public static void Frame()
        {
            float step = 0.02f;
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    object r = Send(mb, "Start");
                    if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
                }

            if (Time.timeScale > 0)
            {
                fixedClock += Time.deltaTime;
                while (fixedClock >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedClock -= Time.fixedDeltaTime;
                    float saved = Time.deltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    foreach (MonoBehaviour mb in behaviours.ToArray())
                        if (mb.started && Live(mb)) Send(mb, "FixedUpdate");
                    foreach (GameObject g in objects.ToArray())
                        if (g.activeInHierarchy) g.GetComponent<Rigidbody>()?.Step(Time.fixedDeltaTime);
                    Time.deltaTime = saved;
                }
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Send(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray()) c.Step(false);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Send(mb, "LateUpdate");

            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.isActiveAndEnabled;

        // Sends OnTriggerEnter/Stay/Exit between two objects, both ways, as a physics contact would.
        public static void Trigger(string message, GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>()) if (Live(mb)) Send(mb, message, cb);
            foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>()) if (Live(mb)) Send(mb, message, ca);
        }

        internal static List<GameObject> Hierarchy(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
            return list;
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in Hierarchy(root))
                if (g.activeInHierarchy) ChangeActivation(g, true);
        }

        internal static void ChangeActivation(GameObject g, bool nowActive)
        {
            if (Building || g.isAsset) return;
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>().ToArray())
            {
                if (nowActive)
                {
                    if (!g.activeInHierarchy) return;
                    Awake(mb);
                    if (mb.enabled && g.activeInHierarchy) Send(mb, "OnEnable");
                }
                else
                {
                    if (mb.enabled) Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Awake(mb);
                if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
            messages[(type, name)] = found;
            return found;
        }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                List<GameObject> hierarchy = Hierarchy(g);
                foreach (GameObject h in hierarchy)
                    if (h.activeInHierarchy)
                        foreach (MonoBehaviour mb in h.GetComponents<MonoBehaviour>())
                            if (mb.enabled) Send(mb, "OnDisable");
                foreach (GameObject h in hierarchy)
                    foreach (MonoBehaviour mb in h.GetComponents<MonoBehaviour>())
                    {
                        if (mb.awoken) Send(mb, "OnDestroy");
                        mb.StopAllCoroutines();
                    }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                foreach (GameObject h in hierarchy)
                {
                    foreach (Component c in h.components) { c.destroyed = true; if (c is MonoBehaviour mb) behaviours.Remove(mb); }
                    h.destroyed = true;
                    objects.Remove(h);
                }
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }
    }
}
