// Stand-in for Unity's player loop, Time, SceneManager, Resources and PlayerPrefs. Engine is the
// part that the host drives: it registers scenes and assets and advances simulated frames of 1/60 s.
// Not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> kept = new List<GameObject>();
        internal static bool building;
        internal static int frameCount;
        internal static string sceneName = "";
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Forgets every object, scene and asset and starts the clock and the settings afresh.
        public static void Reset(string prefsPath)
        {
            foreach (GameObject go in roots.Concat(kept)) go.Kill();
            roots.Clear();
            kept.Clear();
            scenes.Clear();
            assets.Clear();
            frameCount = 0;
            Time.now = 0;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.Android;
            PlayerPrefs.Open(prefsPath);
        }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static void AddAsset(string path, Object asset) => assets[path] = asset;

        internal static Object Asset(string path) => assets.TryGetValue(path, out Object a) ? a : null;

        // The scene's roots, then those kept by DontDestroyOnLoad.
        public static IReadOnlyList<GameObject> Roots => roots.Concat(kept).ToList();

        // Every object active in the hierarchy, in hierarchy order.
        internal static List<GameObject> Objects()
        {
            var list = new List<GameObject>();
            void Add(GameObject go)
            {
                if (!go.activeInHierarchy) return;
                list.Add(go);
                foreach (Transform child in go.transform.children) Add(child.gameObject);
            }
            foreach (GameObject go in Roots) Add(go);
            return list;
        }

        internal static void Load(string name)
        {
            // The named scene is built and woken at once within this call, unlike Unity, where
            // LoadScene completes on the next frame.
            foreach (GameObject go in roots) go.Kill();
            roots.Clear();
            sceneName = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject go in roots.ToArray()) go.SetLive();
            foreach (GameObject go in roots.ToArray())
                if (go.activeInHierarchy) go.Wake();
        }

        // One frame: Start where due, Update, coroutines, then those waiting for the frame's end.
        public static void Frame()
        {
            frameCount++;
            Time.now += Time.deltaTime;
            List<Behaviour> all = Objects().SelectMany(o => o.components.OfType<Behaviour>()).ToList();
            bool running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            foreach (MonoBehaviour m in all.OfType<MonoBehaviour>())
                if (running(m)) m.StartIfNew();
            // Only Update is sent here. LateUpdate and FixedUpdate are never called, unlike in
            // Unity.
            foreach (Behaviour b in all)
                if (running(b)) b.Tick();
            foreach (bool endOfFrame in new[] { false, true })
                foreach (MonoBehaviour m in all.OfType<MonoBehaviour>())
                    if (!m.destroyed && m.gameObject.activeInHierarchy) m.Resume(endOfFrame);
        }
    }

    public static class Time
    {
        internal static float now;
        /// <summary>
        /// deltaTime is a fixed 1/60 s that timeScale does not change, unlike Unity, where it is
        /// the measured frame time scaled by timeScale.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        /// <summary>
        /// This is the simulated clock, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => now;
        public static float timeScale { get; set; } = 1;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Asset(path);
    }

    // Kept in a plain text file, one "kind<TAB>key<TAB>value" line each, written on every change.
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Open(string path)
        {
            file = path;
            values = new Dictionary<string, string>();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] part = line.Split('\t');
                if (part.Length == 3) values[part[0] + "\t" + part[1]] = Uri.UnescapeDataString(part[2]);
            }
        }

        static string Get(string kind, string key) => values.TryGetValue(kind + "\t" + key, out string v) ? v : null;

        static void Set(string kind, string key, string value)
        {
            values[kind + "\t" + key] = value;
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        public static int GetInt(string key, int defaultValue) =>
            Get("int", key) is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Get("float", key) is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue) => Get("string", key) ?? defaultValue;

        public static void SetInt(string key, int value) => Set("int", key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set("float", key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set("string", key, value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Removes the scene's objects but those kept by DontDestroyOnLoad, then builds and wakes the named one.
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
