namespace EmptyKeys.UserInterface.Controls.Primitives
{
    /// <summary>
    /// Where a popup opens, relative to its target or the mouse.
    /// </summary>
    public enum PlacementMode
    {
        /// <summary>Relative to the target's top left corner.</summary>
        Relative,

        /// <summary>Below the target.</summary>
        Bottom,

        /// <summary>Right of the target.</summary>
        Right,

        /// <summary>At the mouse, ignoring the offsets.</summary>
        Mouse,

        /// <summary>At the mouse, with the offsets.</summary>
        MousePoint,

        /// <summary>Left of the target.</summary>
        Left,

        /// <summary>Above the target.</summary>
        Top,
    }
}
