namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Kinds of virtual keyboard map items.
    /// </summary>
    public enum MapItemType
    {
        /// <summary>A key that types its KeyCode.</summary>
        Key,

        /// <summary>The Shift key, which switches shifted characters on and off.</summary>
        Shift,

        /// <summary>The key that switches between letters and numbers.</summary>
        ModeSwitch,
    }
}
