namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// The mouse state of the current frame; the engine refreshes it in <see cref="Update"/>.
    /// </summary>
    public abstract class MouseStateBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether the left button is pressed.
        /// </summary>
        public bool IsLeftButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the middle button is pressed.
        /// </summary>
        public bool IsMiddleButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the right button is pressed.
        /// </summary>
        public bool IsRightButtonPressed { get; set; }

        /// <summary>
        /// Gets or sets the pointer X position, 0..1 across the viewport.
        /// </summary>
        public float NormalizedX { get; set; }

        /// <summary>
        /// Gets or sets the pointer Y position, 0..1 down the viewport.
        /// </summary>
        public float NormalizedY { get; set; }

        /// <summary>
        /// Gets or sets the accumulated wheel value.
        /// </summary>
        public int ScrollWheelValue { get; set; }

        /// <summary>
        /// Reads the state of this frame.
        /// </summary>
        public abstract void Update();
    }
}
