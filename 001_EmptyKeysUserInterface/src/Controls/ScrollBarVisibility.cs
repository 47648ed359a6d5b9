namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// When a scroll viewer shows a scroll bar.
    /// </summary>
    public enum ScrollBarVisibility
    {
        /// <summary>No scroll bar, and the content cannot scroll that way.</summary>
        Disabled,

        /// <summary>Shown when the content is larger than the viewport.</summary>
        Auto,

        /// <summary>Never shown, but the content can scroll.</summary>
        Hidden,

        /// <summary>Always shown.</summary>
        Visible,
    }
}
