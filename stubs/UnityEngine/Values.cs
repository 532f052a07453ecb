// Stand-in for the Unity engine's value types and small services (vectors, colours, Mathf, Random, Debug, Time,
// Input, Screen, Application, PlayerPrefs): only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    /// <summary>
    /// Value types here are plain fields with no rounding in ToString. Input turns terminal presses
    /// into one frame of key state at each BeginFrame. PlayerPrefs loads its JSON file on first use
    /// and keeps it in memory afterwards.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).x * (a - b).x + (a - b).y * (a - b).y + (a - b).z * (a - b).z < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>
        /// Unity includes max in the float range; here NextDouble stays below 1, so max is never
        /// returned unless min equals max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    /// <summary>Writes to standard error, so standard output is the terminal's alone.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    /// <summary>Keys come from the terminal: a key is down, held and up within the frame after it is pressed.</summary>
    public static class Input
    {
        private static readonly List<KeyCode> pressed = new List<KeyCode>();
        private static readonly List<KeyCode> thisFrame = new List<KeyCode>();
        private static readonly List<KeyCode> released = new List<KeyCode>();
        private static bool mousePressed, mouseThisFrame;

        public static void Press(KeyCode key) { pressed.Add(key); }
        public static void PressMouse() { mousePressed = true; }

        /// <summary>A press holds its key down for one frame; the key comes up on the frame after.</summary>
        internal static void BeginFrame()
        {
            released.Clear();
            released.AddRange(thisFrame);
            thisFrame.Clear();
            thisFrame.AddRange(pressed);
            pressed.Clear();
            mouseThisFrame = mousePressed;
            mousePressed = false;
        }

        /// <summary>
        /// In Unity, GetKey stays true on every frame a key is held, and GetKeyDown is true only on
        /// the first. Here both are true just on the frame after the press, so they always agree.
        /// </summary>
        public static bool GetKey(KeyCode key) { return thisFrame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return thisFrame.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseThisFrame; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; }
        /// <summary>
        /// This gives the game's own size; Unity gives the desktop resolution when the player runs
        /// windowed.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        /// <summary>
        /// This takes effect at once here; Unity switches resolution only when the current frame
        /// ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = "savedata";
        public static string streamingAssetsPath { get; set; } = "StreamingAssets";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>Kept in a JSON file in Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        private static JsonData data;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.dat"); } }

        private static JsonData Data
        {
            get
            {
                if (data == null)
                {
                    data = File.Exists(FilePath) ? JsonMapper.ToObject(File.ReadAllText(FilePath)) : new JsonData();
                    data.SetJsonType(JsonType.Object);
                }
                return data;
            }
        }

        private static void Set(string key, JsonData value)
        {
            Data[key] = value;
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, Data.ToJson());
        }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (!HasKey(key)) return;
            Data.Remove(key);
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, new JsonData(value)); }
        public static void SetFloat(string key, float value) { Set(key, new JsonData((double)value)); }
        public static void SetString(string key, string value) { Set(key, new JsonData(value)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return HasKey(key) && Data[key].IsInt ? (int)Data[key] : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            if (!HasKey(key)) return defaultValue;
            JsonData v = Data[key];
            return v.IsDouble ? (float)(double)v : v.IsInt ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) && Data[key].IsString ? (string)Data[key] : defaultValue;
        }
    }
}
