using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Arguments of mouse wheel events.
    /// </summary>
    public class MouseWheelEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MouseWheelEventArgs"/> class.
        /// </summary>
        /// <param name="delta">The change of the wheel value.</param>
        /// <param name="state">The mouse state.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        public MouseWheelEventArgs(int delta, MouseStateBase state, double timestamp, RoutedEvent routedEvent, object source)
            : base(state, timestamp, routedEvent, source)
        {
            this.Delta = delta;
        }

        /// <summary>
        /// Gets the change of the wheel value since the last frame.
        /// </summary>
        public int Delta { get; private set; }

        /// <inheritdoc />
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            MouseWheelEventHandler handler = genericHandler as MouseWheelEventHandler;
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
