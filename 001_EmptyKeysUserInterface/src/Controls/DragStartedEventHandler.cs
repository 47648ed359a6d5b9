namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Handles the Thumb.DragStarted routed event.
    /// </summary>
    /// <param name="sender">The element the handler is attached to.</param>
    /// <param name="e">The event data.</param>
    public delegate void DragStartedEventHandler(object sender, DragStartedEventArgs e);
}
