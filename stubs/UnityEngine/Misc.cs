// Stand-in for Unity (UnityEngine): input, time, cursor, application, log, preferences, and the state of
// cameras, sound, animators, renderers and text meshes, kept without drawing or playing anything.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl, LeftAlt,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<int> mouseHeld = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>The project's input settings (set by the host): named buttons and key axes.</summary>
        public static Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>();
        public static Dictionary<string, KeyCode[]> keyAxes = new Dictionary<string, KeyCode[]>();

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); mouseHeld.Clear(); mouseDown.Clear(); mouseUp.Clear(); axes.Clear();
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown.Clear(); mouseUp.Clear(); }

        /// <summary>Host side: a key goes down (Down for the next frame) or up (Up for the next frame).</summary>
        public static void Press(KeyCode k)
        {
            if (k >= KeyCode.Mouse0) PressMouse(k - KeyCode.Mouse0);
            else if (held.Add(k)) down.Add(k);
        }

        public static void Release(KeyCode k)
        {
            if (k >= KeyCode.Mouse0) ReleaseMouse(k - KeyCode.Mouse0);
            else if (held.Remove(k)) up.Add(k);
        }
        public static void PressMouse(int b) { if (mouseHeld.Add(b)) mouseDown.Add(b); }
        public static void ReleaseMouse(int b) { if (mouseHeld.Remove(b)) mouseUp.Add(b); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetMouseButton(int b) { return mouseHeld.Contains(b); }
        public static bool GetMouseButtonDown(int b) { return mouseDown.Contains(b); }
        public static bool GetMouseButtonUp(int b) { return mouseUp.Contains(b); }
        public static bool GetButton(string name) { return GetKey(Button(name)); }
        public static bool GetButtonDown(string name) { return GetKeyDown(Button(name)); }

        static KeyCode Button(string name)
        {
            KeyCode k;
            if (!buttons.TryGetValue(name, out k)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return k;
        }

        public static float GetAxisRaw(string name)
        {
            KeyCode[] keys;
            // An axis that is neither in keyAxes nor set through SetAxis reads 0 here, while Unity
            // throws an ArgumentException for an input axis that is not set up.
            if (keyAxes.TryGetValue(name, out keys)) return (GetKey(keys[1]) ? 1 : 0) - (GetKey(keys[0]) ? 1 : 0);
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }

        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity, where key axes move toward their
        /// target by sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void Quit() { Engine.quit = true; }
        /// <summary>
        /// Only logs the URL and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string s = message == null ? "Null" : message.ToString();
            Engine.log.Add(s);
            if (Engine.echo) Console.WriteLine(s);
        }

        /// <summary>
        /// Logged as an ordinary message with no error level, unlike Unity.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary while the process runs, unlike Unity, which stores
        /// preferences on disk across runs.
        /// </summary>
        internal static Dictionary<string, float> prefs = new Dictionary<string, float>();
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static float GetFloat(string key) { float v; return prefs.TryGetValue(key, out v) ? v : 0; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
    }

    public class Camera : Behaviour
    {
        static int stamps;
        [NonSerialized] internal int stamp;
        public float fieldOfView = 60f;

        internal override void OnEnabled() { stamp = ++stamps; }

        /// <summary>The enabled camera tagged MainCamera that was enabled most recently.</summary>
        public static Camera main
        {
            get
            {
                Camera best = null;
                foreach (Camera c in Engine.All<Camera>())
                    if (c.enabled && c.tag == "MainCamera" && (best == null || c.stamp > best.stamp)) best = c;
                return best;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// A fixed default of half a second rather than the length of real audio data as in Unity;
        /// isPlaying is timed from it.
        /// </summary>
        public float length = 0.5f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] double playingUntil = -1;
        [NonSerialized] public int plays;

        public void Play()
        {
            plays++;
            playingUntil = Engine.time + (clip == null ? 0 : clip.length);
        }

        public bool isPlaying { get { return Engine.time < playingUntil; } }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] string state = "";

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        /// <summary>
        /// Triggers and bools are only stored, and the state given by GetCurrentAnimatorStateInfo
        /// changes only through Play, unlike Unity, where the controller's transitions react to
        /// them.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [NonSerialized] bool own;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>As in Unity, reading it gives this renderer its own copy.</summary>
        public Material material
        {
            get
            {
                if (!own) { m_Material = m_Material == null ? new Material() : new Material(m_Material); own = true; }
                return m_Material;
            }
            set { m_Material = value; own = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [NonSerialized] List<Vector3> points = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (points.Count <= index) points.Add(Vector3.zero);
            points[index] = position;
        }

        public Vector3 GetPosition(int index) { return index < points.Count ? points[index] : Vector3.zero; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool done;
        public bool allowSceneActivation = true;
        public float progress { get { return done ? 1f : 0.9f; } }
        public bool isDone { get { return done; } }
    }
}
