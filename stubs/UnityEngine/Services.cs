// Stand-in for Unity's services: Time, Input, Screen, Debug, Application, PlayerPrefs, ScreenCapture, RemoteSettings, audio and animator state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realtimeD, timeSinceLevelLoadD;
        internal static bool inFixedStep;
        static float frameDelta, unscaledFrameDelta;
        public static float timeScale = 1;
        /// <summary>
        /// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => unscaledFrameDelta;
        public static float time => (float)timeD;
        public static float timeSinceLevelLoad => (float)timeSinceLevelLoadD;

        internal static void Advance(float dt)
        {
            unscaledFrameDelta = dt;
            frameDelta = dt * timeScale;
            realtimeD += dt;
            timeD += frameDelta;
            timeSinceLevelLoadD += frameDelta;
        }

        internal static void Reset()
        {
            timeD = realtimeD = timeSinceLevelLoadD = 0;
            frameDelta = unscaledFrameDelta = 0;
            timeScale = 1;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static Vector3 mouse;
        internal static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 can ever read as held here, whereas Unity reports the state of each mouse
        /// button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => touchList.ToArray();
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Besides printing, this records the message text in EngineHost.Errors, which Unity's
        /// LogError does not do.
        /// </summary>
        public static void LogError(object message)
        {
            EngineHost.Errors.Add(message?.ToString());
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        internal static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string persistentDataPath => dataPath;
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Only sets quitRequested, whereas a built Unity player would close.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    /// <summary>Keeps its values in a file under persistentDataPath, read again when that path changes.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteAll() { Values.Clear(); Save(); }

        static void Set(string key, string value)
        {
            // Newlines turn into spaces and each set writes the file at once. Unity keeps strings
            // as given and writes to disk on Save or on quit.
            Values[key] = value.Replace("\n", " ");
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class RemoteSettings
    {
        // No server: every key gives its default.
        public static int GetInt(string key, int defaultValue = 0) => defaultValue;
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size under persistentDataPath at the end of the frame.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Engine.endOfFrame.Add(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, Png.Blank(Screen.width, Screen.height));
            });
        }
    }

    static class Png
    {
        internal static byte[] Blank(int width, int height)
        {
            var raw = new byte[(width * 3 + 1) * height];
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            WriteInt(header, width); WriteInt(header, height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(ms, "IHDR", header.ToArray());
            var data = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(data, System.IO.Compression.CompressionLevel.Fastest, true)) z.Write(raw);
            Chunk(ms, "IDAT", data.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void WriteInt(Stream s, int v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name) => new AudioClip { name = name };
    }

    /// <summary>Records what it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>
        /// Play and Stop do nothing here, unlike Unity, where they start and stop the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
    }

    /// <summary>Records triggers and bools.</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The labels drawn by OnGUI in the last frame.</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
