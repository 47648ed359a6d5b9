namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Handles the <see cref="DataGrid.Sorting"/> event.
    /// </summary>
    /// <param name="sender">The grid.</param>
    /// <param name="e">The event data.</param>
    public delegate void DataGridSortingEventHandler(object sender, DataGridSortingEventArgs e);
}
