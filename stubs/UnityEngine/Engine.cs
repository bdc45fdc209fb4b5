// Stand-in for Unity's runtime services: log, application, prefs, input, time, screen, camera,
// animator, renderers, yield instructions and the immediate-mode GUI. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum KeyCode { None, F4 }

    public static class Debug
    {
        public static void Log(object message)
        {
            var text = message?.ToString();
            System.Console.WriteLine(text);
            // Every message reaches the callback with an empty stack trace and as LogType.Log,
            // unlike Unity, which passes the real trace.
            Application.logCallback?.Invoke(text, string.Empty, LogType.Log);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        public static int targetFrameRate;

        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;

        /// <summary>The frame ends, then OnApplicationQuit is sent and the host is told.</summary>
        public static void Quit() => Player.quitting = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Save does nothing and values live only in memory for this run, unlike Unity, which keeps
        /// them on disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Input
    {
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key) => Player.Keys.Contains(key);
    }

    public static class Time
    {
        /// <summary>
        /// Time is frame count times 0.02 s, so it steps by a fixed amount each frame whatever the
        /// real time.
        /// </summary>
        public static float time => Player.frameCount * 0.02f;
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float unscaledDeltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 480;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault();

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var center = transform.position;
            return new Vector3(center.x + (p.x - 0.5f) * 2 * orthographicSize * Screen.width / Screen.height,
                center.y + (p.y - 0.5f) * 2 * orthographicSize, p.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>Stand-in only: the state that the last CrossFade went to.</summary>
        public string state;

        /// <summary>
        /// CrossFade only records the target state; no transition runs, and layer and time are
        /// ignored.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
        /// <summary>
        /// Layer weights are ignored here.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material(Material source = null) { if (source != null) color = source.color; }
    }

    public class SkinnedMeshRenderer : Behaviour
    {
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size) => sizeDelta[(int)axis] = size;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text, string tooltip) => this.text = text;
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static Color contentColor = Color.white;

        public static void DragWindow(Rect position) { }
    }

    /// <summary>Draws nothing: labels go to Player.Labels, and a button or toggle is clicked by Player.Click.</summary>
    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Label(string text, params GUILayoutOption[] options) => Player.Labels.Add(text);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => Player.Click == content.text;
        /// <summary>
        /// A toggle flips only in the frame where Player.Click equals its text.
        /// </summary>
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) => value != (Player.Click == content.text);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
    }
}
