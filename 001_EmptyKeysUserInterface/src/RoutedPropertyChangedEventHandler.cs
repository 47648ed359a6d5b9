namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Handles a routed event that reports an old and a new value.
    /// </summary>
    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);
}
