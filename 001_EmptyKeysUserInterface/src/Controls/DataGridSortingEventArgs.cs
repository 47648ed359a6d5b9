using System;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Data of the <see cref="DataGrid.Sorting"/> event and the grid's sorting command.
    /// </summary>
    public class DataGridSortingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridSortingEventArgs"/> class.
        /// </summary>
        /// <param name="column">The column being sorted.</param>
        public DataGridSortingEventArgs(DataGridColumn column)
        {
            this.Column = column;
        }

        /// <summary>
        /// Gets the column being sorted.
        /// </summary>
        public DataGridColumn Column { get; private set; }
    }
}
