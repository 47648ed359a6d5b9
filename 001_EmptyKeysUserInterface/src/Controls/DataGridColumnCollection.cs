using System.Collections.ObjectModel;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The columns of a <see cref="DataGrid"/>; each added column gets the grid as its owner.
    /// </summary>
    public class DataGridColumnCollection : ObservableCollection<DataGridColumn>
    {
        private readonly DataGrid owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridColumnCollection"/> class.
        /// </summary>
        /// <param name="owner">The grid that owns the columns.</param>
        internal DataGridColumnCollection(DataGrid owner)
        {
            this.owner = owner;
        }

        /// <inheritdoc />
        protected override void InsertItem(int index, DataGridColumn item)
        {
            item.DataGridOwner = this.owner;
            base.InsertItem(index, item);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, DataGridColumn item)
        {
            item.DataGridOwner = this.owner;
            base.SetItem(index, item);
        }
    }
}
