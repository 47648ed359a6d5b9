namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Handles the DragStarting and DropStarting events of <see cref="DragDrop"/>.
    /// </summary>
    public delegate void DragDropEventHandler(object sender, DragDropEventArgs e);
}
