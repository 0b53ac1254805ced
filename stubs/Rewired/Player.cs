// Stand-in for Rewired's Player: the axes, buttons and keyboard of one player, whose values the
// host or a test sets.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public sealed class Player
    {
        readonly Dictionary<int, float> axes = new Dictionary<int, float>();
        readonly Dictionary<int, bool> buttons = new Dictionary<int, bool>();
        readonly Dictionary<int, bool> previousButtons = new Dictionary<int, bool>();

        public Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper();
        }

        public int id { get; private set; }
        public ControllerHelper controllers { get; private set; }

        public void SetAxis(int actionId, float value) { axes[actionId] = value; }

        /// <summary>Presses or releases the action's button; the press before it is kept for Down/Up.</summary>
        public void SetButton(int actionId, bool pressed)
        {
            previousButtons[actionId] = GetButton(actionId);
            buttons[actionId] = pressed;
        }

        public float GetAxis(int actionId) { float v; return axes.TryGetValue(actionId, out v) ? v : 0f; }
        public float GetAxis(string actionName) { return GetAxis(ReInput.mapping.GetActionId(actionName)); }

        public bool GetButton(int actionId) { bool v; return buttons.TryGetValue(actionId, out v) && v; }
        public bool GetButton(string actionName) { return GetButton(ReInput.mapping.GetActionId(actionName)); }

        /// <summary>
        /// Stays true until the next SetButton for this action, not just for one frame as in
        /// Rewired.
        /// </summary>
        public bool GetButtonDown(int actionId) { return GetButton(actionId) && !WasPressed(actionId); }
        public bool GetButtonDown(string actionName) { return GetButtonDown(ReInput.mapping.GetActionId(actionName)); }

        public bool GetButtonUp(int actionId) { return !GetButton(actionId) && WasPressed(actionId); }
        public bool GetButtonUp(string actionName) { return GetButtonUp(ReInput.mapping.GetActionId(actionName)); }

        bool WasPressed(int actionId) { bool v; return previousButtons.TryGetValue(actionId, out v) && v; }

        public sealed class ControllerHelper
        {
            public Keyboard Keyboard { get; } = new Keyboard();
        }
    }

    public sealed class Keyboard
    {
        readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) held.Add(key); else held.Remove(key);
        }

        public bool GetKey(KeyCode key) { return held.Contains(key); }
    }
}
