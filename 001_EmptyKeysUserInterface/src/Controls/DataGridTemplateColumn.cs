namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// A column whose cells show a tree built from a template; the tree's data context is the
    /// row's item.
    /// </summary>
    public class DataGridTemplateColumn : DataGridColumn
    {
        /// <summary>
        /// Gets or sets the template of the cells.
        /// </summary>
        public DataTemplate CellTemplate { get; set; }

        /// <summary>
        /// Puts a new tree of the cell template into the cell.
        /// </summary>
        internal void GenerateElement(DataGridCell cell)
        {
            if (this.CellTemplate != null)
            {
                cell.Content = this.CellTemplate.CreateVisualTree(cell);
            }
        }
    }
}
