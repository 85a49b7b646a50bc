// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and scene manager
// (UnityEngine.SceneManagement): state only, nothing drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Only persistent listeners are kept in this stub; Unity's UnityEvent also takes runtime
    /// listeners through AddListener and RemoveListener.
    /// </summary>
    public class UnityEventBase
    {
        // Persistent listeners as a scene holds them: a target object and the name of its method.
        [SerializeField] List<KeyValuePair<Object, string>> calls = new List<KeyValuePair<Object, string>>();

        /// <summary>What the Unity editor does when a listener is wired in a scene (the host calls it).</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            calls.Add(new KeyValuePair<Object, string>(target, methodName));
        }

        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (KeyValuePair<Object, string> c in calls)
            {
                Object t;
                e.calls.Add(new KeyValuePair<Object, string>(map.TryGetValue(c.Key, out t) ? t : c.Key, c.Value));
            }
            return e;
        }

        protected void Call(object arg)
        {
            foreach (KeyValuePair<Object, string> c in calls.ToArray())
            {
                if (c.Key == null) continue;
                MethodInfo m = c.Key.GetType().GetMethod(c.Value, BindingFlags.Instance | BindingFlags.Public);
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                try { m.Invoke(c.Key, args); }
                catch (TargetInvocationException e) { Engine.Caught(e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() { Call(null); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { Call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        internal static InputField focused;
        [SerializeField] string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public bool isFocused { get { return focused == this && focused != null; } }
        public void ActivateInputField() { focused = this; }
        public void DeactivateInputField() { if (focused == this) focused = null; }

        /// <summary>The field that has the keyboard focus (host side: where typed text goes).</summary>
        public static InputField Focused { get { return focused != null && focused.isActiveAndEnabled ? focused : null; } }
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        /// <summary>
        /// Unlike Unity's Slider, there is no wholeNumbers rounding; the value is only clamped to
        /// minValue and maxValue.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp(value, 0f, 1f); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.pendingAsync.Add(op);
            return op;
        }
    }
}
