/*
 * Implements a list control that wraps each item in a ListBoxItem container and turns clicks,
 * arrow keys and gamepad moves into single, toggle or range selection. When virtualization is on,
 * it keeps containers only for a sliding window of rows, with inclusive bounds firstDataRowIndex
 * and lastDataRowIndex. virtualizedCount, raised each time a container is created, caps how many
 * containers may exist. Scroll commands, the mouse wheel, selection index changes and item insert
 * or remove notifications shift that window by resetting a row at one edge and filling another.
 * ScrollIntoView and bring-into-view requests rebuild the whole window through MoveToIndex when
 * the target lies outside it. The windowing does nothing until OnApplyTemplate has found the named
 * scroll viewer in the template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Presents a list of items from which a user can select one or more.
    /// </summary>
    public class ListBox : Selector
    {
        /// <summary>
        /// Cached type handed to every dependency property registration and to the dependency type
        /// lookup in the static constructor.
        /// </summary>
        private static readonly Type typeOfThis = typeof(ListBox);
        private static DependencyObjectType dependencyType;
        /// <summary>
        /// Template part name that OnApplyTemplate searches for; without a ScrollViewer of this
        /// name, all the scroll-driven window checks return early.
        /// </summary>
        private readonly string dataScrollViewerName = "PART_DataScrollViewer";
        private ScrollViewer dataScrollViewer;

        /// <summary>
        /// Inclusive lower bound of the window of item indices that currently have containers when
        /// virtualization is enabled.
        /// </summary>
        private int firstDataRowIndex;
        /// <summary>
        /// Inclusive upper bound of the container window. OnItemsCleared sets it to the cache
        /// maximum, so the default window is 0..50, which is 51 rows.
        /// </summary>
        private int lastDataRowIndex;
        /// <summary>
        /// Number of containers created through GetContainerForItemOverride, lowered as rows leave
        /// the window. New containers are refused once it exceeds the cache maximum.
        /// </summary>
        private int virtualizedCount;

        /// <summary>
        /// Identifies the SelectionMode dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty;

        /// <summary>
        /// Identifies the SelectedItems dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty;

        /// <summary>
        /// Identifies the IsSelectedDataEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedDataEnabledProperty;

        /// <summary>
        /// Identifies the EnableVirtualization dependency property.
        /// </summary>
        public static readonly DependencyProperty EnableVirtualizationProperty;

        /// <summary>
        /// Identifies the VirtualizedCacheMaxItems dependency property.
        /// </summary>
        public static readonly DependencyProperty VirtualizedCacheMaxItemsProperty;

        /// <summary>
        /// Initializes static members of the <see cref="ListBox"/> class.
        /// </summary>
        static ListBox()
        {
            // Single is the default mode. The change callback recomputes CanSelectMultiple
            // whenever the mode changes.
            SelectionModeProperty =
                DependencyProperty.Register(nameof(SelectionMode), typeof(SelectionMode), typeOfThis,
                    new FrameworkPropertyMetadata(SelectionMode.Single, FrameworkPropertyMetadataOptions.None,
                        OnSelectionModeChanged));

            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

            // SelectedItemsProperty is an alias of the inherited selected-items property, so both
            // identifiers refer to the same storage.
            SelectedItemsProperty = SelectedItemsImplProperty;

            // Attached flag, true by default. It makes each new container look up an IsSelected
            // property on its data item.
            IsSelectedDataEnabledProperty = DependencyProperty.RegisterAttached("IsSelectedDataEnabled",
                typeof(bool), typeOfThis,
                new FrameworkPropertyMetadata(true));

            // Routes every RequestBringIntoView event raised inside any ListBox to
            // OnRequestBringIntoView, so virtualization can rebuild the window before the target
            // is scrolled to.
            EventManager.RegisterClassHandler(typeof(ListBox), RequestBringIntoViewEvent,
                new RequestBringIntoViewEventHandler(OnRequestBringIntoView));

            // Attached flag, false by default. Every piece of windowing logic checks it first.
            EnableVirtualizationProperty = DependencyProperty.RegisterAttached("EnableVirtualization",
                typeof(bool), typeOfThis,
                new FrameworkPropertyMetadata(false));

            // Cache size, 50 by default. It sets both the window span used by MoveToIndex and the
            // threshold checked in GetContainerForItemOverride.
            VirtualizedCacheMaxItemsProperty = DependencyProperty.RegisterAttached("VirtualizedCacheMaxItems",
                typeof(int),
                typeOfThis,
                new FrameworkPropertyMetadata(50));
        }

        /// <summary>
        /// Called when [selection mode changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ListBox).ValidateSelectionMode();
        }

        /// <summary>
        /// Validates the selection mode.
        /// </summary>
        private void ValidateSelectionMode()
        {
            // Both Multiple and Extended allow more than one selected item. Only Single restricts
            // selection to one.
            CanSelectMultiple = SelectionMode != SelectionMode.Single;
        }

        /// <summary>
        /// Gets or sets SelectionMode
        /// </summary>
        public SelectionMode SelectionMode
        {
            get => (SelectionMode) GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        /// <summary>
        /// Gets list with all selected items
        /// </summary>
        public IList SelectedItems => SelectedItemsImpl;

        /// <summary>
        /// The get is selected data enabled.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>True if it's enabled</returns>
        public static bool GetIsSelectedDataEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsSelectedDataEnabledProperty);
        }

        /// <summary>
        /// The set is selected data enabled.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetIsSelectedDataEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectedDataEnabledProperty, value);
        }

        #region VirtualizedListBox

        /// <summary>
        /// The get enable virtualization.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>True if it's enabled</returns>
        public static bool GetEnableVirtualization(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableVirtualizationProperty);
        }

        /// <summary>
        /// The set enable virtualization.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetEnableVirtualization(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableVirtualizationProperty, value);
        }

        /// <summary>
        /// The get item cache size.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Maximum amount of items</returns>
        public static int GetVirtualizedCacheMaxItems(DependencyObject obj)
        {
            return (int) obj.GetValue(VirtualizedCacheMaxItemsProperty);
        }

        /// <summary>
        /// The set item cache size.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetVirtualizedCacheMaxItems(DependencyObject obj, int value)
        {
            obj.SetValue(VirtualizedCacheMaxItemsProperty, value);
        }
        
        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            // The base call runs first so the template is applied before its named part is
            // searched for.
            base.OnApplyTemplate();

            // The handler is detached from any previous viewer, so a re-applied template leaves no
            // subscription on the old viewer and no double subscription.
            if (dataScrollViewer != null)
            {
                dataScrollViewer.ScrollCommandInvoked -= OnScrollCommandInvoked;
            }

            dataScrollViewer = StyleHelper.FindNameInTemplateContent(this, dataScrollViewerName, Template) as ScrollViewer;
            
            if (dataScrollViewer != null)
            {
                // Every scroll command on the viewer re-checks whether the virtualized window
                // should slide by one row.
                dataScrollViewer.ScrollCommandInvoked += OnScrollCommandInvoked;
            }
        }

        private void OnScrollCommandInvoked(object sender, EventArgs e)
        {
            CheckVirtualizedData();
        }

        /// <summary>
        /// The wheel is handled in the preview stage, and after the base handling the window is
        /// checked in case the offset reached an end.
        /// </summary>
        protected override void OnPreviewMouseWheel(object sender, Input.MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(sender, e);

            CheckVirtualizedData();
        }

        /// <summary>
        /// Slides the virtualized window by at most one row per call. The window moves down when
        /// the viewport reaches the bottom, or when the selection is near the window's end and more
        /// source items exist. It moves up when the viewport is at the top and rows before the
        /// window exist. This works only with an IList ItemsSource.
        /// </summary>
        private void CheckVirtualizedData()
        {
            if (!GetEnableVirtualization(this))
            {
                return;
            }

            if (dataScrollViewer == null)
            {
                return;
            }

            var items = ItemsSource as IList;
            if (items != null)
            {
                // The bottom edge of the visible region. Once it reaches ExtentHeight, the content
                // is scrolled fully down.
                var scrolledRange = dataScrollViewer.ViewportHeight + dataScrollViewer.VerticalOffset;
                var selectedIndex = SelectedIndex;
                // Example: with first 0, last 50 and 100 items, scrolling to the bottom or
                // selecting index 49 passes, because 100 > 51. Row 0 is reset, the window becomes
                // 1..51, and row 51 is filled with items[51].
                if ((scrolledRange >= dataScrollViewer.ExtentHeight ||
                    selectedIndex >= lastDataRowIndex - 1) &&
                    items.Count > lastDataRowIndex + 1)
                {
                    ResetItem(firstDataRowIndex);

                    firstDataRowIndex++;

                    lastDataRowIndex++;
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

        /// <inheritdoc />
        protected override void OnItemsCleared()
        {
            // Clearing returns the window to its default start, 0 to the cache maximum, with no
            // containers counted.
            base.OnItemsCleared();

            firstDataRowIndex = 0;
            lastDataRowIndex = GetVirtualizedCacheMaxItems(this);
            virtualizedCount = 0;
        }

        /// <inheritdoc />
        protected override void OnItemRemoved()
        {
            // With virtualization off, the method returns here before the base handler runs.
            if (!GetEnableVirtualization(this))
            {
                return;
            }

            base.OnItemRemoved();
            // One fewer container exists after the removal, so the count drops before the window
            // is refilled.
            virtualizedCount--;

            var items = ItemsSource as IList;
            if (items == null)
            {
                return;
            }

            // While the source still has an item at the window's last index, that slot is filled
            // with the item now sitting there, and the window keeps its range. Example: 60 items
            // left with last 50 fills row 50 with items[50].
            if (items.Count > lastDataRowIndex)
            {
                SetItem(lastDataRowIndex, items[lastDataRowIndex]);
                return;
            }

            // Otherwise the window's end shrinks, clamped at 0. The window then grows backward by
            // one row when rows exist before it. Example: with first 5 and last 45 in a 40-item
            // list, last becomes 44 and row 4 is filled.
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

        /// <inheritdoc />
        protected override void OnItemInserted(int index)
        {
            if (!GetEnableVirtualization(this))
            {
                return;
            }

            // Inserts are ignored entirely unless virtualization is on. Indices outside the host's
            // children are then dropped.
            base.OnItemInserted(index);

            if (index < 0 || index >= ItemsHost.Children.Count)
            {
                // Wrong index
                return;
            }

            // A null child means the inserted row has no container yet. It is given one only when
            // its index falls inside the window.
            if (ItemsHost.Children[index] == null)
            {
                var items = ItemsSource as IList;
                if (items == null)
                {
                    return;
                }

                if (index >= firstDataRowIndex && lastDataRowIndex >= index)
                {
                    // The slot just past the window is reset when the source reaches that far, so
                    // the window's span stays unchanged when the new row is filled.
                    var removeIndex = lastDataRowIndex + 1;
                    if (items.Count > removeIndex)
                    {
                        if (index == removeIndex)
                        {
                            ResetItem(lastDataRowIndex);
                        }
                        else
                        {
                            ResetItem(removeIndex);
                        }
                    }

                    virtualizedCount--;

                    SetItem(index, items[index]);
                }
            }
            else
            {
                // If the inserted row already has a container, the window is widened to cover it.
                // Example: virtualizedCount 12 and last 10 make last 11, and an insert at index 3
                // while first is 5 lowers first to 3.
                if (virtualizedCount - 1 > lastDataRowIndex)
                {
                    lastDataRowIndex = virtualizedCount - 1;
                }

                if (firstDataRowIndex > index)
                {
                    firstDataRowIndex = index;
                }
            }
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Disabled list boxes ignore keys, and the event stays unhandled.
            if (!IsEnabled)
            {
                return;
            }

            // The host panel decides which arrows move the selection. A vertical stack uses up and
            // down, a horizontal one uses left and right, and a uniform grid uses all four.
            GetHostInfo(out var orientation, out var isUniformGrid, out var numColumns);

            var up = e.Key == KeyCode.Up;
            var down = e.Key == KeyCode.Down;
            var left = e.Key == KeyCode.Left;
            var right = e.Key == KeyCode.Right;

            var handled = false;
            var newIndex = GetNewIndex(orientation, isUniformGrid, numColumns, up, down, left, right, ref handled);
            
            e.Handled = handled;
            // SelectedIndex is written even when no move happened. In that case GetNewIndex
            // returns the unchanged index.
            SelectedIndex = newIndex;

            if (e.Handled)
            {
                var inputListener = e.Source as KeyInputListener;
                // Key repeat is enabled on the listener only after a handled move, so held arrows
                // keep stepping through the list.
                inputListener?.EnableRepeat(400, 25);
            }
        }

        /// <inheritdoc />
        protected override void OnPreviewGamepadMove(object sender, GamepadMoveEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }

            GetHostInfo(out var orientation, out var isUniformGrid, out var numColumns);

            // Positive Y on the move vector counts as up, so it maps onto the same arrow flags
            // used by keyboard navigation.
            var up = e.MoveVector.Y > 0;
            var down = e.MoveVector.Y < 0;
            var left = e.MoveVector.X < 0;
            var right = e.MoveVector.X > 0;

            // Only the D-pad moves the selection. The right thumb stick scrolls the viewer
            // instead, and other move inputs do nothing.
            if (e.MoveInput == GamepadInput.DPad)
            {
                var handled = false;
                var newIndex = GetNewIndex(orientation, isUniformGrid, numColumns, up, down, left, right, ref handled);

                e.Handled = handled;
                SelectedIndex = newIndex;
                if (e.Handled)
                {
                    if (e.InputListener != null)
                    {
                        e.InputListener.EnableRepeat(400, 25);
                    }
                }
            }
            else if (e.MoveInput == GamepadInput.RightThumbStick)
            {
                if (dataScrollViewer != null)
                {
                    var info = dataScrollViewer.ScrollInfo;
                    if (info != null)
                    {
                        // The offset drops by Y times the line delta, so pushing the stick up
                        // (positive Y) scrolls toward the top and pushing it down scrolls toward
                        // the bottom.
                        info.SetVerticalOffset(info.VerticalOffset - e.MoveVector.Y * ScrollViewer.scrollLineDelta);
                    }
                }
            }
        }

        /// <summary>
        /// Gets updated new index.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <param name="isUniformGrid">if set to <c>true</c> [is uniform grid].</param>
        /// <param name="numColumns">The number columns.</param>
        /// <param name="up">if set to <c>true</c> [up].</param>
        /// <param name="down">if set to <c>true</c> [down].</param>
        /// <param name="left">if set to <c>true</c> [left].</param>
        /// <param name="right">if set to <c>true</c> [right].</param>
        /// <param name="handled">if set to <c>true</c> [handled].</param>
        /// <returns>Integer that presents index</returns>
        private int GetNewIndex(Orientation orientation, bool isUniformGrid, int numColumns, bool up, bool down, bool left, bool right, ref bool handled)
        {
            // Computes the next selected index from the current one. A linear step of one along
            // the panel's orientation is tried first, then a grid row step of numColumns. The
            // handled flag is set and the move sound plays for each step taken. At the ends of the
            // list no step happens, and the index is returned unchanged.
            var index = SelectedIndex;
            if (!up && !down && !left && !right)
            {
                return index;
            }

            var isSoundEnabled = SoundManager.GetIsSoundEnabled(this);
            // Index 0 cannot step backward. Arrows across the orientation, such as up in a
            // horizontal stack, fall through with no change.
            if (index > 0 &&
                ((up && orientation == Orientation.Vertical) || (left && orientation == Orientation.Horizontal)))
            {
                index--;
                handled = true;
                if (isSoundEnabled)
                {
                    SoundManager.Instance.PlaySoundSource(this, SoundType.ListBoxMove);
                }
            }
            else if (Items.Count - 1 > index &&
                ((down && orientation == Orientation.Vertical) || (right && orientation == Orientation.Horizontal)))
            {
                index++;
                handled = true;
                if (isSoundEnabled)
                {
                    SoundManager.Instance.PlaySoundSource(this, SoundType.ListBoxMove);
                }
            }

            // A uniform grid is reported as horizontal, so left and right already moved by one
            // above, and up and down move by a whole row here. Example: 4 columns with index 5: up
            // gives 1, and down with 10 items gives 9, because 10 - 4 = 6 > 5.
            if (isUniformGrid && numColumns != 0)
            {
                if (up && index >= numColumns)
                {
                    handled = true;
                    index -= numColumns;
                    if (isSoundEnabled)
                    {
                        SoundManager.Instance.PlaySoundSource(this, SoundType.ListBoxMove);
                    }
                }
                else if (down && Items.Count - numColumns > index)
                {
                    handled = true;
                    index += numColumns;
                    if (isSoundEnabled)
                    {
                        SoundManager.Instance.PlaySoundSource(this, SoundType.ListBoxMove);
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Gets the information about host.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <param name="isUniformGrid">if set to <c>true</c> [is uniform grid].</param>
        /// <param name="numColumns">The number columns.</param>
        private void GetHostInfo(out Orientation orientation, out bool isUniformGrid, out int numColumns)
        {
            // Defaults apply when there is no host or the host is another panel type: vertical, no
            // grid, 0 columns. With 0 columns, row steps are disabled in GetNewIndex.
            orientation = Orientation.Vertical;
            isUniformGrid = false;
            numColumns = 0;

            if (ItemsHost != null)
            {
                var stackPanel = ItemsHost as StackPanel;
                if (stackPanel != null)
                {
                    orientation = stackPanel.Orientation;
                }
                else
                {
                    var wrapPanel = ItemsHost as WrapPanel;
                    if (wrapPanel != null)
                    {
                        orientation = wrapPanel.Orientation;
                    }
                    else
                    {
                        var uniformGrid = ItemsHost as UniformGrid;
                        if (uniformGrid != null)
                        {
                            isUniformGrid = true;
                            // A uniform grid is treated as horizontal so its left and right arrows
                            // step one cell at a time.
                            orientation = Orientation.Horizontal;
                            numColumns = uniformGrid.Columns;
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // An item that is already a ListBoxItem serves as its own container. It is linked to
            // this list box only if it has no parent list box yet.
            var itemContainer = item as ListBoxItem;
            if (itemContainer != null && itemContainer.ParentListBox == null)
            {
                itemContainer.ParentListBox = this;
            }

            return itemContainer != null;
        }

        /// <inheritdoc />
        protected override UIElement GetContainerForItemOverride(object item)
        {
            // Once virtualizedCount exceeds the cache maximum, no container is produced. With the
            // default 50, containers are made while the count is 0 through 50, so at most 51
            // exist.
            if (GetEnableVirtualization(this) && virtualizedCount > GetVirtualizedCacheMaxItems(this))
            {
                return null;
            }

            var result = new ListBoxItem(this);
            virtualizedCount++;
            // The data item becomes the container's DataContext. The bindings below use paths that
            // name the item's own properties.
            result.DataContext = item;
            if (item != null)
            {
                if (GetIsSelectedDataEnabled(this))
                {
                    // The item's IsSelected property is looked up by reflection and may be null
                    // when the item's type has none.
                    result.DataItemIsSelectedProperty = item.GetType().GetRuntimeProperty("IsSelected");
                }

                // An IsEnabled, GridColumn or GridRow property on the item is bound to the
                // container's enabled state or grid placement. Items without these properties get
                // no binding.
                if (item.GetType().GetRuntimeProperty("IsEnabled") !=  null)
                {
                    var binding = new Data.Binding("IsEnabled");
                    result.SetBinding(IsEnabledProperty, binding);
                }

                if (item.GetType().GetRuntimeProperty("GridColumn") != null)
                {
                    var binding = new Data.Binding("GridColumn");
                    result.SetBinding(Grid.ColumnProperty, binding);
                }

                if (item.GetType().GetRuntimeProperty("GridRow") != null)
                {
                    var binding = new Data.Binding("GridRow");
                    result.SetBinding(Grid.RowProperty, binding);
                }
            }

            return result;
        }

        /// <inheritdoc />
        protected override void SetContainer(UIElement itemContainer, UIElement contentVisual)
        {
            // Only ListBoxItem containers receive the generated visual as content. Other element
            // types are left untouched.
            var item = itemContainer as ListBoxItem;
            if (item != null)
            {
                item.Content = contentVisual;
            }
        }

        /// <summary>
        /// Notifies the list item clicked.
        /// </summary>
        /// <param name="item">The item.</param>
        internal void NotifyListItemClicked(ListBoxItem item, MouseButton mouseButton)
        {
            // Chooses how a click changes the selection. Single selects the item. Multiple toggles
            // it. Extended toggles with Ctrl, selects a range with Shift, and otherwise replaces
            // the selection with the clicked item. Any other mode value throws before focus is
            // taken.
            switch (SelectionMode)
            {
                case SelectionMode.Single:
                    {
                        SelectOne(item);
                        break;
                    }
                case SelectionMode.Multiple:
                    {
                        MakeToggleSelection(item);
                        break;
                    }
                case SelectionMode.Extended:
                    {
                        if (Keyboard.IsControlPressed)
                        {
                            MakeToggleSelection(item);
                        }
                        else if (Keyboard.IsShiftPressed)
                        {
                            MakeShiftSelection(item);
                        }
                        else
                        {
                            UnselectAll();
                            SelectOne(item);
                        }
                    }

                    break;
                default:
                    throw new InvalidOperationException("Wrong Selection Mode");
            }

            // Focus moves to the list box after every handled click, so keyboard navigation
            // continues from here.
            Focus();
        }

        /// <summary>
        /// Makes the shift selection.
        /// </summary>
        /// <param name="item">The item.</param>
        private void MakeShiftSelection(ListBoxItem item)
        {
            // The range anchor is the first entry in the selected list. When nothing is selected
            // it is item 0.
            ItemsControl.ItemInfo boundaryItem = null;

            if (_selectedItems.Count > 0)
            {
                boundaryItem = _selectedItems.First();
            }
            else
            {
                if (Items.Count > 0)
                {
                    boundaryItem = new ItemsControl.ItemInfo(Items[0], null, 0);
                }
            }

            var currentIndex = IndexFromContainer(item);
            var boundaryIndex = boundaryItem.Index;

            // The two ends are ordered so currentIndex is the low end and boundaryIndex the high
            // end. Example: anchor 6 and click on 2 give the range 2..6.
            if (currentIndex > boundaryIndex)
            {
                var temp = currentIndex;
                currentIndex = boundaryIndex;
                boundaryIndex = temp;
            }

            // Selected entries outside the range are deselected through their containers. The loop
            // index steps back after each deselection so the same position is examined again.
            for (var selectedIndex = 0; selectedIndex < _selectedItems.Count; selectedIndex++)
            {
                var selectedItem = _selectedItems[selectedIndex];
                if (selectedItem.Index < currentIndex || boundaryIndex < selectedItem.Index)
                {
                    var selectedContainer = selectedItem.Container as ListBoxItem;
                    if (selectedContainer != null)
                    {
                        selectedContainer.IsSelected = false;
                        selectedIndex--;
                    }
                }
            }

            // The loop begins at 0 but skips indices below the low end, so only the containers in
            // the range are selected. Rows without a ListBoxItem container are passed over.
            for (var index = 0; index <= boundaryIndex; ++index)
            {
                if (index < currentIndex)
                {
                    continue;
                }

                var currentItem = ItemInfoFromIndex(index).Container as ListBoxItem;
                if (currentItem != null)
                {
                    currentItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Selects the item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void SelectOne(ListBoxItem item)
        {
            // An unselected item is selected, and the select sound plays. An item that is already
            // selected is deselected only while Ctrl is held, so a plain click on it keeps it
            // selected.
            if (!item.IsSelected)
            {
                item.SetValue(IsSelectedProperty, true);
                if (SoundManager.GetIsSoundEnabled(this))
                {
                    SoundManager.Instance.PlaySoundSource(this, SoundType.ListBoxSelect);
                }
            }
            else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                item.SetValue(IsSelectedProperty, false);
            }
        }

        /// <summary>
        /// Switches the current selection.
        /// </summary>
        /// <param name="item">The item.</param>
        private void MakeToggleSelection(ListBoxItem item)
        {
            // The select sound plays only when the item becomes selected, not when it is cleared.
            var newState = !item.IsSelected;
            var isSoundEnabled = SoundManager.GetIsSoundEnabled(this);
            if (newState && isSoundEnabled)
            {
                SoundManager.Instance.PlaySoundSource(this, SoundType.ListBoxSelect);
            }

            item.SetValue(IsSelectedProperty, newState);
        }

        /// <inheritdoc />
        protected override void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnItemsSourceChanged(e);
            // A new source makes the old selection meaningless, so the selected list is emptied
            // and the public selection properties are refreshed.
            _selectedItems.Clear();
            UpdatePublicSelectionProperties();
        }

        /// <summary>
        /// Unselects all.
        /// </summary>
        public void UnselectAll()
        {
            IsSelectionActive = true;
            // A copy is taken so the loop and the event's removed list still hold the old
            // selection after the list is cleared below.
            var unselected = new List<ItemsControl.ItemInfo>(_selectedItems);
            foreach (var itemInfo in unselected)
            {
                var item = itemInfo.Container as ListBoxItem;
                if (item != null)
                {
                    item.IsSelected = false;
                }
            }

            _selectedItems.Clear();
            UpdatePublicSelectionProperties();
            // The selection-active flag is set only for the duration of the bulk deselection. One
            // SelectionChanged event then reports every removed item and no added ones.
            IsSelectionActive = false;

            var args = new SelectionChangedEventArgs(unselected,
                new List<ItemsControl.ItemInfo>(),
                this);
            OnSelectionChanged(args);
        }

        /// <summary>
        /// With virtualization on, an item whose index lies outside the window causes the window to
        /// be rebuilt around it. An item missing from Items returns without scrolling. Items inside
        /// the window, or any item when virtualization is off, go through the normal
        /// bring-into-view path.
        /// </summary>
        public void ScrollIntoView(object item)
        {
            if (GetEnableVirtualization(this))
            {
                var index = Items.IndexOf(item);
                if (index == -1)
                {
                    return;
                }

                if (firstDataRowIndex > index)
                {
                    MoveToIndex(index);
                    return;
                }
                else if (index > lastDataRowIndex)
                {
                    MoveToIndex(index);
                    return;
                }
            }

            BringItemIntoView(item);
        }

        #endregion // VirtualizedListBox

        #region BringIntoView

        /// <summary>
        /// Called when [request bring into view].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RequestBringIntoViewEventArgs"/> instance containing the event data.</param>
        private static void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Only events whose sender is a ListBox are acted on. The target is passed on as a
            // UIElement, or as null when it is not one.
            var listBox = sender as ListBox;
            if (listBox != null)
            {
                var targetVisual = e.TargetObject as UIElement;
                listBox.BringTargetIntoView(targetVisual);
            }
        }

        /// <summary>
        /// Brings the target into view.
        /// </summary>
        /// <param name="targetObject">The target object.</param>
        private void BringTargetIntoView(UIElement targetObject)
        {
            // Nothing happens until the template's scroll viewer has been found.
            if (dataScrollViewer != null)
            {
                if (GetEnableVirtualization(this))
                {
                    // The target is located among the host's children. A target inside the window
                    // is scrolled normally, and one outside rebuilds the window around it. A target
                    // that is not among them (a nested element, or none) is scrolled normally.
                    var index = targetObject != null ? ItemsHost.Children.IndexOf(targetObject) : -1;

                    // An index of -1 fails both tests, so a target that is not a host child falls
                    // through to ordinary scrolling.
                    if (index != -1 && index < firstDataRowIndex)
                    {
                        MoveToIndex(index);
                        return;
                    }

                    if (index > lastDataRowIndex)
                    {
                        MoveToIndex(index);
                        return;
                    }

                    BringTargetIntoView(targetObject, dataScrollViewer);
                }
                else
                {
                    BringTargetIntoView(targetObject, dataScrollViewer);
                }
            }
        }

        /// <summary>
        /// Moves to index.
        /// </summary>
        /// <param name="index">The index.</param>
        private void MoveToIndex(int index)
        {
            // Rebuilds the window so it covers the requested index. Every row of the old window is
            // reset, then a new span of cacheMaxItems + 1 rows is chosen, and each row in it is
            // filled from Items. virtualizedCount restarts at 0 before the refill.
            var rowIndex = firstDataRowIndex;
            // Drops every container of the current window before building a new window.
            while (rowIndex <= lastDataRowIndex)
            {
                ResetItem(rowIndex);
                rowIndex++;
            }

            firstDataRowIndex = index;
            var cacheMaxItems = GetVirtualizedCacheMaxItems(this);
            // Example: cache 50 with 200 items and index 30 gives the window 30..80.
            lastDataRowIndex = index + cacheMaxItems;
            // When the span would run past the last item, the window is instead made to end at the
            // index. Example: with 200 items, index 180 gives 131..180. With 40 items, index 20
            // gives -29, which is clamped to 0, so the window is 0..20.
            if (lastDataRowIndex > Items.Count - 1)
            {
                lastDataRowIndex = firstDataRowIndex;
                firstDataRowIndex = firstDataRowIndex - cacheMaxItems + 1;
                if (firstDataRowIndex < 0)
                {
                    firstDataRowIndex = 0;
                }
            }

            virtualizedCount = 0;

            rowIndex = firstDataRowIndex;
            while (rowIndex <= lastDataRowIndex)
            {
                SetItem(rowIndex, Items[rowIndex]);
                rowIndex++;
            }
        }

        #endregion

        /// <inheritdoc />
        protected override void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnSelectedItemChanged(e);
            // Scrolling is requested only when the selected item really changed, so re-setting the
            // same value does not move the view.
            if (e.NewValue != e.OldValue)
            {
                ScrollIntoView(e.NewValue);
            }
        }

        /// <inheritdoc />
        internal override void OnSelectedIndexChanged(ItemsControl.ItemInfo itemInfo)
        {
            base.OnSelectedIndexChanged(itemInfo);
            // The window is checked first, so it can slide toward a newly selected row near its
            // end before that row is scrolled into view.
            CheckVirtualizedData();

            if (itemInfo != null)
            {
                ScrollIntoView(itemInfo.Item);
            }
        }
    }
}
