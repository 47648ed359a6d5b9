namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The button a message box was closed with.
    /// </summary>
    public enum MessageBoxResult
    {
        None,
        OK,
    }
}
