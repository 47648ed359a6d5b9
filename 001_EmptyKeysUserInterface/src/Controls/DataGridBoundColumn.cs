using EmptyKeys.UserInterface.Data;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// A column whose cells show a property of the row's item.
    /// </summary>
    public class DataGridBoundColumn : DataGridColumn
    {
        /// <summary>
        /// Gets or sets the binding whose property name the cells' content binds to.
        /// </summary>
        public Binding Binding { get; set; }
    }
}
