// A plain stand-in for Unity's UI and TextMeshPro packages: graphics, buttons and sliders that keep
// their state. Nothing is drawn; CrossFadeColor sets the colour at once, there is no tween.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (Action call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> call in listeners.ToArray())
                call(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;

        /// <summary>Sets the colour; without useAlpha the alpha stays.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
            color = new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : color.a);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>The value stays within minValue..maxValue; a change invokes onValueChanged.</summary>
    public class Slider : Behaviour
    {
        float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float next = Math.Clamp(value, minValue, maxValue);
                if (next == current)
                    return;
                current = next;
                onValueChanged.Invoke(next);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }
}
