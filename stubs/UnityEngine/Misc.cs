// Part of the stand-in of the Unity engine for this project, not the engine itself:
// value types, static services (Time, Input, Debug, Application, PlayerPrefs, JsonUtility...)
// and the components that only record what they were asked (Animator, AudioSource...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized
        {
            get
            {
                float m = (float)Math.Sqrt(sqrMagnitude);
                return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero;
            }
        }
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a - b).sqrMagnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// The t argument is not clamped here, so values outside 0 to 1 extrapolate; Unity's
        /// Vector3.Lerp clamps t to that range.
        /// </summary>
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        internal float x, y, z, w;
        internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, new Vector3(0, 1, 0));

        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            var f = forward.normalized;
            if (f.sqrMagnitude < 1e-10f) return identity;
            var r = Cross(up, f).normalized;
            if (r.sqrMagnitude < 1e-10f) r = new Vector3(1, 0, 0);
            var u = Cross(f, r);
            // rotation matrix with columns r, u, f to a quaternion
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
                return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
                return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            float s2 = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
            return new Quaternion((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
        }

        internal static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            var n = axis.normalized;
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        internal static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            var p = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0)), new Quaternion(-q.x, -q.y, -q.z, q.w));
            return new Vector3(p.x, p.y, p.z);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color cyan => new Color(0, 1, 1);

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        /// <summary>
        /// The t argument is not clamped here, so values outside 0 to 1 extrapolate; Unity's
        /// Color.Lerp clamps t to that range.
        /// </summary>
        internal static Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>min inclusive, max exclusive.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    /// <summary>The frame loop's clock (Engine.Frame advances it).</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub; Unity reports the actual size of the screen or
        /// window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(Text(message));
        public static void LogWarning(object message) => Write("WARNING: " + Text(message));
        public static void LogError(object message) => Write("ERROR: " + Text(message));

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine("EXCEPTION: " + e);
        }

        static string Text(object message) => message == null ? "Null" : message.ToString();

        static void Write(string text)
        {
            Console.Out.WriteLine("LOG: " + text.Replace("\r", "").Replace("\n", "\\n"));
        }
    }

    public static class Application
    {
        /// <summary>Environment variable GAMES_VERSION, default 1.0.0.</summary>
        public static string version => Environment.GetEnvironmentVariable("GAMES_VERSION") ?? "1.0.0";
        /// <summary>Environment variable GAMES_IDENTIFIER, default com.games.client.</summary>
        public static string identifier => Environment.GetEnvironmentVariable("GAMES_IDENTIFIER") ?? "com.games.client";

        /// <summary>Ends the frame loop (Engine.QuitRequested); OnApplicationQuit runs at the end of the frame.</summary>
        public static void Quit()
        {
            if (Runtime.quitRequested) return;
            Runtime.quitRequested = true;
            if (Runtime.inFrame) Runtime.quitPending = true;
            else Runtime.RunQuit();
        }
    }

    /// <summary>Kept in a JSON file: environment variable GAMES_PREFS, default playerprefs.json; written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Environment.GetEnvironmentVariable("GAMES_PREFS") is string p && p.Length > 0 ? p : "playerprefs.json";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                try
                {
                    if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject obj)
                        foreach (var kv in obj) values[kv.Key] = kv.Value?.ToString();
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                return values;
            }
        }

        static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void Forget() => values = null;

        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v != null ? v : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public enum KeyCode
    {
        Tab = 9, Return = 13, Escape = 27, C = 99, L = 108, KeypadEnter = 271, Home = 278, F10 = 291
    }

    /// <summary>Reports the keys the host pressed (Engine.PressKey) for this frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> next = new HashSet<KeyCode>(), now = new HashSet<KeyCode>();

        internal static void Press(KeyCode key) => next.Add(key);
        internal static void BeginFrame() { now = next; next = new HashSet<KeyCode>(); }
        internal static void EndFrame() => now.Clear();
        internal static void Clear() { next.Clear(); now.Clear(); }

        /// <summary>
        /// Here GetKey is true only in the frame the key was pressed, the same as GetKeyDown; in
        /// Unity it stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key);
        /// <summary>Unity's key names: "enter" is the keypad Enter, "return" the main one.</summary>
        public static bool GetKeyDown(string name)
        {
            switch (name)
            {
                case "enter": return GetKeyDown(KeyCode.KeypadEnter);
                case "return": return GetKeyDown(KeyCode.Return);
                case "tab": return GetKeyDown(KeyCode.Tab);
                case "escape": return GetKeyDown(KeyCode.Escape);
                case "home": return GetKeyDown(KeyCode.Home);
                case "f10": return GetKeyDown(KeyCode.F10);
                // A name this switch does not know gives false unless it is one letter matching a
                // KeyCode member; Unity throws an ArgumentException for an unknown key name.
                default: return name.Length == 1 && Enum.TryParse(name.ToUpperInvariant(), out KeyCode k) && GetKeyDown(k);
            }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>Public fields of a [Serializable] class; absent fields keep their defaults.</summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>No Android host here: calls do nothing and return defaults.</summary>
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }
        public T GetStatic<T>(string fieldName) => default;
        public void CallStatic(string methodName, params object[] args) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Empty body, so nothing is drawn; Unity draws the wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    // Assets: blank named placeholders.
    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>Records the states asked for; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The last state passed to Play or CrossFade.</summary>
        public string state;
        /// <summary>Every state asked for, in order.</summary>
        public readonly List<string> played = new List<string>();
        public bool playbackStopped;

        public float speed { get; set; } = 1;
        public void Play(string stateName) { state = stateName; played.Add(stateName); playbackStopped = false; }
        /// <summary>
        /// The transition duration is ignored and the state is recorded at once, as Play would
        /// record it; Unity blends into the state over that duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void StopPlayback() => playbackStopped = true;
    }

    /// <summary>Records what was played; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Clips passed to PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>How many times Play and Stop were called.</summary>
        public int playCount, stopCount;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public void Play() => playCount++;
        public void Stop() => stopCount++;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    /// <summary>Records Play; nothing is drawn.</summary>
    public class ParticleSystem : Component
    {
        public int playCount;
        public void Play() => playCount++;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class Canvas : Behaviour { }
}
