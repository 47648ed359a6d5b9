namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// How a list box selects items on clicks.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>One item at a time.</summary>
        Single,

        /// <summary>Each click toggles an item.</summary>
        Multiple,

        /// <summary>A click selects one item; Ctrl toggles, Shift selects a range.</summary>
        Extended,
    }
}
