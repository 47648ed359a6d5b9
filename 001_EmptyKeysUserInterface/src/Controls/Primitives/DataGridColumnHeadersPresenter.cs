using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Media;
using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// The display for list of headers for a <see cref="DataGrid"/>.
	/// </summary>
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(DataGridColumnHeader))]
	[StyleTypedProperty(Property = "HeaderStyle", StyleTargetType = typeof(DataGridColumnHeader))]
	public class DataGridColumnHeadersPresenter : ItemsControl
	{
		private static readonly Type typeOfThis = typeof(DataGridColumnHeadersPresenter);
		private static DependencyObjectType dependencyType;

		static DataGridColumnHeadersPresenter()
		{
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:EmptyKeys.UserInterface.Controls.Primitives.DataGridColumnHeadersPresenter"/> class.
		/// </summary>
		public DataGridColumnHeadersPresenter()
		{
			IsTabStop = false;
		}

		/// <summary>
		/// Determines if the specified item is (or is eligible to be) its own
		/// container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>true if the item is (or is eligible to be) its own container; otherwise, false.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			DataGridColumnHeader columnHeader = item as DataGridColumnHeader;

			if (columnHeader != null && columnHeader.HeaderPresenter != this)
			{
				columnHeader.HeaderPresenter = this;
			}

			return columnHeader != null;
		}

		/// <summary>
		/// Creates or identifies the element used to display the specified item.
		/// </summary>
		/// <param name="item">The element that is used to display the given item.</param>
		/// <returns>The element that is used to display the given item</returns>
		protected override UIElement GetContainerForItemOverride(object item)
		{
			// A new header is created for every item. It is filled in from the column only when
			// the item is a DataGridColumn; otherwise it stays bare.
			DataGridColumnHeader columnHeader = new DataGridColumnHeader(this);

			DataGridColumn column = item as DataGridColumn;

			if (column != null)
			{
				columnHeader.Content = column.Header;

				// Style is bound to the column's HeaderStyle, so changing that on the column
				// restyles the header.
				Binding headerStyleBinding = new Binding("HeaderStyle");
				headerStyleBinding.Source = column;

				columnHeader.SetBinding(UIElement.StyleProperty, headerStyleBinding);

				// The column must point to its header before any cell measure pass, because
				// DataGridCellsPresenter reads column.ColumnHeader without a null check.
				column.ColumnHeader = columnHeader;

				Binding widthBinding = new Binding("ActualWidth");
				widthBinding.Source = column;

				// Header width follows the column's ActualWidth. SetWidthInternal changes
				// ActualWidth, and through this binding the header width changes too.
				columnHeader.SetBinding(UIElement.WidthProperty, widthBinding);

				// MinWidth, MaxWidth and Visibility are copied once here, not bound, so later
				// column changes do not reach the header through this code.
				columnHeader.MinWidth = column.MinWidth;
				columnHeader.MaxWidth = column.MaxWidth;
				columnHeader.Column = column;
				columnHeader.Visibility = column.Visibility;
			}

			return columnHeader;
		}

		/// <summary>
		/// Sets the container.
		/// </summary>
		/// <param name="itemContainer">The item container.</param>
		/// <param name="contentVisual">The content visual.</param>
		protected override void SetContainer(UIElement itemContainer, UIElement contentVisual)
		{
			DataGridColumnHeader columnHeader = itemContainer as DataGridColumnHeader;
			if (columnHeader != null)
			{
				columnHeader.Content = contentVisual;
			}
		}
	}
}
