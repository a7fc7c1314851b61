// Stand-in for the engine's UI controls (UnityEngine.UI Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, InputField, ScrollRect): state and events only.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// Unlike the engine's Button, this one has no onClick event.
    /// </summary>
    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup _group;
        bool _isOn;

        /// <summary>Setting a new value raises onValueChanged; turning on a grouped toggle turns the others off.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                // Unlike the engine, turning off the only lit toggle of a group works here. The
                // engine keeps that toggle on unless the group has allowSwitchOff, and this group
                // has no such setting.
                if (_isOn == value) return;
                _isOn = value;
                if (value && _group != null) _group.TurnOthersOff(this);
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) _group.toggles.Remove(this);
                _group = value;
                if (_group != null) { _group.toggles.Add(this); if (_isOn) _group.TurnOthersOff(this); }
            }
        }
    }

    public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void TurnOthersOff(Toggle on)
        {
            foreach (var t in toggles.ToArray()) if (t != on) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// These are plain fields here, so changing the bounds does not re-clamp value as the
        /// engine's setters do.
        /// </summary>
        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;
        float _value;

        /// <summary>Clamped to minValue..maxValue (rounded with wholeNumbers); a change raises onValueChanged.</summary>
        public float value
        {
            get { return _value; }
            set
            {
                float v = value < minValue ? minValue : (value > maxValue ? maxValue : value);
                if (wholeNumbers) v = (float)System.Math.Round(v);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float _value;

        public float value
        {
            get { return _value; }
            set
            {
                float v = value < 0f ? 0f : (value > 1f ? 1f : value);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int characterLimit;
        public Text textComponent;
        string _text = "";

        /// <summary>Setting the text raises onValueChanged when it changes (as a script set does in the engine).</summary>
        public string text
        {
            get { return _text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == _text) return;
                _text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public float decelerationRate = 0.135f;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;
    }
}
