// Stand-in for Unity's runtime services: Time, Input, Screen, Application, PlayerPrefs, Debug, scenes, waits and the inspector's field defaults.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public enum KeyCode { None, Escape, Space, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public int fingerId;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly HashSet<int> mouse = new HashSet<int>();
        internal static float mouseX, mouseY;
        static readonly Queue<Action> pending = new Queue<Action>();
        static readonly List<Touch> touches = new List<Touch>();

        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); buttonsDown.Clear(); mouse.Clear(); pending.Clear(); touches.Clear(); mouseX = mouseY = 0; }
        internal static void Queue(Action first, Action second) { pending.Enqueue(first); pending.Enqueue(second); }
        internal static void NextFrame()
        {
            down.Clear(); up.Clear(); buttonsDown.Clear(); touches.Clear();
            if (pending.Count > 0) pending.Dequeue()();
        }
        internal static void Press(KeyCode k) { held.Add(k); down.Add(k); }
        internal static void Release(KeyCode k) { held.Remove(k); up.Add(k); }
        internal static void SetTouch(TouchPhase phase, float x, float y) { touches.Add(new Touch { phase = phase, position = new Vector2(x, y) }); }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        public static bool GetMouseButton(int button) { return mouse.Contains(button); }
        /// <summary>
        /// Only the two mouse axes are read here and any other name, such as Horizontal, gives 0,
        /// unlike Unity, which reads the axes set up in its input manager.
        /// </summary>
        public static float GetAxis(string name) { return name == "Mouse X" ? mouseX : name == "Mouse Y" ? mouseY : 0; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool lockCursor;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// OpenURL only logs here, unlike Unity, which opens the address with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for this process only, unlike Unity, which keeps them on disk
        /// between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            Engine.Log.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public bool allowSceneActivation = true;
        public bool isDone;
        /// <summary>
        /// progress is fixed at 0.9 here, unlike Unity, where it rises from 0 as the scene loads.
        /// </summary>
        public float progress = 0.9f;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    /// <summary>What Unity's loader gives a script's serialized fields that the inspector left alone.</summary>
    static class Defaults
    {
        internal static void Fill(object target, int depth = 0)
        {
            // Filling stops past depth 6 here, unlike Unity's serializer, which goes down to ten
            // nested levels.
            if (depth > 6) return;
            for (var t = target.GetType(); t != null && t != typeof(object) && (!(target is Object) || t.Assembly != typeof(Object).Assembly); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(target);
                    if (ft == typeof(string)) { if (v == null) f.SetValue(target, ""); }
                    else if (ft.IsArray)
                    {
                        var a = (Array)v ?? Array.CreateInstance(ft.GetElementType(), 0);
                        if (Plain(ft.GetElementType()))
                            for (int i = 0; i < a.Length; i++)
                            {
                                var e = a.GetValue(i) ?? Activator.CreateInstance(ft.GetElementType(), true);
                                Fill(e, depth + 1);
                                a.SetValue(e, i);
                            }
                        f.SetValue(target, a);
                    }
                    else if (typeof(UnityEventBase).IsAssignableFrom(ft)) { if (v == null) f.SetValue(target, Activator.CreateInstance(ft, true)); }
                    else if (Plain(ft))
                    {
                        v = v ?? Activator.CreateInstance(ft, true);
                        Fill(v, depth + 1);
                        f.SetValue(target, v);
                    }
                }
        }

        static bool Plain(Type t)
        {
            return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
        public static void LoadScene(int index) { Engine.RequestLoad(index); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveSceneName, buildIndex = Engine.ActiveSceneIndex }; }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { sceneIndex = Engine.SceneIndex(name) };
            Engine.asyncLoads.Add(op);
            return op;
        }
    }
}
