using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The container of one item of a <see cref="DataGrid"/>; its template shows its cells. A
    /// click on it tells the grid, which selects it by its selection mode.
    /// </summary>
    public class DataGridRow : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridRow"/> class.
        /// </summary>
        /// <param name="owner">The grid of the row.</param>
        internal DataGridRow(DataGrid owner)
        {
            this.DataGridParent = owner;
            this.IsTabStop = false;
        }

        /// <summary>
        /// Gets or sets the item shown by the row.
        /// </summary>
        public object Item { get; set; }

        /// <summary>
        /// Gets a value indicating whether the row is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return Selector.GetIsSelected(this); }
        }

        /// <summary>
        /// Gets or sets the cells of the row, in column order.
        /// </summary>
        internal List<DataGridCell> Cells { get; set; }

        /// <summary>
        /// Gets or sets the grid of the row.
        /// </summary>
        internal DataGrid DataGridParent { get; set; }

        /// <inheritdoc />
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if ((e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)
                && this.IsEnabled && this.DataGridParent != null && this.DataGridParent.IsEnabled)
            {
                e.Handled = true;
                this.DataGridParent.NotifyRowClicked(this, e.ChangedButton);
            }
        }
    }
}
