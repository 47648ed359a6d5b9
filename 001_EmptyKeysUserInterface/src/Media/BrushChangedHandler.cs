namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Handles a change of a brush's property.
    /// </summary>
    /// <param name="sender">The brush.</param>
    /// <param name="property">The property that changed.</param>
    public delegate void BrushChangedHandler(object sender, DependencyProperty property);
}
