namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// How many rows of a <see cref="DataGrid"/> can be selected.
    /// </summary>
    public enum DataGridSelectionMode
    {
        /// <summary>
        /// One row at a time.
        /// </summary>
        Single,

        /// <summary>
        /// Several rows, with Ctrl and Shift.
        /// </summary>
        Extended,
    }
}
