// Stand-in for the game engine's input device: the caller sets the states before each frame.
using System;
using EmptyKeys.UserInterface.Input;

namespace EngineStandIn
{
    /// <summary>
    /// An input device whose states a caller sets before each frame; it records the last
    /// request for the platform text-entry keyboard, which the caller can answer.
    /// </summary>
    public class StandInInputDevice : InputDeviceBase
    {
        private readonly StandInMouseState mouse = new StandInMouseState();
        private readonly StandInKeyboardState keyboard = new StandInKeyboardState();
        private readonly StandInGamepadState gamepad = new StandInGamepadState();
        private readonly StandInTouchState touch = new StandInTouchState();

        /// <summary>Gets the mouse state.</summary>
        public override MouseStateBase MouseState
        {
            get { return this.mouse; }
        }

        /// <summary>Gets the keyboard state.</summary>
        public override KeyboardStateBase KeyboardState
        {
            get { return this.keyboard; }
        }

        /// <summary>Gets the gamepad state.</summary>
        public override GamepadStateBase GamepadState
        {
            get { return this.gamepad; }
        }

        /// <summary>Gets the touch state.</summary>
        public override TouchStateBase TouchState
        {
            get { return this.touch; }
        }

        /// <summary>Gets the callback of the last text-entry keyboard request, or null once answered.</summary>
        public Action<string> VirtualKeyboardCallback { get; private set; }

        /// <summary>Gets the text the last text-entry keyboard request started with.</summary>
        public string VirtualKeyboardText { get; private set; }

        /// <summary>Gets the maximum length of the last text-entry keyboard request.</summary>
        public int VirtualKeyboardMaxLength { get; private set; }

        /// <summary>Records the request.</summary>
        public override void ShowVirtualKeyboard(Action<string> onDataReceived, string title, string defaultText, string description, int maxLength)
        {
            this.VirtualKeyboardCallback = onDataReceived;
            this.VirtualKeyboardText = defaultText;
            this.VirtualKeyboardMaxLength = maxLength;
        }

        /// <summary>Answers the last request with the entered text.</summary>
        /// <param name="text">The entered text.</param>
        public void AnswerVirtualKeyboard(string text)
        {
            Action<string> callback = this.VirtualKeyboardCallback;
            this.VirtualKeyboardCallback = null;
            callback(text);
        }
    }
}
