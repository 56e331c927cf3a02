// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, Canvas, RectTransform): buttons,
// texts, images, checkboxes and sliders as plain state with their events; nothing is drawn.
// Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() => Array.ForEach(calls.ToArray(), c => c());
    }

    public class UnityEvent<T> : UnityEventBase
    {
        private readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void Invoke(T value) => Array.ForEach(calls.ToArray(), c => c(value));
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    /// <summary>
    /// Unlike Unity, where RectTransform takes the place of the Transform, here it is a separate
    /// component that holds only sizeDelta.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>Setting a new value raises onValueChanged.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        [SerializeField] private float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept between minValue and maxValue; setting a new value raises onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            // This stub only clamps, while Unity's Slider also rounds the value when wholeNumbers
            // is set, an option this stub lacks.
            set
            {
                value = Math.Max(minValue, Math.Min(maxValue, value));
                if (m_Value != value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
