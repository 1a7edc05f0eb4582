// Stand-in for Unity (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject), not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objName = "";
        internal bool destroyed;
        internal bool pendingDestroy;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        /// <summary>
        /// Only stored; the flags change nothing in this stub, while Unity uses them to hide
        /// objects or keep them from being saved or unloaded.
        /// </summary>
        public HideFlags hideFlags { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Of(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone.Of(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone.Of(original, parent, worldPositionStays);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone.Of(original, parent, false, position, rotation);
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj) || obj.pendingDestroy) return;
            if (t > 0f) { EngineHost.DestroyLater(obj, Time.time + t); return; }
            obj.pendingDestroy = true;
            EngineHost.QueueDestroy(obj);
        }
        /// <summary>
        /// allowDestroyingAssets is ignored, so an asset is destroyed just like a scene object;
        /// Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>
        /// Does nothing here; Unity keeps the target's root object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineHost.SceneComponents().OfType<T>().FirstOrDefault();
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.SceneComponents().OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;
        private Transform tr;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            AddComponentInternal(typeof(Transform), false);
            if (!asset) EngineHost.Register(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any value is accepted; Unity only allows layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when it is given a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Plain string comparison, so an undefined tag just gives false here, where Unity reports
        /// an error.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !isAsset && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Activation.Snapshot(this);
            active = value;
            Activation.Apply(before);
        }
        internal void SetActiveSilently(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return AddComponentInternal(type, true); }

        internal Component AddComponentInternal(Type type, bool awake)
        {
            // Only the first type of each RequireComponent is added; Unity's attribute can name up
            // to three.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponentInternal(rc.m_Type0, awake);
            if (typeof(Transform).IsAssignableFrom(type) && tr != null)
            {
                if (type == tr.GetType() || type == typeof(Transform)) return tr;
                return ReplaceTransform(type);
            }
            Component c = Component.Create(type, this);
            components.Add(c);
            if (c is Transform t) tr = t;
            if (!isAsset) EngineHost.RegisterComponent(c);
            if (awake && activeInHierarchy) Activation.Wake(c);
            return c;
        }

        private Transform ReplaceTransform(Type type)
        {
            Transform old = tr;
            Transform n = (Transform)Component.Create(type, this);
            n.CopyFrom(old);
            components[components.IndexOf(old)] = n;
            tr = n;
            old.destroyed = true;
            return n;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.tr.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in Activation.Subtree(this))
                if (go.activeInHierarchy) received |= Messages.Send(go, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in EngineHost.SceneObjects())
                    if (root.tr.parent == null && root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.tr.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy)
            {
                foreach (GameObject go in Activation.Subtree(this))
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray()) Activation.Disable(c);
            }
            foreach (GameObject go in Activation.Subtree(this).Reverse())
            {
                foreach (Component c in go.components.ToArray()) c.TearDown();
                go.destroyed = true;
            }
            if (tr.parent != null) tr.parent.children.Remove(tr);
        }
    }

    public class Component : Object
    {
        [ThreadStatic] private static GameObject constructing;
        private GameObject go;

        protected Component() { go = constructing; }

        internal static Component Create(Type type, GameObject owner)
        {
            GameObject saved = constructing;
            constructing = owner;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.go = owner;
                return c;
            }
            finally { constructing = saved; }
        }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string t) { return go.CompareTag(t); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) { go.DestroyNow(); return; }
            if (go.activeInHierarchy) Activation.Disable(this);
            TearDown();
            go.components.Remove(this);
        }

        /// <summary>OnDestroy (if it woke), the engine hook, then the component counts as destroyed.</summary>
        internal void TearDown()
        {
            if (this is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy");
            Released();
            destroyed = true;
        }

        /// <summary>Engine hook when the component goes away (coroutines stop, tweens end).</summary>
        internal virtual void Released() { }
        /// <summary>Engine hook: per-frame work of built-in components (audio, particles, animator).</summary>
        internal virtual void EngineUpdate(float dt) { }
        /// <summary>Engine hook: fixed-step work of built-in components (physics).</summary>
        internal virtual void EngineFixedUpdate(float dt) { }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool enableCalled;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Activation.Enable(this); else Activation.Disable(this);
            }
        }

        internal void SetEnabledSilently(bool value) { isEnabled = value; }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

        /// <summary>Logs the message (Debug.Log).</summary>
        public static void print(object message) { Debug.Log(message); }

        internal override void Released() { StopAllCoroutines(); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            so.Awaken();
            return so;
        }

        /// <summary>Awake, then OnEnable, as Unity calls them on a new or loaded asset.</summary>
        internal void Awaken()
        {
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            Messages.Call(this, "OnDisable");
            Messages.Call(this, "OnDestroy");
            destroyed = true;
        }
    }

    /// <summary>Engine internals: activation, enabling and the message calls Unity makes.</summary>
    internal static class Activation
    {
        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Subtree(child.gameObject)) yield return go;
        }

        internal static List<KeyValuePair<GameObject, bool>> Snapshot(GameObject root)
        {
            return Subtree(root).Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
        }

        /// <summary>Calls Awake/OnEnable or OnDisable on every object whose activeInHierarchy changed since the snapshot.</summary>
        internal static void Apply(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var pair in before)
            {
                GameObject go = pair.Key;
                if (go.destroyed || go.activeInHierarchy == pair.Value) continue;
                bool nowActive = !pair.Value;
                foreach (Component c in go.components.ToArray())
                {
                    if (go.activeInHierarchy != nowActive) break;
                    if (nowActive) Wake(c); else Disable(c);
                }
                if (!nowActive) EngineHost.StopCoroutines(go);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Messages.Call(b, "Awake");
            }
            if (b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.enableCalled) return;
            b.enableCalled = true;
            if (b is MonoBehaviour) Messages.Call(b, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!(c is Behaviour b) || !b.enableCalled) return;
            b.enableCalled = false;
            if (b is MonoBehaviour) Messages.Call(b, "OnDisable");
        }
    }

    /// <summary>Finds and invokes message methods by name (public or private, declared anywhere in the class chain).</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition() && o.GetParameters().Length == m.GetParameters().Length))
                        list.Add(m);
            found = list.ToArray();
            cache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a parameterless message; exceptions are logged as Unity does.</summary>
        internal static void Call(Object target, string name)
        {
            foreach (MethodInfo m in Find(target.GetType(), name))
                if (m.GetParameters().Length == 0) { Invoke(target, m, null); return; }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo[] ms = Find(c.GetType(), name);
                MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null
                        ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) continue;
                received = true;
                Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return received;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
    }
}
