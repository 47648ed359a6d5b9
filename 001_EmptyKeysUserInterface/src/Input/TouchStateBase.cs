namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// The touch state of the current frame; the engine refreshes it in <see cref="Update"/>.
    /// A touch reports IsTouched with Action DOWN, then MOVE, then UP in its last frame.
    /// </summary>
    public abstract class TouchStateBase
    {
        /// <summary>
        /// Gets or sets what the touch did this frame.
        /// </summary>
        public TouchAction Action { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a finger is on the screen.
        /// </summary>
        public bool IsTouched { get; set; }

        /// <summary>
        /// Gets or sets the touch X position, 0..1 across the viewport.
        /// </summary>
        public float NormalizedX { get; set; }

        /// <summary>
        /// Gets or sets the touch Y position, 0..1 down the viewport.
        /// </summary>
        public float NormalizedY { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a gesture was recognized this frame.
        /// </summary>
        public bool HasGesture { get; set; }

        /// <summary>
        /// Gets or sets the recognized gesture.
        /// </summary>
        public TouchGestures Gesture { get; set; }

        /// <summary>
        /// Gets or sets the horizontal movement of the gesture.
        /// </summary>
        public float MoveX { get; set; }

        /// <summary>
        /// Gets or sets the vertical movement of the gesture.
        /// </summary>
        public float MoveY { get; set; }

        /// <summary>
        /// Reads the state of this frame.
        /// </summary>
        public abstract void Update();
    }
}
