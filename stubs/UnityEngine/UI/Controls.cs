// Stand-in for Unity's UnityEngine.UI Selectable, Button, Toggle, Slider, Scrollbar, ScrollRect and HorizontalLayoutGroup (engine host): values that read back, events raised on change; no layout is computed.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        /// <summary>
        /// Nothing here checks it; in Unity a non-interactable control ignores input.
        /// </summary>
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float v;
        public float value
        {
            get => v;
            set { float n = Mathf.Clamp(value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(n); }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float v;
        /// <summary>
        /// Write-only in this stub; Unity's Scrollbar value can also be read.
        /// </summary>
        public float value { set { float n = Mathf.Clamp01(value); if (n == v) return; v = n; onValueChanged.Invoke(n); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public Scrollbar horizontalScrollbar;
    }

    public class HorizontalLayoutGroup : UIBehaviour { }
}
