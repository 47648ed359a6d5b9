using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Arguments of mouse button events: the button, the click count and the repeat listener.
    /// </summary>
    public class MouseButtonEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MouseButtonEventArgs"/> class.
        /// </summary>
        /// <param name="changedButton">The button that changed.</param>
        /// <param name="state">The mouse state.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        public MouseButtonEventArgs(MouseButton changedButton, MouseStateBase state, double timestamp, RoutedEvent routedEvent, object source)
            : base(state, timestamp, routedEvent, source)
        {
            this.ChangedButton = changedButton;
            this.ClickCount = 1;
        }

        /// <summary>
        /// Gets the button that changed.
        /// </summary>
        public MouseButton ChangedButton { get; private set; }

        /// <summary>
        /// Gets or sets how many presses of the button came close together in time and place.
        /// </summary>
        public int ClickCount { get; set; }

        /// <summary>
        /// Gets or sets the listener of the button, which can repeat the press.
        /// </summary>
        public RepeatInputListener InputListener { get; set; }

        /// <inheritdoc />
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            MouseButtonEventHandler handler = genericHandler as MouseButtonEventHandler;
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
