// A plain stand-in for Unity's Input System package: the callback contexts that the host makes for
// each action, the player's control scheme and a gamepad that keeps its motor speeds.
using System;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly InputActionPhase phase;
            readonly object value;

            /// <summary>The host makes one for each phase of an action, with its value.</summary>
            public CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                this.value = value;
            }

            public bool started => phase == InputActionPhase.Started;

            public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;

            /// <summary>True for a value of 0.5 or more, or for true.</summary>
            public bool ReadValueAsButton() => value is bool b ? b : value is float f && f >= 0.5f;
        }
    }

    /// <summary>Calls the handler bound to a change of controls as it starts, with the scheme the host set.</summary>
    public class PlayerInput : MonoBehaviour
    {
        public string currentControlScheme { get; set; }
        public Action onControlsChanged { get; set; }

        void Start() => onControlsChanged?.Invoke();
    }

    /// <summary>Gamepad.current is null until the host plugs one in.</summary>
    public class Gamepad
    {
        public static Gamepad current { get; set; }

        public float lowFrequency { get; private set; }
        public float highFrequency { get; private set; }

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            this.lowFrequency = lowFrequency;
            this.highFrequency = highFrequency;
        }

        public void ResetHaptics() => SetMotorSpeeds(0, 0);
    }
}
