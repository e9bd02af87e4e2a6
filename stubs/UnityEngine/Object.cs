// Stand-in for Unity's engine (UnityEngine): the object model. Objects, game objects, components and behaviours,
// Instantiate (a whole hierarchy copied with its serialized fields) and Destroy (at the end of the frame).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        // Assets (materials, meshes, textures) copy themselves; game objects and components copy their hierarchy.
        internal virtual Object Clone() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original is GameObject || original is Component)
                return (T)Prefabs.Copy(original, parent, worldPositionStays, null, null);
            return (T)Instantiate((Object)original);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Prefabs.Copy(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Prefabs.Copy(original, parent, true, position, rotation);
        public static Object Instantiate(Object original)
        {
            if (original is GameObject || original is Component) return Prefabs.Copy(original, null, true, null, null);
            Object copy = original.Clone();
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        /// <summary>
        /// The delay t is ignored in this stub, so a game object or component is queued for the end
        /// of this frame. Unity instead waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (obj is GameObject || obj is Component) Engine.QueueDestroy(obj);
            else obj.destroyed = true;
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject || obj is Component) Engine.DestroyNow(obj);
            else obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        Transform own;

        /// <summary>
        /// Any string can be stored as the tag in this stub, unlike Unity, which throws when the
        /// tag has not been defined in the tag manager.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = types.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            own = rect ? new RectTransform() : new Transform();
            own.gameObject = this;
            components.Add(own);
            Engine.Register(this);
            foreach (Type t in types)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => own;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !isAsset && active && (own.parent == null || own.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> hierarchy = Engine.Hierarchy(this);
            bool[] before = hierarchy.Select(g => g.activeInHierarchy).ToArray();
            active = value;
            for (int i = 0; i < hierarchy.Count; i++)
                if (before[i] != hierarchy[i].activeInHierarchy)
                    Engine.ChangeActivation(hierarchy[i], !before[i]);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy && !Engine.Building) Engine.ComponentAdded(c);
            return c;
        }
        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy || g.isAsset)
                .SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = own; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// Only an exact match against an active object's own name is found here, unlike Unity,
        /// where the argument may also be a hierarchy path such as a parent name followed by a
        /// slash and a child name.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform => owner.transform;
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && !Engine.Building && this is MonoBehaviour mb)
                {
                    if (value) { Engine.Awake(mb); Engine.Send(mb, "OnEnable"); }
                    else { Engine.Send(mb, "OnDisable"); }
                }
            }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            Engine.coroutines.Add(c);
            c.Step(true);
            return c;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitUntil : YieldInstruction
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
    public sealed class WaitWhile : YieldInstruction
    {
        internal Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        object waitingOn;
        float resumeAt;
        int ranInFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        bool Ready()
        {
            switch (waitingOn)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt;
                case WaitUntil u: return u.predicate();
                case WaitWhile w: return !w.predicate();
                case Coroutine c: return c.done;
                // WaitForEndOfFrame and WaitForFixedUpdate fall to this case, so they count as
                // ready at the coroutine's next Step in a later frame. Unity instead resumes them
                // at the end of the current frame or after the next fixed update.
                default: return true;
            }
        }

        // Runs the routine until it yields something that is not yet ready. On the first call it runs at once,
        // as Unity runs a coroutine up to its first yield inside StartCoroutine.
        internal void Step(bool first)
        {
            if (done || (!first && ranInFrame == Time.frameCount)) return;
            if (!first && !Ready()) return;
            ranInFrame = Time.frameCount;
            waitingOn = null;
            while (stack.Count > 0)
            {
                if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
                System.Collections.IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is System.Collections.IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (y is CustomYieldInstruction custom) { waitingOn = new WaitWhile(() => custom.keepWaiting); if (!custom.keepWaiting) continue; return; }
                if (y is WaitForSeconds s) resumeAt = Time.time + s.seconds;
                waitingOn = y;
                return;
            }
            done = true;
        }
    }

    // Copies a hierarchy as Unity's Instantiate does: each object and component is made anew and its serialized
    // fields are copied; references into the copied hierarchy point at the copies, all others stay.
    static class Prefabs
    {
        internal static Object Copy(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = Engine.Building;
            Engine.Building = true;
            GameObject copy;
            try
            {
                copy = CopyObject(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                // The worldStays argument is not used. The copy keeps the original's local pose
                // under the new parent even when Instantiate is called with true, whereas Unity
                // keeps the original's world position in that case.
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { Engine.Building = wasBuilding; }
            if (!Engine.Building && copy.activeInHierarchy) Engine.Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            bool rect = source.transform is RectTransform;
            GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform.CopyPose(source.transform, copy.transform);
            if (rect) CopyFields(source.transform, copy.transform, map);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childCopy = CopyObject(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal static bool Serialized(System.Reflection.FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.Name.Contains("k__BackingField");

        static IEnumerable<System.Reflection.FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
                if (Copyable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static bool Copyable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return Marked(t) || t.IsValueType;
        }

        static bool Marked(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is System.Collections.IList list && t.IsGenericType)
            {
                var n = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (object item in list) n.Add(CopyValue(item, map, depth + 1));
                return n;
            }
            if (depth > 7 || !Marked(t)) return t.IsValueType ? v : null;
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            foreach (var f in Fields(t))
                if (Copyable(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
