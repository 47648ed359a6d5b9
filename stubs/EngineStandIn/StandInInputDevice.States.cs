// Stand-in for the game engine's input states: the caller sets them, Update reads nothing.
using System.Collections.Generic;
using EmptyKeys.UserInterface.Input;

namespace EngineStandIn
{
    /// <summary>A mouse state the caller sets.</summary>
    public class StandInMouseState : MouseStateBase
    {
        /// <summary>Keeps the values the caller set.</summary>
        public override void Update()
        {
        }
    }

    /// <summary>A keyboard state the caller sets through <see cref="PressedKeys"/>.</summary>
    public class StandInKeyboardState : KeyboardStateBase
    {
        /// <summary>Gets the keys held down.</summary>
        public HashSet<KeyCode> PressedKeys { get; } = new HashSet<KeyCode>();

        /// <summary>Tells whether the key is in <see cref="PressedKeys"/>.</summary>
        public override bool IsKeyPressed(KeyCode key)
        {
            return this.PressedKeys.Contains(key);
        }

        /// <summary>Keeps the keys the caller set.</summary>
        public override void Update()
        {
        }
    }

    /// <summary>A gamepad state the caller sets.</summary>
    public class StandInGamepadState : GamepadStateBase
    {
        /// <summary>Keeps the values the caller set.</summary>
        public override void Update()
        {
        }
    }

    /// <summary>A touch state the caller sets.</summary>
    public class StandInTouchState : TouchStateBase
    {
        /// <summary>Keeps the values the caller set.</summary>
        public override void Update()
        {
        }
    }
}
