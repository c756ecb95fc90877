// Stand-in for Unity's Input System package: only the members that src/, the example and the tests
// call. The host presses an action and sets the value it reads, as a device would.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private Vector2 value;

        // Handlers run in the order they were added.
        public event Action<CallbackContext> started;

        public TValue ReadValue<TValue>() where TValue : struct => (TValue)(object)value;

        public void Press() => started?.Invoke(new CallbackContext());

        public void SetValue(Vector2 newValue) => value = newValue;

        public struct CallbackContext { }
    }

    public class InputActionReference
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action) => new InputActionReference { action = action };
    }
}
