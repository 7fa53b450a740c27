// A stand-in for the Unity engine, which is not rebuilt: scenes, PlayerPrefs, the application and the Android
// side, whose activity and ad SDKs are stand-ins too: they log the calls they get.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The build's scene list and the host's builder of a scene, both set by the host.</summary>
        public static string[] scenes = new string[0];
        public static Action<Scene> sceneBuilder;
        static Scene active;
        internal static int? pending;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(scenes, sceneName), sceneName);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(sceneBuildIndex, "#" + sceneBuildIndex);

        static void LoadScene(int index, string asked)
        {
            if (index < 0 || index >= scenes.Length) Debug.LogError("Scene '" + asked + "' couldn't be loaded because it is not in the scene list");
            else pending = index;
        }

        /// <summary>Done at the start of the next frame: destroys all but the kept objects, then has the host build the scene.</summary>
        internal static void Load()
        {
            if (pending is not int index) return;
            pending = null;
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Object.DestroyImmediate(g);
            active = new Scene { name = scenes[index], buildIndex = index };
            sceneBuilder(active);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Kept in a JSON file, so they last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;

        public static string path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.json");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        static string Get(string key, string type) => Prefs.TryGetValue(key, out var v) && v.StartsWith(type) ? v.Substring(type.Length) : null;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string v ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, "s:" + value);

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }

    public static class Application
    {
        /// <summary>Set by the host, as a build's player settings are.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string identifier, companyName;
        public static bool quit;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        /// <summary>Ends the host's run, not the process that hosts it.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quit = true;
        }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        readonly string name;

        public AndroidJavaObject(string name) => this.name = name;
        public void Dispose() { }
        public override string ToString() => name;

        /// <summary>Logs the call; runOnUiThread runs its runnable. A value asked for is the type's default, or a new object.</summary>
        object Answer(Type type, string member, object[] args)
        {
            if (args != null)
            {
                Debug.Log("Android: " + name + "." + member + "(" + string.Join(", ", args) + ")");
                if (member == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            }
            return type == typeof(AndroidJavaObject) ? new AndroidJavaObject(member) : type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        public void Call(string methodName, params object[] args) => Answer(typeof(object), methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Answer(typeof(T), methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Answer(typeof(T), methodName, args);
        public T GetStatic<T>(string fieldName) => (T)Answer(typeof(T), fieldName, null);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
