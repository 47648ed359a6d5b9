namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Mouse buttons.
    /// </summary>
    public enum MouseButton
    {
        /// <summary>The left button.</summary>
        Left,

        /// <summary>The middle button.</summary>
        Middle,

        /// <summary>The right button.</summary>
        Right,
    }
}
