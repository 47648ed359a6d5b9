namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Handles the Thumb.DragCompleted routed event.
    /// </summary>
    /// <param name="sender">The element the handler is attached to.</param>
    /// <param name="e">The event data.</param>
    public delegate void DragCompletedEventHandler(object sender, DragCompletedEventArgs e);
}
