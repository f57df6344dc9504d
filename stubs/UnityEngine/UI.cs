// A stand-in for the Unity engine: images, texts, dropdowns, sliders, buttons and their events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction l in Listeners.ToArray()) l();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> l in Listeners.ToArray()) l(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// A null material stays null in this stub, while Unity's Graphic.material getter returns
        /// the default material when none is set.
        /// </summary>
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        float Fill = 1;
        /// <summary>
        /// Kept within 0 and 1.
        /// </summary>
        public float fillAmount { get { return Fill; } set { Fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
        }
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int Value;
        /// <summary>
        /// Setting another value fires onValueChanged.
        /// </summary>
        public int value
        {
            get { return Value; }
            set
            {
                if (value == Value || options.Count == 0) return;
                Value = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(Value);
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float Value;
        public float value
        {
            get { return Value; }
            set
            {
                // The range is always 0 to 1 here, while Unity's Slider clamps to its minValue and
                // maxValue, which default to 0 and 1.
                float v = Mathf.Clamp01(value);
                if (v == Value) return;
                Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
