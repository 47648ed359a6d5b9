namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Handles the ScrollChanged event of a scroll viewer.
    /// </summary>
    public delegate void ScrollChangedEventHandler(object sender, ScrollChangedEventArgs e);
}
