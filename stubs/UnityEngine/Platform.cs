// Stand-in for the Unity engine: input, screen, application, PlayerPrefs, JSON, HTTP and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Only button 0 is tracked, so any other button always gives false. Unity also reports the
    /// right and middle buttons.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum SystemLanguage
    {
        English,
        ChineseSimplified,
        ChineseTraditional
    }

    /// <summary>
    /// Fed by the host: a held mouse button and keys pressed for one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held;
        static bool wasHeld;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !wasHeld;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && wasHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static void SetMouse(bool down, Vector3 position)
        {
            held = down;
            mousePosition = position;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            wasHeld = held;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            held = wasHeld = false;
            keysDown.Clear();
        }
    }

    /// <summary>
    /// The size is fixed at 1080 by 1920. In Unity, Screen.width and Screen.height report the real
    /// display.
    /// </summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Application
    {
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName != "zh")
                    return SystemLanguage.English;
                return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
        }

        public static void OpenURL(string url)
        {
            // This only writes a line to the report. Unity opens the address in the system
            // browser.
            Engine.Report("open url: " + url);
        }

        public static void Quit()
        {
            // This only raises a flag for the host to read. Unity closes the player.
            Engine.quitRequested = true;
        }
    }

    /// <summary>
    /// Kept in one JSON file, at filePath.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Store store;

        public static string filePath
        {
            get { return path; }
            set { path = value; store = null; }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                return store;
            }
        }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.floats[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>
    /// An HTTP GET through a real client. A coroutine waiting on it waits in real time, up to the
    /// timeout, so the answer comes within the frame.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task<string> task;

        public WWW(string url)
        {
            task = Fetch(url);
        }

        static async Task<string> Fetch(string url)
        {
            if (url.StartsWith("file://"))
                return File.ReadAllText(new Uri(url).LocalPath);
            HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }

        public bool isDone
        {
            // Reading this blocks for up to six seconds until the request ends. Unity's isDone
            // returns at once and never waits.
            get
            {
                ((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(6));
                return task.IsCompleted;
            }
        }

        public string text
        {
            get { return isDone && task.IsCompletedSuccessfully ? task.Result : string.Empty; }
        }

        public string error
        {
            get { return !isDone || task.IsCompletedSuccessfully ? null : task.Exception.GetBaseException().Message; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.exceptions++;
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped. Unity shows it above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

}
