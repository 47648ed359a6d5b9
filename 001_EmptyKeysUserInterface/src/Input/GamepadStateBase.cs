namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// The gamepad state of the current frame; the engine refreshes it in <see cref="Update"/>.
    /// Directions have each axis in -1..1, with Y greater than 0 up.
    /// </summary>
    public abstract class GamepadStateBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether the A button is pressed.
        /// </summary>
        public bool IsAButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the B button is pressed.
        /// </summary>
        public bool IsBButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the X button is pressed.
        /// </summary>
        public bool IsXButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Y button is pressed.
        /// </summary>
        public bool IsYButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the left shoulder button is pressed.
        /// </summary>
        public bool IsLeftShoulderButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the right shoulder button is pressed.
        /// </summary>
        public bool IsRightShoulderButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets the D-pad direction (0 or ±1 per axis).
        /// </summary>
        public PointF DPad { get; set; }

        /// <summary>
        /// Gets or sets the left thumb stick direction.
        /// </summary>
        public PointF LeftThumbStick { get; set; }

        /// <summary>
        /// Gets or sets the right thumb stick direction.
        /// </summary>
        public PointF RightThumbStick { get; set; }

        /// <summary>
        /// Reads the state of this frame.
        /// </summary>
        public abstract void Update();
    }
}
