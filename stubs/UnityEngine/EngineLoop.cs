// Stand-in for Unity's player loop, asset database and scene list. Its public members are the only
// ones Unity does not have: the host and the tests run frames and register assets and scenes here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingScene;
        internal static string activeScene = string.Empty;

        /// <summary>Makes a hierarchy an asset: out of the scene, never awoken, returned by Resources.Load.</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            if (asset is GameObject go) { go.isAsset = true; RemoveRoot(go); }
            assets[path] = asset;
        }

        /// <summary>What SceneManager.LoadScene(name) builds.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Empties the scene, the assets, the scenes and the clock.</summary>
        public static void Reset()
        {
            foreach (Transform t in roots.ToArray()) DestroyNow(t.gameObject);
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            assets.Clear();
            scenes.Clear();
            pendingScene = null;
            activeScene = string.Empty;
            Time.Reset();
        }

        /// <summary>One frame: Awake and Start for new objects, Update, coroutines, OnGUI, then destroys and scene loads.</summary>
        public static void RunFrame(float seconds = 1f / 60f)
        {
            Time.Advance(seconds);
            foreach (GameObject go in SceneObjects()) if (go.activeInHierarchy) AwakeTree(go);
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            // Only Awake, Start, Update, OnGUI and OnDestroy are ever sent; Unity also calls
            // FixedUpdate, LateUpdate, OnEnable and OnDisable, and sends OnGUI once per GUI event,
            // often several times a frame.
            foreach (MonoBehaviour b in live)
                if (b.started && Live(b)) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && !(co.waitingFor is WaitForEndOfFrame) && Time.frameCount >= co.resumeFrame && Time.time >= co.resumeAt) Step(co);
            foreach (MonoBehaviour b in live)
                if (b.started && Live(b)) Call(b, "OnGUI");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.waitingFor is WaitForEndOfFrame) Step(co);
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (Transform t in roots.ToArray()) DestroyNow(t.gameObject);
                activeScene = name;
                Debug.Log("SceneManager: loaded scene " + name);
                if (scenes.TryGetValue(name, out Action build)) build();
            }
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.isAssetTree;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        /// <summary>Every object of the scene, depth first in hierarchy order.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new List<GameObject>();
            foreach (Transform r in roots.ToArray()) Walk(r, stack);
            return stack;
        }

        static void Walk(Transform t, List<GameObject> list)
        {
            if (t.destroyed) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children) Walk(c, list);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go.transform)) roots.Add(go.transform);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go.transform); }

        /// <summary>Runs Awake once on every behaviour of the active part of a scene hierarchy.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (go.isAssetTree || !go.activeInHierarchy || !roots.Contains(go.transform.root)) return;
            go.awakened = true;
            foreach (Component c in go.components.ToArray()) AwakeComponent(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
        }

        internal static void AwakeComponent(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake"); }
        }

        /// <summary>Unity calls the most derived declaration of a message, public or not.</summary>
        static void Call(MonoBehaviour b, string message)
        {
            string key = b.GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            // A Start declared to return IEnumerator is invoked and its enumerator dropped, so its
            // body never runs; Unity starts it as a coroutine.
            if (m == null) return;
            // As in Unity, an exception in a message is logged and the frame goes on.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Step(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { co.done = true; return; }
            co.waitingFor = co.routine.Current;
            // Any other yielded value, such as a Coroutine from StartCoroutine, only waits one
            // frame; Unity waits until that coroutine has finished.
            co.resumeAt = co.waitingFor is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
            co.resumeFrame = Time.frameCount + 1;
        }

        /// <summary>Coroutines stop with their object's deactivation, as in Unity.</summary>
        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in coroutines)
                if (!co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) { if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy"); c.destroyed = true; }
                if (go.transform.parentInternal != null) go.transform.parentInternal.children.Remove(go.transform);
                else RemoveRoot(go);
                go.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
            foreach (Coroutine co in coroutines) if (co.owner.destroyed) co.done = true;
        }
    }
}
