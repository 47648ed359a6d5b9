namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Handles the Thumb.DragDelta routed event.
    /// </summary>
    /// <param name="sender">The element the handler is attached to.</param>
    /// <param name="e">The event data.</param>
    public delegate void DragDeltaEventHandler(object sender, DragDeltaEventArgs e);
}
