// Stand-in for Unity's static services: time, input, saved settings, application, screen, debug
// output, gizmos and random numbers. The host sets input and the screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static double _time;
        static float _timeScale = 1;
        public static float time => (float)_time;
        internal static double timeAsDouble => _time;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0, value); }
        internal static void Advance(float dt) => _time += dt;
        internal static void Reset() { _time = 0; _timeScale = 1; deltaTime = 0; fixedDeltaTime = 0.02f; }
    }

    /// <summary>
    /// Only three keys are defined here, unlike Unity's KeyCode, which lists every key.
    /// </summary>
    public enum KeyCode { Escape, R, LeftShift }

    public static class Input
    {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
        static readonly HashSet<string> _buttons = new HashSet<string>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => _held.Contains(key) || _down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetButton(string name) => _buttons.Contains(name);
        public static float GetAxis(string name) => _axes.TryGetValue(name, out var v) ? v : 0;

        // The host's side.
        public static void PressKey(KeyCode key) => _down.Add(key);
        public static void HoldKey(KeyCode key, bool held) { if (held) { _held.Add(key); _down.Add(key); } else _held.Remove(key); }
        public static void HoldButton(string name, bool held) { if (held) _buttons.Add(name); else _buttons.Remove(name); }
        public static void SetAxis(string name, float value) => _axes[name] = value;
        internal static void EndFrame() => _down.Clear();
        internal static void Reset() { _held.Clear(); _down.Clear(); _buttons.Clear(); _axes.Clear(); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Settings live only in this in-memory dictionary, unlike Unity, which keeps PlayerPrefs
        /// on disk between runs.
        /// </summary>
        public static readonly SortedDictionary<string, object> Entries = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => Entries.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Entries.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Entries.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Entries[key] = value;
        public static void SetFloat(string key, float value) => Entries[key] = value;
        public static void SetString(string key, string value) => Entries[key] = value;
        public static bool HasKey(string key) => Entries.ContainsKey(key);
        public static void DeleteAll() => Entries.Clear();
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.RequestScene(name);
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("OpenURL: " + url);
        /// <summary>
        /// Logs the call and sets a flag instead of closing the application as Unity does.
        /// </summary>
        public static void Quit() { Engine.Log("Quit"); Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Cursor { public static bool visible = true; }

    public static class AudioListener { public static float volume = 1; }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void LogError(object message) => Engine.Log("Error: " + message);
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 center, float radius, Color color)> spheres = new List<(Vector3, float, Color)>();
        /// <summary>
        /// Records the sphere and the current color in a list instead of drawing it as Unity does.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) => spheres.Add((center, radius, color));
    }

    public static class Random
    {
        static System.Random _random = new System.Random();
        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }
}
