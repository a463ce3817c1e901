// Stand-in for the Unity engine: time, input, the platform, saved prefs, resources, scenes and the Android bridge.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static float GetAxisRaw(string axisName) => Host.axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButton(string buttonName) => Host.buttons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static RuntimePlatform platform => Host.Platform;
        public static bool isPlaying => Host.Playing;
        public static bool isEditor => Host.Editor;

        public static void OpenURL(string url) => Host.OpenedUrl = url;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    // Serves what the host added with Host.AddAsset.
    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

        public static T Load<T>(string path) where T : Object => LoadAll<T>(path).FirstOrDefault();

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out List<Object> found) ? found.OfType<T>().ToArray() : new T[0];
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // No request is made: the address is noted among the platform calls and the coroutine goes on next frame.
    public class WWW
    {
        public WWW(string url)
        {
            Host.AndroidCalls.Add("WWW " + url);
        }
    }

    // The Android activity: every call is noted in Host.AndroidCalls. Its package name is the stand-in's own,
    // never the game's id, and no reward video is ever loaded (there is no ad service).
    public class AndroidJavaObject : IDisposable
    {
        public const string PackageName = "com.standin.activity";

        public T Call<T>(string methodName, params object[] args)
        {
            Host.AndroidCalls.Add(string.Join(" ", new object[] { methodName }.Concat(args)));
            switch (methodName)
            {
                case "getApplicationContext":
                    return (T)(object)this;
                case "getPackageName":
                    return (T)(object)PackageName;
                default:
                    return default(T);
            }
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Loads happen at the end of the frame: every object not kept with DontDestroyOnLoad goes, then the scene is built.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.nextScene = sceneName;
        public static void LoadSceneAsync(string sceneName) => Host.nextScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
