// Stand-in for the Unity engine's platform services: Application, Debug, Screen, Input (the
// host's touches and back key), PlayerPrefs (a JSON file) and Resources (JSON data assets).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static NetworkReachability internetReachability
        {
            // This stub always reports a local-network connection. Unity reports the device's
            // actual reachability, including NotReachable.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static event Action<string> logMessageReceived;

        /// <summary>
        /// Unity's Quit ends the player. This stub only logs and sets EngineLoop.quit, which the
        /// back-key tests read.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.quit = true;
        }

        public static void OpenURL(string url)
        {
            // This stub only logs the address. Unity hands it to the system to open.
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void Log(string message)
        {
            Console.WriteLine(message);
            if (logMessageReceived != null)
            {
                logMessageReceived(message);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message == null ? "Null" : message.ToString());
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable fields with a fixed portrait default. In Unity, width and height are
        /// read-only and report the real screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode
    {
        Escape,
    }

    /// <summary>
    /// Mouse button 0 is the touch. The host presses it for one frame and releases it the next.
    /// </summary>
    public static class Input
    {
        static bool touchDown;
        static bool escapeDown;

        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && touchDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && escapeDown;
        }

        public static void Tap(float x)
        {
            mousePosition = new Vector3(x, Screen.height / 2f);
            touchDown = true;
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        public static void PressBack()
        {
            escapeDown = true;
            EngineLoop.Frame();
        }

        internal static void EndFrame()
        {
            touchDown = false;
            escapeDown = false;
        }
    }

    /// <summary>
    /// Kept in the JSON file named by PLAYERPREFS_FILE, else PlayerPrefs.json in the working
    /// folder; written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        internal static void Unload()
        {
            values = null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    /// <summary>
    /// Reads Resources/&lt;path&gt;.json beside the program into a new T: enums by name, sprites
    /// by their placeholder name.
    /// </summary>
    public static class Resources
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new StringEnumConverter(), new SpriteConverter() },
        };

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            T asset = JsonConvert.DeserializeObject<T>(File.ReadAllText(file), settings);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        class SpriteConverter : JsonConverter<Sprite>
        {
            public override Sprite ReadJson(JsonReader reader, Type objectType, Sprite existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                return reader.Value == null ? null : new Sprite { name = (string)reader.Value };
            }

            public override void WriteJson(JsonWriter writer, Sprite value, JsonSerializer serializer)
            {
                writer.WriteValue(value.name);
            }
        }
    }
}
