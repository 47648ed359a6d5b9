using EmptyKeys.UserInterface.Data;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// A column header for a <see cref="DataGrid"/>.
	/// </summary>
	[StyleTypedProperty(Property = "HeaderStyle", StyleTargetType = typeof(DataGridColumn))]
	public class DataGridColumnHeader : Button
	{
		private static readonly System.Type typeOfThis = typeof(DataGridColumnHeader);
		private static DependencyObjectType dependencyType;

		/// <summary>
		/// Gets the column associated with the column header.
		/// </summary>
		public DataGridColumn Column { get; internal set; }

		internal DataGridColumnHeadersPresenter HeaderPresenter { get; set; }

		static DataGridColumnHeader()
		{
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:EmptyKeys.UserInterface.Controls.Primitives.DataGridColumnHeader"/> class.
		/// </summary>
		public DataGridColumnHeader()
		{
			IsTabStop = false;
		}

		internal DataGridColumnHeader(DataGridColumnHeadersPresenter container)
		{
			this.HeaderPresenter = container;
			IsTabStop = false;
		}

		/// <summary>
		/// Size-to-cells columns track the width through MaxWidth and other modes through MinWidth.
		/// Either way the column's ActualWidth is updated, and header Width is bound to it.
		/// </summary>
		internal void SetWidthInternal(float width)
		{
			// Column must already be set; this method dereferences it without a check.
			DataGridLength columnWidth = this.Column.Width;

			if (columnWidth.IsSizeToCells)
			{
				this.MaxWidth = width;
			}
			else
			{
				this.MinWidth = width;
			}

			this.Column.ActualWidth = width;
		}

		/// <summary>
		/// Handle click event
		/// </summary>
		protected override void OnClick()
		{
			// The click is handled by the base first; sorting runs only when the header belongs to
			// a column that has a grid owner.
			base.OnClick();

			if (this.Column != null && this.Column.DataGridOwner != null)
			{
				this.Column.DataGridOwner.PerformSort(this.Column);
			}
		}
	}
}
