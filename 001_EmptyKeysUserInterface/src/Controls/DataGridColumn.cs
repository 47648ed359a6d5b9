using System;
using System.ComponentModel;
using System.Reflection;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// A column of a <see cref="DataGrid"/>: its header, width rules, visibility, sort direction
    /// and the styles of its header and cells. Its properties are dependency properties, so the
    /// header and the cells bind to them.
    /// </summary>
    public class DataGridColumn : DependencyObject
    {
        private static readonly Type typeOfThis = typeof(DataGridColumn);

        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty;

        /// <summary>
        /// Identifies the Width dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty;

        /// <summary>
        /// Identifies the ActualWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ActualWidthProperty;

        /// <summary>
        /// Identifies the MinWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty;

        /// <summary>
        /// Identifies the MaxWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxWidthProperty;

        /// <summary>
        /// Identifies the Visibility dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty;

        /// <summary>
        /// Identifies the SortDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty SortDirectionProperty;

        /// <summary>
        /// Identifies the HeaderStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty;

        /// <summary>
        /// Identifies the ElementStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ElementStyleProperty;

        static DataGridColumn()
        {
            HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeOfThis,
                new FrameworkPropertyMetadata(null));
            WidthProperty = DependencyProperty.Register("Width", typeof(DataGridLength), typeOfThis,
                new FrameworkPropertyMetadata(new DataGridLength(), FrameworkPropertyMetadataOptions.None, OnWidthChanged));
            ActualWidthProperty = DependencyProperty.Register("ActualWidth", typeof(float), typeOfThis,
                new FrameworkPropertyMetadata(float.NaN));
            MinWidthProperty = DependencyProperty.Register("MinWidth", typeof(float), typeOfThis,
                new FrameworkPropertyMetadata(0f));
            MaxWidthProperty = DependencyProperty.Register("MaxWidth", typeof(float), typeOfThis,
                new FrameworkPropertyMetadata(float.PositiveInfinity));
            VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeOfThis,
                new FrameworkPropertyMetadata(Visibility.Visible));
            SortDirectionProperty = DependencyProperty.Register("SortDirection", typeof(ListSortDirection?), typeOfThis,
                new FrameworkPropertyMetadata(null));
            HeaderStyleProperty = DependencyProperty.Register("HeaderStyle", typeof(Style), typeOfThis,
                new FrameworkPropertyMetadata(null));
            ElementStyleProperty = DependencyProperty.Register("ElementStyle", typeof(Style), typeOfThis,
                new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Gets or sets the content of the column header.
        /// </summary>
        public object Header
        {
            get { return this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width rule of the column. A pixel width also sets
        /// <see cref="ActualWidth"/>.
        /// </summary>
        public DataGridLength Width
        {
            get { return (DataGridLength)this.GetValue(WidthProperty); }
            set { this.SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the computed width of the column; NaN until it is computed.
        /// </summary>
        public float ActualWidth
        {
            get { return (float)this.GetValue(ActualWidthProperty); }
            set { this.SetValue(ActualWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum width of the column.
        /// </summary>
        public float MinWidth
        {
            get { return (float)this.GetValue(MinWidthProperty); }
            set { this.SetValue(MinWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum width of the column.
        /// </summary>
        public float MaxWidth
        {
            get { return (float)this.GetValue(MaxWidthProperty); }
            set { this.SetValue(MaxWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the column.
        /// </summary>
        public Visibility Visibility
        {
            get { return (Visibility)this.GetValue(VisibilityProperty); }
            set { this.SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the sort direction of the column; null when it is not sorted.
        /// </summary>
        public ListSortDirection? SortDirection
        {
            get { return (ListSortDirection?)this.GetValue(SortDirectionProperty); }
            set { this.SetValue(SortDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the column header.
        /// </summary>
        public Style HeaderStyle
        {
            get { return (Style)this.GetValue(HeaderStyleProperty); }
            set { this.SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the column's cells.
        /// </summary>
        public Style ElementStyle
        {
            get { return (Style)this.GetValue(ElementStyleProperty); }
            set { this.SetValue(ElementStyleProperty, value); }
        }

        /// <summary>
        /// Gets the grid that owns the column.
        /// </summary>
        public DataGrid DataGridOwner { get; internal set; }

        /// <summary>
        /// Gets or sets the header made for the column.
        /// </summary>
        internal DataGridColumnHeader ColumnHeader { get; set; }

        /// <summary>
        /// Creates the column of an auto-generated grid: a bound column whose header is the
        /// property's name and whose binding is that property.
        /// </summary>
        /// <param name="itemProperty">The property of the items.</param>
        /// <returns>The new column.</returns>
        public static DataGridColumn CreateDefaultColumn(PropertyInfo itemProperty)
        {
            var column = new DataGridBoundColumn();
            column.Header = itemProperty.Name;
            column.Binding = new Binding(itemProperty.Name);
            return column;
        }

        private static void OnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = (DataGridColumn)d;
            var width = (DataGridLength)e.NewValue;
            if (!width.IsAuto && !width.IsStar && !width.IsSizeToCells && !width.IsSizeToHeader)
            {
                column.ActualWidth = width.Value;
            }
        }
    }
}
