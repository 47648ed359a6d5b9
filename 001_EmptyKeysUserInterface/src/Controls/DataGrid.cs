/*
 * Shows items as rows of cells, taking columns from Columns or, when AutoGenerateColumns is on,
 * from the readable properties of the first item given a row. GetContainerForItemOverride builds
 * each row with its cells and counts the rows it creates. With EnableRowVirtualization that count
 * is capped and an inclusive window of item indexes is kept: it slides one row at the scroll ends,
 * MoveToIndex rebuilds it, and insert, remove and clear patch it. ArrangeOverride shares spare
 * width among star columns and syncs the minimum widths of cells and headers. Clicks, keys and the
 * gamepad change the selection, which then scrolls into view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Animation;
using EmptyKeys.UserInterface.Mvvm;
using EmptyKeys.UserInterface.Renderers;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// DataGrid class
    /// </summary>
    /// <seealso cref="EmptyKeys.UserInterface.Controls.Primitives.Selector" />
    public class DataGrid : Selector
    {
        private static readonly Type typeOfThis = typeof(DataGrid);
        /// <summary>
        /// Built from typeOfThis, so that field must be declared above this one; static
        /// initializers run in text order, and a reversed order would pass null here.
        /// </summary>
        private static DependencyObjectType dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

        /// <summary>
        /// Template part names looked up in OnApplyTemplate; a template that lacks a part leaves
        /// the matching field null.
        /// </summary>
        private readonly string columnHeaderPresenterName = "PART_ColumnHeaderPresenter";
        private readonly string headersScrollViewerName = "PART_HeadersScrollViewer";
        private readonly string dataScrollViewerName = "PART_DataScrollViewer";
        private DataGridColumnCollection columns;
        /// <summary>
        /// Set once, from the first item that gets a row while AutoGenerateColumns is on, and
        /// reused for every later row. Later items must therefore be of a type these PropertyInfo
        /// objects can read. Nothing here clears it, so the generated columns are built only once.
        /// </summary>
        private IEnumerable<PropertyInfo> itemProperties;
        private ScrollViewer headersScrollViewer;
        private ScrollViewer dataScrollViewer;

        /// <summary>
        /// Inclusive bounds of the item indexes whose rows are realized when
        /// EnableRowVirtualization is on. Both start at 0, and OnItemsCleared resets the window to
        /// 0..VirtualizedCacheMaxRows, which with the default of 50 covers 51 indexes.
        /// </summary>
        private int firstDataRowIndex;
        private int lastDataRowIndex;
        /// <summary>
        /// Number of rows GetContainerForItemOverride has made, compared with
        /// VirtualizedCacheMaxRows to refuse more. The window code lowers it before each SetItem
        /// and zeroes it in MoveToIndex, so a replacement row can still be made.
        /// </summary>
        private int virtualizedCount;

        /// <summary>
        /// The selection mode property
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(DataGridSelectionMode), typeOfThis,
            new FrameworkPropertyMetadata(DataGridSelectionMode.Extended, FrameworkPropertyMetadataOptions.None,
                OnSelectionModeChanged));

        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast relies on the property being registered with DataGrid as its owner.
            var dataGrid = d as DataGrid;
            var mode = (DataGridSelectionMode)e.NewValue;

            // Single turns CanSelectMultiple off; every other mode turns it on.
            dataGrid.CanSelectMultiple = mode != DataGridSelectionMode.Single;
        }

        /// <summary>
        /// Gets or sets a value that indicates how many items the user can select.
        /// </summary>
        /// <value>
        /// The selection mode.
        /// </value>
        public DataGridSelectionMode SelectionMode
        {
            get { return (DataGridSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// The automatic generate columns property
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register("AutoGenerateColumns", typeof(bool), typeOfThis,
            new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether automatic generate columns.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatic generate columns]; otherwise, <c>false</c>.
        /// </value>
        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal scroll bar visibility.
        /// </summary>
        /// <value>
        /// The horizontal scroll bar visibility.
        /// </value>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty); }
            set { SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical scroll bar visibility.
        /// </summary>
        /// <value>
        /// The vertical scroll bar visibility.
        /// </value>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(ScrollViewer.VerticalScrollBarVisibilityProperty); }
            set { SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// The enable row virtualization property
        /// </summary>
        public static readonly DependencyProperty EnableRowVirtualizationProperty =
            DependencyProperty.Register("EnableRowVirtualization", typeof(bool), typeOfThis,
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value that indicates whether rows are virtualized.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable row virtualization]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableRowVirtualization
        {
            get { return (bool)GetValue(EnableRowVirtualizationProperty); }
            set { SetValue(EnableRowVirtualizationProperty, value); }
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>
        /// The columns.
        /// </value>
        public ObservableCollection<DataGridColumn> Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// Gets or sets the column header presenter.
        /// </summary>
        /// <value>
        /// The column headers presenter.
        /// </value>
        internal Primitives.DataGridColumnHeadersPresenter ColumnHeadersPresenter { get; set; }

        /// <summary>
        /// The virtualized cache maximum rows property
        /// </summary>
        public static readonly DependencyProperty VirtualizedCacheMaxRowsProperty =
            DependencyProperty.RegisterAttached("VirtualizedCacheMaxRows", typeof(int), typeOfThis,
            new FrameworkPropertyMetadata(50));

        /// <summary>
        /// Gets the virtualized cache maximum rows.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static int GetVirtualizedCacheMaxRows(DependencyObject obj)
        {
            // The grid reads this attached value from itself, so setting it on the DataGrid
            // element sets its cache size; the default is 50.
            return (int)obj.GetValue(VirtualizedCacheMaxRowsProperty);
        }

        /// <summary>
        /// Sets the virtualized cache maximum rows.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetVirtualizedCacheMaxRows(DependencyObject obj, int value)
        {
            obj.SetValue(VirtualizedCacheMaxRowsProperty, value);
        }

        /// <summary>
        /// The sorting command property
        /// </summary>
        public static readonly DependencyProperty SortingCommandProperty =
            DependencyProperty.RegisterAttached("SortingCommand", typeof(ICommand), typeOfThis,
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets the sorting command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static ICommand GetSortingCommand(DependencyObject obj)
        {
            // RaiseSortingEvent reads this from the grid itself, after the Sorting event handlers
            // have run.
            return (ICommand)obj.GetValue(SortingCommandProperty);
        }

        /// <summary>
        /// Sets the sorting command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetSortingCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(SortingCommandProperty, value);
        }

        /// <summary>
        /// Registers the class handlers once for all data grids.
        /// </summary>
        static DataGrid()
        {
            // RequestBringIntoView, a routed event, is answered for every DataGrid by
            // OnRequestBringIntoView, so requests from rows inside the grid go through the
            // virtualization-aware BringTargetIntoView.
            EventManager.RegisterClassHandler(typeof(DataGrid), UIElement.RequestBringIntoViewEvent, new RequestBringIntoViewEventHandler(OnRequestBringIntoView));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGrid"/> class.
        /// </summary>
        public DataGrid() : base()
        {
            // Columns must exist before any row is made, since GenerateCells walks them; the
            // collection is given this grid as its owner.
            columns = new DataGridColumnCollection(this);
            columns.CollectionChanged += OnColumnsChanged;
            // Matches the Extended default of SelectionMode, so multiple selection works before
            // the mode is ever set.
            CanSelectMultiple = true;
        }

        /// <summary>
        /// Provides the behavior for the Arrange pass of Silverlight layout. Classes can override this method to define their own Arrange pass behavior.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Star sizing runs in two passes. The first subtracts fixed widths from the viewport
            // and sums the star weights of visible columns; the second splits what is left.
            // Example: a viewport of 500 with a column of ActualWidth 100 and stars of 1 and 3
            // leaves 400 for 4 stars, so starSize is 100 and the star columns get 100 and 300. A
            // column whose ActualWidth is still NaN takes nothing unless it is SizeToHeader, which
            // uses its header's desired width.
            var viewportWidth = dataScrollViewer.ScrollInfo.ViewportWidth;
            float totalStars = 0.0f;
            foreach (DataGridColumn column in Columns)
            {
                if (column.Visibility == Visibility.Collapsed)
                {
                    continue;
                }

                if (column.Width.IsStar)
                {
                    totalStars += column.Width.Value;
                }
                else if (float.IsNaN(column.ActualWidth))
                {
                    if (column.Width.IsSizeToHeader)
                    {
                        viewportWidth -= column.ColumnHeader.DesiredSize.Width;
                    }
                }
                else
                {
                    viewportWidth -= column.ActualWidth;
                }
            }

            // Skipped when there is no visible star column, which also keeps the division below
            // from running with a zero divisor.
            if (totalStars > 0)
            {
                var starSize = viewportWidth / totalStars;
                foreach (DataGridColumn column in Columns)
                {
                    if (column.Width.IsStar && column.Visibility != Visibility.Collapsed)
                    {
                        column.ActualWidth = starSize * column.Width.Value;
                    }
                }
            }

            // Measure CHP according to content
            for (int i = 0; i < ItemsHost.Children.Count; i++)
            {
                var row = ItemsHost.Children[i] as DataGridRow;
                // Only DataGridRow children have cells; empty or other slots are skipped.
                if (row == null)
                {
                    continue;
                }

                // Widths flow both ways. The header minimum raises the cell minimum, and an Auto
                // cell's desired width raises the header minimum. A star column's ActualWidth
                // raises the cell minimum, and a SizeToCells ActualWidth raises the header
                // minimum. They only grow here; GenerateCells resets column and header minimums to
                // 0 when rows are made. Because a header can widen part way through the loop,
                // cells in earlier rows catch up only on a later arrange.
                foreach (var cell in row.Cells)
                {
                    if (cell == null)
                    {
                        continue;
                    }

                    var column = cell.Column;
                    if (column.ColumnHeader.MinWidth > cell.MinWidth)
                    {
                        cell.MinWidth = column.ColumnHeader.MinWidth;
                    }

                    if (column.Width.IsAuto && cell.DesiredSize.Width > column.ColumnHeader.MinWidth)
                    {
                        column.ColumnHeader.MinWidth = cell.DesiredSize.Width;
                    }

                    if (column.Width.IsStar && column.ActualWidth > cell.MinWidth)
                    {
                        cell.MinWidth = column.ActualWidth;
                    }

                    if (column.Width.IsSizeToCells && column.ActualWidth > column.ColumnHeader.MinWidth)
                    {
                        column.ColumnHeader.MinWidth = column.ActualWidth;
                    }
                }
            }

            // Called last, so rows are arranged with the star widths and minimums just set.
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ColumnHeadersPresenter = StyleHelper.FindNameInTemplateContent(this, this.columnHeaderPresenterName, Template) as Primitives.DataGridColumnHeadersPresenter;
            if (ColumnHeadersPresenter != null)
            {
                // The header presenter uses the same Columns collection as its items, so the
                // headers follow changes to the columns.
                ColumnHeadersPresenter.ItemsSource = Columns;
            }

            headersScrollViewer = StyleHelper.FindNameInTemplateContent(this, this.headersScrollViewerName, Template) as ScrollViewer;

            // Handlers come off the old viewer before the field is replaced, so applying a new
            // template neither leaves the old viewer driving this grid nor subscribes twice.
            if (dataScrollViewer != null)
            {
                dataScrollViewer.ScrollChanged -= OnScrollChanged;
                dataScrollViewer.ScrollCommandInvoked -= OnScrollCommandInvoked;
            }
            dataScrollViewer = StyleHelper.FindNameInTemplateContent(this, this.dataScrollViewerName, Template) as ScrollViewer;

            if (dataScrollViewer != null)
            {
                dataScrollViewer.ScrollChanged += OnScrollChanged;
                dataScrollViewer.ScrollCommandInvoked += OnScrollCommandInvoked;
            }
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (headersScrollViewer != null)
            {
                // Keeps the header row scrolled horizontally with the data; vertical scrolling
                // leaves the headers alone.
                headersScrollViewer.ScrollToHorizontalOffset(e.HorizontalOffset);
            }
        }

        private void OnScrollCommandInvoked(object sender, EventArgs e)
        {
            // Any scroll command may land on a data edge, so the virtualization window is checked
            // after each one.
            CheckVirtualizedData();
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.Controls.Control.PreviewMouseWheel" /> event occurs.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event data for the event.</param>
        protected override void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(sender, e);

            // Wheel input gets the same one-row edge check as scroll commands.
            CheckVirtualizedData();
        }

        private void CheckVirtualizedData()
        {
            if (EnableRowVirtualization == false)
            {
                return;
            }

            // Index access needs an IList; other item sources leave the window unchanged.
            var items = ItemsSource as IList;

            if (dataScrollViewer != null && items != null)
            {
                // At the bottom edge, with items past the window, the first row is dropped and the
                // next one realized. Example: a window of 0..50 over 60 items resets row 0,
                // becomes 1..51 and sets item 51. When both this and the top-edge condition hold,
                // this branch wins.
                if (dataScrollViewer.ViewportHeight + dataScrollViewer.VerticalOffset >= dataScrollViewer.ExtentHeight
                    && items.Count > lastDataRowIndex + 1)
                {
                    ResetItem(firstDataRowIndex);
                    firstDataRowIndex++;
                    lastDataRowIndex++;
                    // Lowered before SetItem so the count stays under the cap that
                    // GetContainerForItemOverride checks.
                    virtualizedCount--;
                    SetItem(lastDataRowIndex, items[lastDataRowIndex]);
                }
                else if (dataScrollViewer.VerticalOffset == 0 && firstDataRowIndex > 0)
                {
                    ResetItem(lastDataRowIndex);
                    firstDataRowIndex--;
                    lastDataRowIndex--;
                    virtualizedCount--;
                    SetItem(firstDataRowIndex, items[firstDataRowIndex]);
                }
            }
        }

        /// <summary>
        /// Called when [items cleared].
        /// </summary>
        protected override void OnItemsCleared()
        {
            base.OnItemsCleared();

            // With the default cache of 50 this makes the window 0..50, matching the 51 rows
            // GetContainerForItemOverride makes before its count passes 50.
            this.firstDataRowIndex = 0;
            this.lastDataRowIndex = GetVirtualizedCacheMaxRows(this);
            this.virtualizedCount = 0;
        }

        /// <summary>
        /// Called when [item removed].
        /// </summary>
        protected override void OnItemRemoved()
        {
            if (EnableRowVirtualization == false)
            {
                return;
            }

            base.OnItemRemoved();
            // The removed row frees one slot in the count.
            this.virtualizedCount--;
            var items = ItemsSource as IList;

            if (items != null)
            {
                // When items still lie past the window, the following items have shifted down by
                // one, so the last slot is refilled with the item now at lastDataRowIndex.
                // Example: window 0..50 over 60 items, one removed, and item 50 of the remaining
                // 59 is set.
                if (items.Count > this.lastDataRowIndex)
                {
                    SetItem(lastDataRowIndex, items[this.lastDataRowIndex]);
                }
                else
                {
                    // Otherwise the list now ends inside the window. The end moves in by one,
                    // never below 0, and if rows are hidden above, the start slides up one and
                    // that item is realized.
                    lastDataRowIndex--;
                    if (lastDataRowIndex < 0)
                    {
                        lastDataRowIndex = 0;
                    }

                    if (firstDataRowIndex > 0)
                    {
                        firstDataRowIndex--;
                        SetItem(firstDataRowIndex, items[firstDataRowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Called when item is inserted.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void OnItemInserted(int index)
        {
            if (EnableRowVirtualization == false)
            {
                return;
            }

            base.OnItemInserted(index);
            // Only indexes inside the host's children are handled; any other index leaves the
            // window alone.
            if (index < 0 || index >= ItemsHost.Children.Count)
            {
                return;
            }

            // A row was made for the new item, so the window only widens. Its end grows to cover
            // every counted row, and its start drops to the inserted index. Example: with 12 rows
            // counted and lastDataRowIndex 10, the end becomes 11.
            if (ItemsHost.Children[index] != null)
            {
                if (virtualizedCount - 1 > this.lastDataRowIndex)
                {
                    lastDataRowIndex = virtualizedCount - 1;
                }

                if (firstDataRowIndex > index)
                {
                    firstDataRowIndex = index;
                }

                return;
            }

            // Reaching here means the cap refused the container; only IList sources with the index
            // inside the window are patched.
            var items = ItemsSource as IList;
            if (items == null)
            {
                return;
            }

            if (index < this.firstDataRowIndex || lastDataRowIndex < index)
            {
                return;
            }

            // One row goes to keep the window size: the row just past the old end, which now holds
            // the item pushed out. Example: window 0..50 over 60 items, insert at 10, resets index
            // 51 and then sets item 10. Nothing is reset when the list does not reach past the new
            // end.
            var newLastIndex = lastDataRowIndex + 1;
            if (items.Count > newLastIndex)
            {
                if (index != newLastIndex)
                {
                    ResetItem(newLastIndex);
                }
                else
                {
                    ResetItem(lastDataRowIndex);
                }
            }

            // Lowered before SetItem, as in CheckVirtualizedData, so the inserted item can get a
            // row.
            this.virtualizedCount--;
            SetItem(index, items[index]);
        }

        /// <summary>
        /// Determines whether [is item its own container override] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if [is item its own container override] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A DataGridRow placed directly among the items is its own container, and it is
            // attached to this grid if it had another parent or none.
            DataGridRow row = item as DataGridRow;
            if (row != null)
            {
                if (row.DataGridParent != this)
                {
                    row.DataGridParent = this;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// The element that is used to display the given item.
        /// </returns>
        protected override UIElement GetContainerForItemOverride(object item)
        {
            DataGridRow dataGridRow = null;

            // With virtualization on, a count above the cache size refuses the container by
            // returning null. With a cache of 50 the count runs from 0 to 50 as rows are made, so
            // 51 rows exist and the 52nd item gets none. Without virtualization the count still
            // rises but is not checked.
            if (EnableRowVirtualization)
            {
                if (this.virtualizedCount > GetVirtualizedCacheMaxRows(this))
                {
                    return null;
                }
            }

            dataGridRow = new DataGridRow(this);
            dataGridRow.Item = item;
            dataGridRow.DataContext = item;
            GenerateCells(item, dataGridRow);
            this.virtualizedCount++;

            return dataGridRow;
        }

        private void GenerateCells(object item, DataGridRow row)
        {
            // Each row gets a fresh cell list, so cells are never shared between rows.
            row.Cells = new List<DataGridCell>();

            // Auto generation ignores any declared column types and builds the cells from
            // properties instead.
            if (AutoGenerateColumns)
            {
                GenerateCellsForAutoGeneratedColumns(item, row);
                return;
            }

            foreach (DataGridColumn baseColumn in Columns)
            {
                DataGridBoundColumn column = baseColumn as DataGridBoundColumn;

                // Generate Cell
                if (column != null)
                {
                    DataGridCell cell = new DataGridCell();
                    cell.Visibility = baseColumn.Visibility;
                    cell.DataContext = item;
                    cell.Column = column;

                    if (column.Binding != null)
                    {
                        // Content binds by property name against the cell's DataContext, the item,
                        // so each cell shows that property of its own row. A column with no
                        // Binding yields a cell with no content.
                        var binding = new Data.Binding(column.Binding.PropertyName);
                        cell.SetBinding(ContentControl.ContentProperty, binding);
                    }

                    // The style is bound to the column's ElementStyle rather than copied, so
                    // changing the column's ElementStyle restyles cells already made.
                    Data.Binding styleBinding = new Data.Binding("ElementStyle");
                    styleBinding.Source = column;
                    cell.SetBinding(UIElement.StyleProperty, styleBinding);

                    // Minimums are cleared so ArrangeOverride regrows them from the new content
                    // instead of keeping widths set by earlier rows.
                    column.MinWidth = 0;
                    if (column.ColumnHeader != null)
                    {
                        column.ColumnHeader.MinWidth = 0;
                    }

                    row.Cells.Add(cell);
                    continue;
                }

                // Template columns build their own content in GenerateElement. Columns of other
                // types get no cell, so a row's Cells can be shorter than Columns; cells are
                // matched through cell.Column, not by position.
                var templateColumn = baseColumn as DataGridTemplateColumn;
                if (templateColumn != null)
                {
                    DataGridCell cell = new DataGridCell();
                    cell.Visibility = baseColumn.Visibility;
                    cell.DataContext = item;
                    cell.Column = templateColumn;
                    templateColumn.GenerateElement(cell);
                    row.Cells.Add(cell);
                }
            }
        }

        private void GenerateCellsForAutoGeneratedColumns(object item, DataGridRow row)
        {
            int currentColumn = 0;

            // Properties come from the first item's runtime type, and columns are generated on
            // that first call only.
            if (itemProperties == null)
            {
                itemProperties = item.GetType().GetRuntimeProperties();
                GenerateColumns();
            }

            // The counter advances only on readable properties, the same filter GenerateColumns
            // uses, so the n-th readable property lands on Columns[n]. This holds when Columns was
            // empty before generation. Example: Name (readable), Secret (write-only) and Age
            // (readable) give cells for columns 0 and 1.
            foreach (PropertyInfo property in itemProperties)
            {
                if (property.CanRead)
                {
                    var cell = new DataGridCell();

                    cell.Tag = property;
                    // Content is the value read once now, not a binding, so it shows the property
                    // as it was when the row was made.
                    cell.Content = property.GetValue(item);
                    cell.Column = Columns[currentColumn];
                    if (Columns[currentColumn].ColumnHeader != null)
                    {
                        Columns[currentColumn].ColumnHeader.MinWidth = 0;
                    }
                    Columns[currentColumn].MinWidth = 0;

                    row.Cells.Add(cell);
                    currentColumn++;
                }
            }
        }

        private void GenerateColumns()
        {
            foreach (PropertyInfo property in itemProperties)
            {
                if (property.CanRead)
                {
                    // One default column per readable property, in the order the reflection call
                    // returned them.
                    Columns.Add(DataGridColumn.CreateDefaultColumn(property));
                }
            }
        }

        /// <summary>
        /// Sets the container.
        /// </summary>
        /// <param name="itemContainer">The item container.</param>
        /// <param name="contentVisual">The content visual.</param>
        protected override void SetContainer(UIElement itemContainer, UIElement contentVisual)
        {
            // do nothing
            // DataGrid uses visuals differently then ListBox
            // the logic is moved to GetContainerForItemOverride
        }

        internal void NotifyRowClicked(DataGridRow row, MouseButton mouseButton)
        {
            // Extended toggles through MakeToggleSelection. Single selects an unselected row,
            // deselects a selected row only while Ctrl is held, and leaves a plain click on the
            // selected row as it is. Any other mode throws. Both branches take focus, which
            // OnKeyDown needs before arrow keys work.
            if (SelectionMode == DataGridSelectionMode.Extended)
            {
                this.MakeToggleSelection(row);
                this.Focus();
            }
            else if (SelectionMode == DataGridSelectionMode.Single)
            {
                if (!row.IsSelected)
                {
                    row.SetValue(IsSelectedProperty, true);
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    row.SetValue(IsSelectedProperty, false);
                }
                this.Focus();
            }
            else
            {
                throw new InvalidOperationException("Wrong Selection Mode");
            }
        }

        private void MakeToggleSelection(DataGridRow row)
        {
            // Example: with A selected, a plain click on B selects only B, a Ctrl click on B keeps
            // A and adds B, and a plain click on A leaves A selected. With Shift held and Ctrl
            // not, clicks change nothing once a selection exists.
            bool newIsSelected = !row.IsSelected;
            // With nothing selected, the click simply flips this row, whatever keys are held.
            if (this.SelectedItemsImpl.Count == 0)
            {
                row.SetValue(IsSelectedProperty, newIsSelected);
                return;
            }

            if (newIsSelected == true && !Keyboard.IsControlPressed && !Keyboard.IsShiftPressed)
            {
                object item = this.ItemFromContainer(row);
                this.SelectJustThisItem(new ItemInfo(item, row, IndexFromContainer(row)));
                return;
            }

            if (Keyboard.IsControlPressed)
            {
                row.SetValue(IsSelectedProperty, newIsSelected);
            }
        }

        /// <summary>
        /// Called when a <see cref="E:System.Windows.UIElement.KeyDown" /> event is raised. (Inherited from UIElement.)
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (IsEnabled == false)
            {
                return;
            }

            // Arrow keys act only while the grid itself has focus, and a handled key turns on
            // repeat at its listener.
            if (IsFocused)
            {
                KeyInputListener inputListener = e.Source as KeyInputListener;
                var key = e.Key;
                int index;
                // Up stops at index 0, and Down is bounded by ItemsHost.Children.Count rather than
                // Items.Count. Example: with SelectedIndex -1, Up does nothing and Down selects
                // index 0.
                if (key == KeyCode.Up)
                {
                    if (SelectedIndex > 0)
                    {
                        index = SelectedIndex;
                        SelectedIndex = index - 1;
                        e.Handled = true;
                        if (inputListener != null)
                        {
                            inputListener.EnableRepeat(400, 25);
                        }
                    }
                }
                else if (key == KeyCode.Down)
                {
                    if (SelectedIndex < (ItemsHost.Children.Count - 1))
                    {
                        index = SelectedIndex;
                        SelectedIndex = index + 1;
                        e.Handled = true;
                        if (inputListener != null)
                        {
                            inputListener.EnableRepeat(400, 25);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when a gamepad move occurs.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EmptyKeys.UserInterface.Input.GamepadMoveEventArgs" /> instance containing the event data.</param>
        protected override void OnPreviewGamepadMove(object sender, GamepadMoveEventArgs e)
        {
            if (IsEnabled == false)
            {
                return;
            }

            // On the DPad, positive Y moves the selection up and negative Y moves it down, within
            // 0 and Items.Count - 1. Example: with SelectedIndex -1, DPad down gives 0.
            // SelectedIndex is written even when it is unchanged.
            if (e.MoveInput == GamepadInput.DPad)
            {
                int index = this.SelectedIndex;

                if (e.MoveVector.Y > 0 && index > 0)
                {
                    index--;
                    e.Handled = true;
                }
                else if (e.MoveVector.Y < 0 && (Items.Count - 1) > index)
                {
                    index++;
                    e.Handled = true;
                }

                SelectedIndex = index;

                if (e.Handled)
                {
                    if (e.InputListener != null)
                    {
                        e.InputListener.EnableRepeat(400, 25);
                    }
                }
            }

            // The right thumbstick scrolls by its deflection times ScrollViewer.scrollLineDelta. Y
            // is subtracted, so positive Y, which moves the DPad selection up, lowers the vertical
            // offset; X is added to the horizontal offset. A Disabled scroll bar blocks its axis.
            if (dataScrollViewer != null)
            {
                var scrollInfo = dataScrollViewer.ScrollInfo;
                if (scrollInfo == null)
                {
                    return;
                }

                if (VerticalScrollBarVisibility != ScrollBarVisibility.Disabled)
                {
                    if (e.MoveInput == GamepadInput.RightThumbStick)
                    {
                        scrollInfo.SetVerticalOffset(
                            scrollInfo.VerticalOffset - (e.MoveVector.Y * ScrollViewer.scrollLineDelta));
                    }
                }

                if (HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled)
                {
                    if (e.MoveInput == GamepadInput.RightThumbStick)
                    {
                        scrollInfo.SetHorizontalOffset(
                            scrollInfo.HorizontalOffset + (e.MoveVector.X * ScrollViewer.scrollLineDelta));
                    }
                }
            }
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Occurs when a column is being sorted.
        /// </summary>
        public event DataGridSortingEventHandler Sorting;

        internal void PerformSort(DataGridColumn sortColumn)
        {
            // Clear the sort directions of the other columns
            foreach (DataGridColumn column in Columns)
            {
                // The sort column's own SortDirection is left as it is, so afterwards it is the
                // only column with a direction.
                if (column != sortColumn)
                {
                    column.SortDirection = null;
                }
            }

            // Raise the Sorting event
            RaiseSortingEvent(new DataGridSortingEventArgs(sortColumn));
        }

        /// <summary>
        /// Raises the Sorting event.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void RaiseSortingEvent(DataGridSortingEventArgs args)
        {
            // Event handlers run first. The attached SortingCommand then gets the same args and
            // runs only if CanExecute accepts them.
            if (Sorting != null)
            {
                Sorting(this, args);
            }

            ICommand sortingCommand = GetSortingCommand(this);
            if (sortingCommand != null && sortingCommand.CanExecute(args))
            {
                sortingCommand.Execute(args);
            }
        }

        /// <summary>
        /// Scrolls the item into view.
        /// </summary>
        /// <param name="item">The item.</param>
        public void ScrollIntoView(object item)
        {
            // Without row virtualization every row is realized, so the item is just scrolled to;
            // otherwise the window logic applies.
            if (EnableRowVirtualization == false)
            {
                BringItemIntoView(item);
                return;
            }

            // An item not in Items is ignored. Inside the realized window its row exists and is
            // scrolled to; outside, MoveToIndex rebuilds the window around it.
            var i = Items.IndexOf(item);

            if (i == -1)
                return;

            if (firstDataRowIndex <= i && i <= lastDataRowIndex)
            {
                BringItemIntoView(item);
            }
            else
            {
                MoveToIndex(i);
            }
        }

        static void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            DataGrid dataGrid;
            // Acts only when the handler is reached on a DataGrid; a target that is not a
            // UIElement reaches BringTargetIntoView as null.
            if ((dataGrid = sender as DataGrid) != null)
            {
                dataGrid.BringTargetIntoView(e.TargetObject as UIElement);
            }
        }

        private void BringTargetIntoView(UIElement targetObject)
        {
            if (this.dataScrollViewer != null)
            {
                if (EnableRowVirtualization)
                {
                    // Rows before or after the window make MoveToIndex rebuild it. Rows inside it
                    // are scrolled to by setting the viewer's offsets to the row's visual offset,
                    // which puts the row at the viewport's top left.
                    int index = ItemsHost.Children.IndexOf(targetObject);

                    if (index < firstDataRowIndex)
                    {
                        MoveToIndex(index);
                    }
                    else if (index > lastDataRowIndex)
                    {
                        MoveToIndex(index);
                    }
                    else
                    {
                        this.dataScrollViewer.ScrollToVerticalOffset(targetObject.VisualOffset.Y);
                        this.dataScrollViewer.ScrollToHorizontalOffset(targetObject.VisualOffset.X);
                    }
                }
                else
                {
                    // Without virtualization every row exists, so the two-argument overload is
                    // used with the data viewer.
                    BringTargetIntoView(targetObject, this.dataScrollViewer);
                }
            }
        }

        private void MoveToIndex(int index)
        {
            var cacheSize = GetVirtualizedCacheMaxRows(this);

            // Every realized row of the old window is reset before the new window is built.
            for (int i = firstDataRowIndex; i <= lastDataRowIndex; i++)
            {
                ResetItem(i);
            }

            // The new window starts at the target and spans cacheSize + 1 indexes. Example: cache
            // 50, 200 items, index 120 gives 120..170.
            firstDataRowIndex = index;
            lastDataRowIndex = index + cacheSize;
            // If that runs past the list, the target becomes the last index and the start moves
            // back cacheSize - 1, clamped at 0. Example: index 180 of 200 gives 131..180, and
            // index 10 of 30 gives 0..10.
            if (lastDataRowIndex > this.Items.Count - 1)
            {
                lastDataRowIndex = firstDataRowIndex;
                firstDataRowIndex = firstDataRowIndex - cacheSize + 1;
                if (firstDataRowIndex < 0)
                {
                    firstDataRowIndex = 0;
                }
            }

            // The count restarts at 0 so each SetItem below stays under the cap that
            // GetContainerForItemOverride checks.
            virtualizedCount = 0;

            for (int i = firstDataRowIndex; i <= lastDataRowIndex; i++)
            {
                SetItem(i, this.Items[i]);
            }
        }

        /// <summary>
        /// Called when [selected item changed].
        /// </summary>
        /// <param name="e">Holds details as to the new and previously selected items.</param>
        protected override void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnSelectedItemChanged(e);

            // Scrolls only when the selected item really changes.
            if (e.NewValue != e.OldValue)
            {
                ScrollIntoView(e.NewValue);
            }
        }

        internal override void OnSelectedIndexChanged(ItemsControl.ItemInfo itemInfo)
        {
            base.OnSelectedIndexChanged(itemInfo);

            // A null ItemInfo carries no item to show, so it is skipped.
            if (itemInfo != null)
            {
                ScrollIntoView(itemInfo.Item);
            }
        }
    }
}
