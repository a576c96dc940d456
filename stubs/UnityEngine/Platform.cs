// Stand-in for Unity's platform services: Application, PlayerPrefs, JsonUtility, Debug, SystemInfo,
// Caching, Resources, AssetBundle, WWW / WWWForm (real HTTP through HttpClient), SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// This is the system temp folder and can be written; Unity's persistentDataPath is a
        /// read-only, per-application folder.
        /// </summary>
        public static string persistentDataPath = Path.GetTempPath();
        public static string version = "1.0.0";
        public static int targetFrameRate = -1;
        /// <summary>There is no OS handler here: opened URLs are kept and logged.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>Writes a blank PNG under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, in memory, until DeleteAll or the process ends; Unity's PlayerPrefs
        /// also holds floats and strings and saves them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void DeleteAll() => ints.Clear();
    }

    public static class JsonUtility
    {
        /// <summary>
        /// With IncludeFields, public properties are written and read as well as fields; Unity's
        /// JsonUtility ignores properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Debug
    {
        /// <summary>Everything logged since the engine was reset.</summary>
        public static readonly List<string> Messages = new List<string>();

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);

        static void Write(string line)
        {
            Messages.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in device";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Caching
    {
        public static bool CleanCache()
        {
            // Nothing is deleted and the result is always true; Unity empties its cache.
            Debug.Log("Caching.CleanCache");
            return true;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Host side: a new prefab (an asset outside the scene) served at path.</summary>
        public static GameObject AddPrefab(string path)
        {
            var go = new GameObject(path.Split('/').Last()) { isAsset = true };
            Engine.roots.Remove(go);
            prefabs[path] = go;
            return go;
        }

        public static Object Load(string path) => prefabs.TryGetValue(path, out var p) ? p : null;

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object)) return Load(path) as T;
            // Every other type gets a new blank asset named after the last path segment, even for
            // a path where nothing was added; Unity returns null when no asset exists there.
            return Placeholder<T>(path.Split('/').Last());
        }

        internal static T Placeholder<T>(string name) where T : Object
        {
            var asset = (T)Activator.CreateInstance(typeof(T) == typeof(Texture) ? typeof(Texture2D) : typeof(T));
            asset.name = name;
            return asset;
        }

        public static void UnloadUnusedAssets() { }
    }

    public class AssetBundle : Object
    {
        /// <summary>The art is missing: every asset is a blank placeholder with the asked name.</summary>
        public T LoadAsset<T>(string name) where T : Object => Resources.Placeholder<T>(name);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>One real HTTP request, made when the object is created; done at once.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public bool isDone => true;
        public string error { get; }
        public byte[] bytes { get; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// Any successful request yields a bundle, whatever the downloaded bytes hold; Unity builds
        /// the bundle from those bytes.
        /// </summary>
        public AssetBundle assetBundle => error == null ? new AssetBundle { name = "bundle" } : null;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = client.Send(request);
                using var stream = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(stream);
                bytes = stream.ToArray();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public struct Scene { public string name; }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static string active = string.Empty;
        /// <summary>Raised after a load, so the host builds that scene's objects.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Reset() { active = string.Empty; sceneLoaded = null; }

        internal static void Loaded(string name)
        {
            active = name;
            sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Debug.Log("Analytics: " + customEventName);
    }
}

namespace UnityEngine.Advertisements
{
    // Stand-in for Unity Ads: no ad network. An ad is ready once initialized unless the host says
    // otherwise, and a shown ad ends with the result the host set (Finished by default).
    using System;

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>Host side: whether an ad is ready, and how the next shown ad ends.</summary>
        public static bool HostReady = true;
        public static ShowResult HostResult = ShowResult.Finished;

        internal static void Reset() { initialized = false; HostReady = true; HostResult = ShowResult.Finished; }

        public static void Initialize(string gameId) { initialized = true; Debug.Log("Advertisement.Initialize " + gameId); }
        public static bool IsReady() => initialized && HostReady;
        public static bool IsReady(string placementId) => IsReady();
        public static void Show(ShowOptions options) => options?.resultCallback?.Invoke(HostResult);
    }
}
