namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Where an element sits horizontally in the slot its parent gives it.
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>At the left edge.</summary>
        Left,

        /// <summary>In the middle.</summary>
        Center,

        /// <summary>At the right edge.</summary>
        Right,

        /// <summary>Across the whole slot.</summary>
        Stretch,
    }
}
