namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The direction in which a control lays out or moves.
    /// </summary>
    public enum Orientation
    {
        /// <summary>Left to right.</summary>
        Horizontal,

        /// <summary>Top to bottom.</summary>
        Vertical,
    }
}
