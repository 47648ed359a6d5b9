namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Handles key events.
    /// </summary>
    /// <param name="sender">The element the handler is attached to.</param>
    /// <param name="e">The event data.</param>
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
