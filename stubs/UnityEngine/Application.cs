// Stand-in for Unity's engine: time, coroutine waits, application, logging, assets and scenes,
// screen and quality settings, cameras. The player is the game's Android build, online.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float m_timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return m_timeScale; }
            set { m_timeScale = value; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * m_timeScale;
            time += deltaTime;
            // Grows only by the seconds given to each frame, not with the machine's clock as
            // Unity's does.
            realtimeSinceStartup += seconds;
        }

        internal static void Reset()
        {
            m_timeScale = 1f;
            deltaTime = 0f;
            time = 0f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, WindowsPlayer = 2, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Unity's platform and internetReachability are read-only and report the device; here they
        /// are settable.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>A real folder; the GAME_DATA_PATH setting points it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, where Unity reports the actual screen or window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Resources
    {
        /// <summary>What the host or a test registered under the path, else a blank placeholder of the type.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A missing path, or an asset of another type, yields a new blank object here where
            // Unity returns null.
            if (!EngineLoop.assets.TryGetValue(path, out Object asset) || !systemTypeInstance.IsInstanceOfType(asset))
            {
                if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
                {
                    var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                    EngineLoop.RegisterAsset(path, go);
                    asset = go;
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                    asset.name = path.Substring(path.LastIndexOf('/') + 1);
                }
                Debug.Log("Resources.Load: blank " + systemTypeInstance.Name + " for " + path);
            }
            else Debug.Log("Resources.Load: " + path);
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>
        /// These return the point unchanged; Unity projects it through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene's objects go and what was registered under the name is built.</summary>
        public static void LoadScene(string sceneName)
        {
            Debug.Log("SceneManager.LoadScene(" + sceneName + ")");
            EngineLoop.pendingScene = sceneName;
        }
    }
}
