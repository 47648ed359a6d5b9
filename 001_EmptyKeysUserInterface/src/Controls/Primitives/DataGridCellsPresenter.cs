using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// The display for a row and columns in a <see cref="DataGrid"/>.
	/// </summary>
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(DataGridCell))]
	public class DataGridCellsPresenter : ItemsControl
	{
		private static readonly Type typeOfThis = typeof(DataGridCellsPresenter);
		private static DependencyObjectType dependencyType;

		internal DataGrid DataGridParent { get; set; }

		static DataGridCellsPresenter()
		{
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:EmptyKeys.UserInterface.Controls.Primitives.DataGridCellsPresenter"/> class.
		/// </summary>
		public DataGridCellsPresenter()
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
			// Any DataGridCell passed in as an item is adopted by this presenter, so a cell moved
			// between presenters points at its new owner.
			DataGridCell cell = item as DataGridCell;

			if (cell != null)
			{
				if (cell.CellPresenter != this)
				{
					cell.CellPresenter = this;
				}
			}

			return cell != null;
		}

		/// <summary>
		/// Creates or identifies the element used to display the specified item.
		/// </summary>
		/// <param name="item">The element that is used to display the given item.</param>
		/// <returns>The element that is used to display the given item</returns>
		protected override UIElement GetContainerForItemOverride(object item)
		{
			return new DataGridCell(this);
		}

		/// <summary>
		/// Sets the container.
		/// </summary>
		/// <param name="itemContainer">The item container.</param>
		/// <param name="contentVisual">The content visual.</param>
		protected override void SetContainer(UIElement itemContainer, UIElement contentVisual)
		{
			DataGridCell cell = itemContainer as DataGridCell;
			if (cell != null)
			{
				cell.Content = contentVisual;
			}
		}

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for the
		/// <see cref="T:System.Windows.Controls.Panel"/> derived class.
		/// </summary>
		/// <param name="availableSize">The available size that has been given by the layout system.</param>
		/// <returns>
		/// The <see cref="T:System.Windows.Size"/> that represents the desired size of the element.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// First pass: set each cell's width limits from its column before measuring. Cells in
			// collapsed columns are left untouched.
			for (int i = 0; i < this.Items.Count; i++)
			{
				DataGridCell cell = this.Items[i] as DataGridCell;
				if (cell != null)
				{
					DataGridColumn column = cell.Column;
					if (column.Visibility == Visibility.Collapsed)
					{
						continue;
					}

					// Fixed and star widths pin the cell to the column's actual width. Auto and
					// size-to-cells leave the cell free to size to its content.
					if (!column.Width.IsAuto && !column.Width.IsSizeToCells)
					{
						cell.Width = column.ActualWidth;
					}

					// Except in size-to-cells mode, a cell is never narrower than its header.
					if (!column.Width.IsSizeToCells)
					{
						cell.MinWidth = column.ColumnHeader.DesiredSize.Width;
					}

					cell.MaxWidth = column.MaxWidth;

					// Size-to-header applies last, so it overrides the column's actual width set
					// above.
					if (column.Width.IsSizeToHeader)
					{
						cell.Width = column.ColumnHeader.DesiredSize.Width;
					}
				}
			}

			Size measureSize = base.MeasureOverride(availableSize);

			// Second pass, after measuring: cell desired widths feed back into the headers, so the
			// widest cell widens the column.
			for (int i = 0; i < this.Items.Count; i++)
			{
				DataGridCell cell = this.Items[i] as DataGridCell;
				if (cell != null)
				{
					DataGridColumn column = cell.Column;
					if (column.Visibility == Visibility.Collapsed)
					{
						continue;
					}

					// The header was measured before the cells, so its desired width misses what
					// earlier cells set; a cell only widens a column no earlier cell made wider.
					if (cell.DesiredSize.Width > column.ColumnHeader.DesiredSize.Width
						&& (float.IsNaN(column.ActualWidth) || cell.DesiredSize.Width > column.ActualWidth))
					{
						column.ColumnHeader.SetWidthInternal(cell.DesiredSize.Width);
					}

					DataGridLength width = column.Width;
					if (width.IsSizeToCells)
					{
						// In size-to-cells mode the column is as wide as its widest cell, even when
						// the header is wider: the first cell sets the width and only a wider cell
						// changes it. The header's MaxWidth follows, so the header never outgrows it.
						if (float.IsNaN(column.ActualWidth) || cell.DesiredSize.Width > column.ActualWidth)
						{
							column.ColumnHeader.SetWidthInternal(cell.DesiredSize.Width);
						}
					}
				}
			}

			return measureSize;
		}
	}
}
