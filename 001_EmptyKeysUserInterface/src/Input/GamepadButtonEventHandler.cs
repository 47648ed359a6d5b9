namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Handles gamepad button events.
    /// </summary>
    /// <param name="sender">The element the handler is attached to.</param>
    /// <param name="e">The event data.</param>
    public delegate void GamepadButtonEventHandler(object sender, GamepadButtonEventArgs e);
}
