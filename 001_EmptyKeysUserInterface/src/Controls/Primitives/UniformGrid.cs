/*
 * Lays children out in a grid of equal cells, filled row by row. GetCells works out the column and
 * row counts from Columns and the child count, and both layout passes call it first. Measure
 * offers each child one cell and asks for the largest child size times the grid's dimensions.
 * Arrange then splits the final size evenly across the cells.
 */
using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
    /// <summary>
    /// A panel that puts its children in equal cells, row by row, <see cref="Columns"/> per row.
    /// </summary>
    public class UniformGrid : Panel
    {
        private static readonly Type typeOfThis = typeof(UniformGrid);

        /// <summary>
        /// Identifies the Columns dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty;

        static UniformGrid()
        {
            ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeOfThis,
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        }

        /// <summary>
        /// Gets or sets the number of columns; 0 makes the grid as square as the child count allows.
        /// </summary>
        public int Columns
        {
            get { return (int)this.GetValue(ColumnsProperty); }
            set { this.SetValue(ColumnsProperty, value); }
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size availableSize)
        {
            int columns;
            int rows;
            this.GetCells(out columns, out rows);
            // An infinite available size gives an infinite cell, so each child reports its natural
            // size.
            var cell = new Size(availableSize.Width / columns, availableSize.Height / rows);
            float width = 0;
            float height = 0;
            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                if (child != null)
                {
                    child.Measure(cell);
                    width = Math.Max(width, child.DesiredSize.Width);
                    height = Math.Max(height, child.DesiredSize.Height);
                }
            }

            // Example: with 3 columns and 2 rows, and children of at most 40x20, the grid asks for
            // 120x40.
            return new Size(width * columns, height * rows);
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size finalSize)
        {
            int columns;
            int rows;
            this.GetCells(out columns, out rows);
            float width = finalSize.Width / columns;
            float height = finalSize.Height / rows;
            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                if (child != null)
                {
                    // A null child keeps its index, so its cell stays empty. Example: with 3
                    // columns, child 4 goes to column 1 of row 1.
                    child.Arrange(new Rect((i % columns) * width, (i / columns) * height, width, height));
                }
            }

            return finalSize;
        }

        private void GetCells(out int columns, out int rows)
        {
            // An empty grid counts as one child, so neither count is zero and the divisions above
            // are safe.
            int count = Math.Max(1, this.Children.Count);
            // Example: 5 children with Columns 0 gives ceil(sqrt 5) = 3 columns and (5+2)/3 = 2
            // rows. A negative Columns takes the same path.
            columns = this.Columns > 0 ? this.Columns : (int)Math.Ceiling(Math.Sqrt(count));
            rows = Math.Max(1, (count + columns - 1) / columns);
        }
    }
}
