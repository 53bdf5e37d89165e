// Stand-in for the Unity engine: time, logging, input, application, saving, resources, scene
// loading, coroutine yields and inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Time
    {
        /// <summary>
        /// Inside FixedUpdate, Unity's time reads as the fixed-step time, but Engine.Frame changes
        /// only deltaTime there, so this stays at the frame's time.
        /// </summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static partial class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
        public static void LogException(Exception exception) { Engine.LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        /// <summary>
        /// Neither DrawLine form draws anything here, whereas Unity draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members count up from zero, unlike Unity's KeyCode, whose letter keys take their
        /// character codes, so casting a key to int gives other numbers here.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, Mouse0, Mouse1
    }

    public static partial class Input
    {
        /// <summary>True while the key is held (Engine.SetKey).</summary>
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static partial class Application
    {
        public static int loadedLevel { get; internal set; }
        /// <summary>
        /// This is a fixed string, whereas Unity returns the bundle identifier set in the player
        /// settings.
        /// </summary>
        public static string identifier { get { return "com.example.gamestudio.citygame"; } }
        public static void LoadLevel(string name) { LoadLevel(Engine.SceneIndex(name)); }
        public static void LoadLevel(int index) { Engine.LoadAsync(index)?.Activate(); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadAsync(Engine.SceneIndex(name)); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadAsync(index); }
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) { Engine.Print("OpenURL: " + url); }
        public static void Quit() { Engine.HasQuit = true; Engine.Print("Application.Quit"); }
    }

    /// <summary>Saved in memory for the run, with Unity's defaults for a missing key.</summary>
    public static partial class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
        public static void Save() { }
    }

    public static partial class Resources
    {
        /// <summary>
        /// Only assets given to Engine.RegisterResource are found, whereas Unity loads assets from
        /// the project's Resources folders.
        /// </summary>
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out var o) ? o : null; }
    }

    public partial class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction { internal Engine.CoroutineState state; }
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Progress rises over a few frames to 0.9, then the scene switches and isDone is true.</summary>
    public partial class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        internal void Activate() { progress = 0.9f; }
    }

    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height = 8) { this.height = height; } }
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type m_Type; public RequireComponent(Type type) { m_Type = type; } }
}

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Application.LoadLevelAsync(sceneBuildIndex); }
    }
}
