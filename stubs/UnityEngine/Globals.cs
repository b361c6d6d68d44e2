// Stand-in for the Unity engine (plain): Time, Input, Screen, Application, Debug, Resources, PlayerPrefs, Gizmos and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float dt = 0.02f;
        internal static double t, ut;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
        public static float deltaTime => dt * timeScale;
        public static float unscaledDeltaTime => dt;
        public static float time => (float)t;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // Filled by EngineHost; the "Down"/"Up" sets and the tap last one frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool tap;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        public static bool GetButtonUp(string name) => buttonsUp.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetMouseButtonDown(int button) => button == 0 && tap;
        internal static void EndFrame()
        {
            keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
            tap = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1280 by 720 in this stub, while Unity reports the size of the
        /// actual window or display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application
    {
        /// <summary>
        /// Nothing closes here: Quit only sets EngineHost.QuitRequested, where Unity would shut the
        /// player down.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Console.Error.WriteLine(message ?? "Null");
        public static void LogException(Exception exception) { EngineHost.Exceptions.Add(exception); LogError(exception); }
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out var o) ? o : null;
    }

    /// <summary>
    /// Values live only in memory in this stub and are lost when the process ends, while Unity
    /// writes PlayerPrefs to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
    }

    // Every draw is recorded in EngineHost.GizmoCalls.
    public static class Gizmos
    {
        public static Color color = Color.white;
        static void Add(string shape, Vector3 center, Vector3 size, float radius) => EngineHost.GizmoCalls.Add((shape, center, size, radius, color));
        public static void DrawCube(Vector3 center, Vector3 size) => Add("Cube", center, size, 0);
        public static void DrawWireCube(Vector3 center, Vector3 size) => Add("WireCube", center, size, 0);
        public static void DrawSphere(Vector3 center, float radius) => Add("Sphere", center, Vector3.zero, radius);
        public static void DrawWireSphere(Vector3 center, float radius) => Add("WireSphere", center, Vector3.zero, radius);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute { public readonly Type type; public RequireComponent(Type type) { this.type = type; } }
}
