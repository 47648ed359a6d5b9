using EmptyKeys.UserInterface.Controls.Primitives;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// One cell of a <see cref="DataGridRow"/>: the value or tree it shows for its column.
    /// </summary>
    public class DataGridCell : ContentControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridCell"/> class.
        /// </summary>
        public DataGridCell()
        {
            this.IsTabStop = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridCell"/> class in a presenter.
        /// </summary>
        /// <param name="presenter">The presenter that shows the cell.</param>
        internal DataGridCell(DataGridCellsPresenter presenter)
            : this()
        {
            this.CellPresenter = presenter;
        }

        /// <summary>
        /// Gets or sets the column of the cell.
        /// </summary>
        public DataGridColumn Column { get; set; }

        /// <summary>
        /// Gets or sets the presenter that shows the cell.
        /// </summary>
        internal DataGridCellsPresenter CellPresenter { get; set; }
    }
}
