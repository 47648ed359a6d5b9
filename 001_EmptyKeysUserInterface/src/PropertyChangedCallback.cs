namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Called when the effective value of a dependency property changes.
    /// </summary>
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
}
