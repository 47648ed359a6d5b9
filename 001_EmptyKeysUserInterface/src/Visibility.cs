namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Whether an element is drawn and whether it takes space.
    /// </summary>
    public enum Visibility
    {
        /// <summary>Drawn and laid out.</summary>
        Visible,

        /// <summary>Not drawn, but keeps its space.</summary>
        Hidden,

        /// <summary>Not drawn and takes no space.</summary>
        Collapsed,
    }
}
