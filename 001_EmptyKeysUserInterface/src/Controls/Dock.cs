namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The edge of a panel a child is docked to.
    /// </summary>
    public enum Dock
    {
        /// <summary>The left edge.</summary>
        Left,

        /// <summary>The top edge.</summary>
        Top,

        /// <summary>The right edge.</summary>
        Right,

        /// <summary>The bottom edge.</summary>
        Bottom,
    }
}
