namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Notifies that a listener saw its input.
    /// </summary>
    public delegate void InputListenerDelegate();
}
