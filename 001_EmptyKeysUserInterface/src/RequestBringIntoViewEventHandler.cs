namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Handles the RequestBringIntoView routed event.
    /// </summary>
    public delegate void RequestBringIntoViewEventHandler(object sender, RequestBringIntoViewEventArgs e);
}
