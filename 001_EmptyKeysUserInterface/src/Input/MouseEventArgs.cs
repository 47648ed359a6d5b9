using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Arguments of mouse events: the mouse state and the mouse device.
    /// </summary>
    public class MouseEventArgs : InputEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MouseEventArgs"/> class.
        /// </summary>
        /// <param name="state">The mouse state.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        public MouseEventArgs(MouseStateBase state, double timestamp, RoutedEvent routedEvent, object source)
            : base(timestamp, routedEvent, source)
        {
            this.State = state;
            this.MouseDevice = InputManager.Current.MouseDevice;
        }

        /// <summary>
        /// Gets the mouse device.
        /// </summary>
        public Mouse MouseDevice { get; private set; }

        /// <summary>
        /// Gets the mouse state.
        /// </summary>
        public MouseStateBase State { get; private set; }

        /// <summary>
        /// Gets the pointer position in viewport pixels.
        /// </summary>
        /// <returns>The position.</returns>
        public PointF GetPosition()
        {
            Rect viewport = Engine.Instance.Renderer.GetViewport();
            return new PointF(this.State.NormalizedX * viewport.Width, this.State.NormalizedY * viewport.Height);
        }

        /// <inheritdoc />
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            MouseEventHandler handler = genericHandler as MouseEventHandler;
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
