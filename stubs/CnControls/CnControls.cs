// Stand-in for the CnControls input package: virtual axes and buttons kept by name for the game's joystick and sprint button.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    [Flags]
    public enum ControlMovementDirection { Horizontal = 1, Vertical = 2, Both = Horizontal | Vertical }

    /// <summary>A named axis value in -1..1 that a control writes and CnInputManager reads.</summary>
    public class VirtualAxis
    {
        public string Name { get; private set; }
        public float Value { get; set; }

        public VirtualAxis(string name) { Name = name; }
    }

    /// <summary>Registry of the virtual axes and the button states, read by name.</summary>
    public static class CnInputManager
    {
        static readonly List<VirtualAxis> axes = new List<VirtualAxis>();
        static readonly Dictionary<string, float> setAxes = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axis != null && !axes.Contains(axis)) axes.Add(axis);
        }

        public static void UnregisterVirtualAxis(VirtualAxis axis)
        {
            axes.Remove(axis);
        }

        /// <summary>The registered axis of that name that is pushed furthest; without one, the value the start set.</summary>
        public static float GetAxis(string name)
        {
            float value = 0f;
            bool found = false;
            foreach (var axis in axes)
            {
                if (axis.Name != name) continue;
                if (!found || Math.Abs(axis.Value) > Math.Abs(value)) value = axis.Value;
                found = true;
            }
            if (!found) setAxes.TryGetValue(name, out value);
            return value;
        }

        public static bool GetButton(string name)
        {
            bool pressed;
            return buttons.TryGetValue(name, out pressed) && pressed;
        }

        /// <summary>Stand-in helper for the start: sets every registered axis of that name (or a free value when none is registered).</summary>
        public static void SetAxis(string name, float value)
        {
            value = Math.Max(-1f, Math.Min(1f, value));
            setAxes[name] = value;
            foreach (var axis in axes) if (axis.Name == name) { axis.Value = value; setAxes.Remove(name); }
        }

        /// <summary>Stand-in helper for the start and SimpleButton: holds or releases the named button.</summary>
        public static void SetButton(string name, bool pressed)
        {
            buttons[name] = pressed;
        }

        /// <summary>Forgets every axis and button (call before building a fresh scene).</summary>
        public static void Reset()
        {
            axes.Clear();
            setAxes.Clear();
            buttons.Clear();
        }
    }

    /// <summary>
    /// The sprint button: held while pressed. While the button is held, arrowSpeedUp pushes the arrow
    /// of the arrow joystick further out by speedUpShift.
    /// </summary>
    public class SimpleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string ButtonName = "Jump";
        public Vector3 speedUpShift = new Vector3(0f, 30f, 0f);
        public Vector3 arrowSpeedUp;

        public void OnPointerDown(PointerEventData eventData)
        {
            CnInputManager.SetButton(ButtonName, true);
            Update();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            CnInputManager.SetButton(ButtonName, false);
            Update();
        }

        void Update()
        {
            arrowSpeedUp = CnInputManager.GetButton(ButtonName) ? speedUpShift : Vector3.zero;
        }

        void OnDisable()
        {
            CnInputManager.SetButton(ButtonName, false);
            arrowSpeedUp = Vector3.zero;
        }
    }
}
