// Stand-in for the Unity engine's runtime services: Time, Input and KeyCode, Resources, JsonUtility, Application,
// Debug, Cursor and Screen. Plain: keys come from the host, resources are blank placeholder files, nothing is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta, unscaledFrameDelta;
        public static float time { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        /// <summary>The fixed step inside FixedUpdate and physics callbacks, else the scaled frame time.</summary>
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => unscaledFrameDelta;

        internal static void BeginFrame(float realSeconds)
        {
            unscaledFrameDelta = realSeconds;
            frameDelta = realSeconds * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = frameDelta = unscaledFrameDelta = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None, Space, Return, Escape, Tab, Backspace, LeftShift, RightShift, LeftControl,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Mouse0, Mouse1,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
    }

    /// <summary>The host says which keys are held for the coming frames; axes read -1, 0 or 1.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void Hold(IEnumerable<KeyCode> keys) => next = new HashSet<KeyCode>(keys);

        internal static void NextFrame()
        {
            previous = held;
            held = new HashSet<KeyCode>(next);
        }

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            next.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => held.Contains(k) && !previous.Contains(k);
        public static bool GetKeyUp(KeyCode k) => !held.Contains(k) && previous.Contains(k);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        static float Axis(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1 : 0;
    }

    /// <summary>
    /// An object the host registered under the path (the prefabs), else a placeholder file with that path under
    /// the output's Resources folder: .png gives a sprite (or its texture) of the PNG's size with white pixels,
    /// .wav a silent clip of the file's length, .ttf a font. The same path gives the same asset.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (Engine.registeredResources.TryGetValue(path, out Object registered))
                return type.IsInstanceOfType(registered) ? registered : null;
            string key = path + "|" + (type == typeof(Texture2D) ? "texture" : "asset");
            if (cache.TryGetValue(key, out Object cached)) return cached;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            if (file == null) return null;
            Object asset = FromFile(file, type);
            if (asset == null || !type.IsInstanceOfType(asset)) return null;
            asset.name = Path.GetFileName(path);
            return cache[key] = asset;
        }

        static Object FromFile(string file, Type type)
        {
            byte[] data = File.ReadAllBytes(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    int w = BigEndian(data, 16), h = BigEndian(data, 20);
                    Texture2D tex = new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(file) };
                    if (type == typeof(Texture2D)) return tex;
                    return Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
                case ".wav":
                    int rate = BitConverter.ToInt32(data, 24), bytesPerSecond = BitConverter.ToInt32(data, 28);
                    return AudioClip.Create("", (int)((long)(data.Length - 44) * rate / bytesPerSecond), 1, rate, false);
                case ".ttf":
                case ".otf":
                    return new Font();
                default:
                    return null;
            }
        }

        static int BigEndian(byte[] d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
    }

    /// <summary>Hands on to System.Text.Json over public fields.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Ends the host's run: the example stops reading commands.</summary>
        public static void Quit() => Engine.quitRequested = true;
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        public static int width => 1366;
        public static int height => 768;
    }
}
