// Stand-in for the engine (UnityEngine.Events, UnityEngine.UI): events with persistent and runtime
// listeners, and the UI controls, which store what they are given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState { Off = 0, RuntimeOnly = 2 }

    public abstract class UnityEventBase
    {
        internal class Persistent { public Action<object> call; public UnityEventCallState state = UnityEventCallState.RuntimeOnly; }
        internal List<Persistent> persistent = new List<Persistent>();
        internal List<Delegate> runtime = new List<Delegate>();

        public int GetPersistentEventCount() => persistent.Count;
        public void SetPersistentListenerState(int index, UnityEventCallState state) { if (index < persistent.Count) persistent[index].state = state; }
        // Host side: the state of a persistent listener.
        public UnityEventCallState GetPersistentListenerState(int index) => persistent[index].state;
        public void RemoveAllListeners() => runtime.Clear();

        // The listeners that run, and their states, are fixed when the invocation begins.
        protected void InvokeAll(object arg)
        {
            foreach (Persistent p in persistent.Where(p => p.state != UnityEventCallState.Off).ToArray()) p.call(arg);
            foreach (Delegate d in runtime.ToArray()) d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : new[] { arg });
        }

        // A copy whose listeners are not shared; runtime listeners are not part of the scene, so not copied.
        internal UnityEventBase Copy()
        {
            var c = (UnityEventBase)MemberwiseClone();
            c.persistent = persistent.Select(p => new Persistent { call = p.call, state = p.state }).ToList();
            c.runtime = new List<Delegate>();
            return c;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke() => InvokeAll(null);
        // Host side: a listener set in the scene.
        public void AddPersistentListener(UnityAction call) => persistent.Add(new Persistent { call = a => call() });
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
        // Host side: a listener set in the scene.
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(new Persistent { call = a => call((T0)a) });
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// Setting minValue or maxValue here only stores the number and leaves value as it was;
        /// Unity's Slider clamps value again to the new range and may raise onValueChanged.
        /// </summary>
        public float minValue = 0, maxValue = 1;
        float current;
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Behaviour
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float size = 1;
        float current;
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        /// <summary>
        /// Assigning a scrollbar here only stores it; Unity's ScrollRect also adds a listener to
        /// that scrollbar's onValueChanged, so moving the bar scrolls the content.
        /// </summary>
        public Scrollbar horizontalScrollbar, verticalScrollbar;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
