namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// What a touch did in the current frame.
    /// </summary>
    public enum TouchAction
    {
        /// <summary>The finger went down.</summary>
        DOWN,

        /// <summary>The finger moved.</summary>
        MOVE,

        /// <summary>The finger went up.</summary>
        UP,
    }
}
