namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The direction an expander opens its content to.
    /// </summary>
    public enum ExpandDirection
    {
        Down,
        Up,
        Left,
        Right,
    }
}
