using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Arguments of gamepad move events (D-pad and thumb sticks).
    /// </summary>
    public class GamepadMoveEventArgs : InputEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GamepadMoveEventArgs"/> class.
        /// </summary>
        /// <param name="moveInput">The D-pad or stick that moved.</param>
        /// <param name="moveVector">The direction; Y greater than 0 is up.</param>
        /// <param name="state">The gamepad state.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        public GamepadMoveEventArgs(GamepadInput moveInput, PointF moveVector, GamepadStateBase state, double timestamp, RoutedEvent routedEvent, object source)
            : base(timestamp, routedEvent, source)
        {
            this.MoveInput = moveInput;
            this.MoveVector = moveVector;
            this.State = state;
        }

        /// <summary>
        /// Gets the D-pad or stick that moved.
        /// </summary>
        public GamepadInput MoveInput { get; private set; }

        /// <summary>
        /// Gets the direction, each axis -1..1; Y greater than 0 is up.
        /// </summary>
        public PointF MoveVector { get; private set; }

        /// <summary>
        /// Gets the gamepad state (for the shoulder buttons).
        /// </summary>
        public GamepadStateBase State { get; private set; }

        /// <summary>
        /// Gets or sets the D-pad listener, which can repeat the move; null for the sticks.
        /// </summary>
        public RepeatInputListener InputListener { get; set; }

        /// <inheritdoc />
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            GamepadMoveEventHandler handler = genericHandler as GamepadMoveEventHandler;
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
