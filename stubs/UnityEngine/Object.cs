// Stand-in for Unity's engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Only the members that src calls, with the engine rules it relies on (fake null after Destroy,
// deferred Destroy, Awake inside Instantiate, Unity's component search rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks engine bookkeeping that Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NotCopiedAttribute : Attribute { }

    public class Object
    {
        [NotCopied] internal bool destroyed;
        private string m_name = string.Empty;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// The short type name is used here, where Unity prints the full name, such as
        /// UnityEngine.GameObject.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineLoop.destroyQueue.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            // A null original fails here with NullReferenceException, and any Object that is
            // neither GameObject nor Component fails with InvalidCastException. Unity throws
            // ArgumentException for null and clones other Objects such as a ScriptableObject.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CloneTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    Cloning.CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            EngineLoop.AddRoot(clone);
            EngineLoop.AwakeTree(clone);
            return original is GameObject ? clone : map[original];
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        [NotCopied] internal readonly List<Component> components = new List<Component>();
        [NotCopied] internal bool isAsset;
        private bool m_active = true;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        /// <summary>Clones are made out of the scene and joined to it once whole.</summary>
        GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every GameObject gets a RectTransform as its transform, where Unity gives an object
            // made this way a plain Transform.
            AddComponentInternal(typeof(RectTransform));
            if (inScene) EngineLoop.AddRoot(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.m_active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            if (value) EngineLoop.AwakeTree(this);
            else EngineLoop.StopInactiveCoroutines();
        }

        internal Component AddComponentInternal(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && components.Count > 0) return components[0];
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentInternal(componentType);
            if (!isAssetTree && activeInHierarchy && awakened) EngineLoop.AwakeComponent(c);
            return c;
        }

        [NotCopied] internal bool awakened;

        internal bool isAssetTree { get { return transform.root.gameObject.isAsset; } }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// The object's own components, then those of its active children, depth first. The game
        /// relies on finding the components of an object that is not active yet (an effect is
        /// restarted before it is shown).
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, activeInHierarchy);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool withChildren)
        {
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            if (!withChildren) return;
            foreach (Transform child in go.transform.children)
                if (child.gameObject.m_active) Collect(child.gameObject, list, true);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Active objects only; a name with '/' is matched as the end of a path.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (go.name == name) return go; continue; }
                string path = name.TrimStart('/');
                if (name.StartsWith("/") ? go.Path() == path : (go.Path() == path || go.Path().EndsWith("/" + path)))
                    return go;
            }
            return null;
        }

        internal string Path()
        {
            Transform p = transform.parent;
            return p == null ? name : p.gameObject.Path() + "/" + name;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.SceneObjects())
                if (go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }

        /// <summary>Copies a hierarchy: objects, components and the local pose; fields are copied after.</summary>
        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.layer = source.layer;
            clone.tag = source.tag;
            clone.m_active = source.m_active;
            map[source] = clone;
            map[source.transform] = clone.transform;
            Cloning.CopyFields(source.transform, clone.transform, map);
            clone.transform.parentInternal = parent;
            if (parent != null) parent.children.Add(clone.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = clone.AddComponentInternal(c.GetType());
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }
    }

    public class Component : Object
    {
        [NotCopied] internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag in this stub: setting it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NotCopied] internal bool awoken;
        [NotCopied] internal bool started;

        /// <summary>The first segment runs at once, as in Unity; the rest is resumed by the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            EngineLoop.Step(co);
            if (!co.done) EngineLoop.coroutines.Add(co);
            return co;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>Field copy for Instantiate: engine types keep all their state, scripts their public fields.</summary>
    internal static class Cloning
    {
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NotCopiedAttribute))) continue;
                    // Private fields of scripts are never copied, even with SerializeField, while
                    // Unity copies those on Instantiate.
                    if (!engine && !f.IsPublic) continue;
                    object value = f.GetValue(source);
                    if (Copy(value, f.FieldType, map, engine, out object copy)) f.SetValue(target, copy);
                }
            }
        }

        static bool Copy(object value, Type type, Dictionary<Object, Object> map, bool engine, out object copy)
        {
            copy = value;
            if (value == null) return true;
            if (value is Object o) { if (map.TryGetValue(o, out Object m)) copy = m; return true; }
            if (type.IsValueType || value is string) return true;
            if (value is Array a)
            {
                Array c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++)
                    if (c.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) c.SetValue(m, i);
                copy = c;
                return true;
            }
            if (value is IList list && type.IsGenericType)
            {
                var c = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list) c.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                copy = c;
                return true;
            }
            // Other reference fields of scripts, such as Serializable classes, keep the clone's
            // own initial value here, where Unity copies them deeply. Arrays and lists above are
            // copied shallowly, so the clone shares any element that is not an Object.
            return engine;
        }
    }
}
