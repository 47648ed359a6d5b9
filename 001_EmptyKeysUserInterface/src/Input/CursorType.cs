namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Mouse cursor shapes.
    /// </summary>
    public enum CursorType
    {
        /// <summary>The normal arrow.</summary>
        Arrow,

        /// <summary>A hand, shown while dragging.</summary>
        Hand,
    }
}
