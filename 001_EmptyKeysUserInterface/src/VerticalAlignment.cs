namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Where an element sits vertically in the slot its parent gives it.
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>At the top edge.</summary>
        Top,

        /// <summary>In the middle.</summary>
        Center,

        /// <summary>At the bottom edge.</summary>
        Bottom,

        /// <summary>Across the whole slot.</summary>
        Stretch,
    }
}
