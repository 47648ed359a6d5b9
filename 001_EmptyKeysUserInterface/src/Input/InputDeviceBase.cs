using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// The engine's input device: the states of mouse, keyboard, gamepad and touch, and the
    /// platform's own text-entry keyboard.
    /// </summary>
    public abstract class InputDeviceBase
    {
        /// <summary>
        /// Gets the mouse state.
        /// </summary>
        public abstract MouseStateBase MouseState { get; }

        /// <summary>
        /// Gets the keyboard state.
        /// </summary>
        public abstract KeyboardStateBase KeyboardState { get; }

        /// <summary>
        /// Gets the gamepad state.
        /// </summary>
        public abstract GamepadStateBase GamepadState { get; }

        /// <summary>
        /// Gets the touch state.
        /// </summary>
        public abstract TouchStateBase TouchState { get; }

        /// <summary>
        /// Shows the platform's text-entry keyboard; <paramref name="onDataReceived"/> gets the entered text.
        /// </summary>
        /// <param name="onDataReceived">Receives the entered text.</param>
        /// <param name="title">The title.</param>
        /// <param name="defaultText">The text to start with.</param>
        /// <param name="description">The description.</param>
        /// <param name="maxLength">The maximum length of the text.</param>
        public abstract void ShowVirtualKeyboard(Action<string> onDataReceived, string title, string defaultText, string description, int maxLength);
    }
}
