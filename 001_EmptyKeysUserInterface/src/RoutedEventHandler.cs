namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Handles a routed event.
    /// </summary>
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}
