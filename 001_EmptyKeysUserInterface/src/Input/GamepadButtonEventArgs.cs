using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Arguments of gamepad button events.
    /// </summary>
    public class GamepadButtonEventArgs : InputEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GamepadButtonEventArgs"/> class.
        /// </summary>
        /// <param name="changeButton">The button.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        public GamepadButtonEventArgs(GamepadInput changeButton, double timestamp, RoutedEvent routedEvent, object source)
            : base(timestamp, routedEvent, source)
        {
            this.ChangeButton = changeButton;
        }

        /// <summary>
        /// Gets the button that was pressed.
        /// </summary>
        public GamepadInput ChangeButton { get; private set; }

        /// <summary>
        /// Gets or sets the listener of the button, which can repeat the press.
        /// </summary>
        public RepeatInputListener InputListener { get; set; }

        /// <inheritdoc />
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            GamepadButtonEventHandler handler = genericHandler as GamepadButtonEventHandler;
            if (handler != null)
            {
                handler(genericTarget, this);
            }
            else
            {
                base.InvokeEventHandler(genericHandler, genericTarget);
            }
        }
    }
}
