namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Corrects a dependency property value; returns the value to use.
    /// </summary>
    public delegate object CoerceValueCallback(DependencyObject d, object baseValue);
}
