namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Handles mouse wheel events.
    /// </summary>
    /// <param name="sender">The element the handler is attached to.</param>
    /// <param name="e">The event data.</param>
    public delegate void MouseWheelEventHandler(object sender, MouseWheelEventArgs e);
}
