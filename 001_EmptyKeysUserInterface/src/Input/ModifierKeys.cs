namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Modifier keys held down.
    /// </summary>
    [System.Flags]
    public enum ModifierKeys
    {
        /// <summary>No modifier.</summary>
        None = 0,

        /// <summary>An Alt key.</summary>
        Alt = 1,

        /// <summary>A Control key.</summary>
        Control = 2,

        /// <summary>A Shift key.</summary>
        Shift = 4,
    }
}
