namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Touch gestures the engine recognizes.
    /// </summary>
    public enum TouchGestures
    {
        /// <summary>A tap.</summary>
        Tap,

        /// <summary>A tap that is not part of a double tap.</summary>
        SingleTap,

        /// <summary>Two taps.</summary>
        DoubleTap,

        /// <summary>A finger held in place.</summary>
        Hold,

        /// <summary>A drag in any direction.</summary>
        FreeDrag,

        /// <summary>A quick swipe.</summary>
        Flick,

        /// <summary>Two fingers moving apart or together.</summary>
        Pinch,
    }
}
