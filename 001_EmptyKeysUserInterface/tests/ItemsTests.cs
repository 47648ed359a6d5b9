using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    /// <summary>
    /// Items controls, selection, scrolling, popups and tooltips.
    /// </summary>
    public class ItemsTests
    {
        /// <summary>
        /// Measures and arranges an element at the origin at the given size, without any root, for
        /// tests that need no input.
        /// </summary>
        private static void Layout(UIElement element, float width, float height)
        {
            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
        }

        /// <summary>
        /// Item i is the letter 'a' + i % 26 followed by i, so 0 gives "a0", 2 gives "c2" and 27
        /// gives "b27"; every item is a distinct string.
        /// </summary>
        private static ObservableCollection<string> Letters(int count)
        {
            return new ObservableCollection<string>(Enumerable.Range(0, count).Select(i => ((char)('a' + (i % 26))).ToString() + i));
        }

        /// <summary>
        /// Under virtualization an unrealized slot is null, so the result is null for items outside
        /// the window.
        /// </summary>
        private static ListBoxItem Container(ListBox listBox, int index)
        {
            return (ListBoxItem)listBox.ItemsHost.Children[index];
        }

        private StandInInputDevice device;
        private UIRoot root;

        private void Start()
        {
            // Only the device is set here; the root comes from Show.
            this.device = (StandInInputDevice)TestSetup.Engine().InputDevice;
        }

        private void Show(UIElement content)
        {
            this.root = new UIRoot { Content = content };
            this.root.UpdateLayout(0);
        }

        /// <summary>
        /// 100 items in a list 200 high with virtualization turned on, so only part of the items
        /// get containers.
        /// </summary>
        private ListBox ShowVirtualizedList()
        {
            this.Start();
            var listBox = new ListBox { Height = 200 };
            ListBox.SetEnableVirtualization(listBox, true);
            listBox.ItemsSource = Letters(100);
            this.Show(listBox);
            return listBox;
        }

        private void ClickAndLayout(UIElement element, params KeyCode[] modifiers)
        {
            // The layout pass after the click lets container selection states and positions catch
            // up before the test asserts on them.
            TestSetup.Click(this.root, element, modifiers);
            this.root.UpdateLayout(10);
        }

        private void KeyAndLayout(KeyCode key)
        {
            TestSetup.Key(this.root, key);
            this.root.UpdateLayout(10);
        }

        private static object[] Selected(ListBox listBox)
        {
            // Returns items in the order of SelectedItems, which these tests check against the
            // order of the clicks.
            return listBox.SelectedItems.Cast<object>().ToArray();
        }

        [Fact]
        public void ListBoxSelectsByClicksInEachMode()
        {
            this.Start();
            var listBox = new ListBox { ItemsSource = Letters(4) };
            this.Show(listBox);

            this.ClickAndLayout(Container(listBox, 0));
            // In the default mode a plain click on 2 replaces the selection of 0.
            this.ClickAndLayout(Container(listBox, 2));
            Assert.Equal(2, listBox.SelectedIndex);
            Assert.Equal("c2", listBox.SelectedItem);
            Assert.False(Container(listBox, 0).IsSelected);
            Assert.Equal(new object[] { "c2" }, Selected(listBox));
            // A Ctrl+click on the selected item clears it, leaving SelectedIndex at -1.
            this.ClickAndLayout(Container(listBox, 2), KeyCode.LeftControl);
            Assert.Empty(Selected(listBox));
            Assert.Equal(-1, listBox.SelectedIndex);

            listBox.SelectionMode = SelectionMode.Multiple;
            this.ClickAndLayout(Container(listBox, 2));
            // In Multiple mode a plain click toggles an item, and the selection keeps the click
            // order: c2, then a0.
            this.ClickAndLayout(Container(listBox, 0));
            Assert.Equal(new object[] { "c2", "a0" }, Selected(listBox));
            this.ClickAndLayout(Container(listBox, 2));
            Assert.Equal(new object[] { "a0" }, Selected(listBox));
            // After c2 is toggled off, a0 is the only item left, so the index is 0.
            Assert.Equal(0, listBox.SelectedIndex);

            // Extended: a plain click replaces the selection, Shift adds the range from the first
            // selected item, Ctrl toggles one.
            listBox.SelectionMode = SelectionMode.Extended;
            this.ClickAndLayout(Container(listBox, 1));
            Assert.Equal(new object[] { "b1" }, Selected(listBox));
            // From b1, Shift+clicking d3 selects b1, c2 and d3.
            this.ClickAndLayout(Container(listBox, 3), KeyCode.LeftShift);
            Assert.Equal(new object[] { "b1", "c2", "d3" }, Selected(listBox));
            this.ClickAndLayout(Container(listBox, 2), KeyCode.LeftControl);
            Assert.Equal(new object[] { "b1", "d3" }, Selected(listBox));
            Assert.False(Container(listBox, 0).IsSelected);
        }

        [Fact]
        public void ListBoxKeysStopAtTheEndAndJumpRowsInUniformGrid()
        {
            this.Start();
            var listBox = new ListBox { ItemsSource = Letters(3) };
            this.Show(listBox);
            this.ClickAndLayout(Container(listBox, 1));
            // Down moves from 1 to 2 and moves the selection state onto the new container.
            this.KeyAndLayout(KeyCode.Down);
            Assert.Equal(2, listBox.SelectedIndex);
            Assert.True(Container(listBox, 2).IsSelected);
            Assert.False(Container(listBox, 1).IsSelected);
            // 2 is the last of the 3 items, so Down keeps it.
            this.KeyAndLayout(KeyCode.Down);
            Assert.Equal(2, listBox.SelectedIndex);

            var grid = new ListBox
            {
                Template = new ControlTemplate(typeof(ListBox), p => new UniformGrid { Columns = 4, IsItemsHost = true }),
                ItemsSource = Letters(10),
            };
            this.Show(grid);
            Assert.IsType<UniformGrid>(grid.ItemsHost);
            this.ClickAndLayout(Container(grid, 6));
            // Up from 6 moves one row back, 6 - 4 = 2.
            this.KeyAndLayout(KeyCode.Up);
            Assert.Equal(2, grid.SelectedIndex);

            // From 6 no full row is left below with 10 items.
            this.ClickAndLayout(Container(grid, 6));
            this.KeyAndLayout(KeyCode.Down);
            Assert.Equal(6, grid.SelectedIndex);
        }

        [Fact]
        public void UniformGridPutsChildrenInEqualCells()
        {
            TestSetup.Engine();
            var grid = new UniformGrid { Columns = 4 };
            for (int i = 0; i < 6; i++)
            {
                // Children are 10 to 15 wide and 5 high.
                grid.Children.Add(new Canvas { MinWidth = 10 + i, MinHeight = 5 });
            }

            grid.Measure(new Size(400, 200));
            // Every cell takes the largest child size, 15 by 5. Six children in 4 columns need 2
            // rows, so the grid wants 60 by 10.
            Assert.Equal(new Size(15 * 4, 5 * 2), grid.DesiredSize);
            grid.Arrange(new Rect(0, 0, 400, 200));
            // Arranged in 400 by 200, the 4 columns and 2 rows give cells of 100 by 100, and each
            // child fills its cell.
            Assert.Equal(new Size(100, 100), grid.Children[5].RenderSize);
        }

        [Fact]
        public void ListBoxVirtualizationKeepsNoContainerPastThe51stSlidesAtTheEndAndJumpsBack()
        {
            ListBox listBox = this.ShowVirtualizedList();

            var children = listBox.ItemsHost.Children;
            Assert.Equal(100, children.Count);
            // The window starts at items 0 to 50, 51 containers in all.
            Assert.NotNull(children[50]);
            Assert.Null(children[51]);
            Assert.Null(children[99]);

            // A wheel turn at the end of the extent slides the window by one.
            var viewer = (ScrollViewer)StyleHelper.FindNameInTemplateContent(listBox, "PART_DataScrollViewer", listBox.Template);
            viewer.ScrollToVerticalOffset(viewer.ExtentHeight);
            TestSetup.MoveTo(this.root, listBox);
            // One wheel notch down, past the end of the extent.
            this.device.MouseState.ScrollWheelValue -= 120;
            this.root.UpdateInput(10);
            // The window now covers items 1 to 51.
            Assert.Null(children[0]);
            Assert.NotNull(children[51]);
            Assert.Null(children[52]);

            // Slid on to 40..90, a jump back to the first item keeps none of the old window.
            for (int i = 0; i < 39; i++)
            {
                // 39 more notches slide the window to 40..90, since 1 + 39 = 40 and 40 + 50 = 90.
                this.device.MouseState.ScrollWheelValue -= 120;
                this.root.UpdateInput(10);
            }

            Assert.NotNull(children[90]);
            listBox.ScrollIntoView("a0");
            int[] realized = Enumerable.Range(0, 100).Where(i => children[i] != null).ToArray();
            Assert.Equal(Enumerable.Range(0, 51), realized);
        }

        [Fact]
        public void AClickInAListInsideAVirtualizedListKeepsItsWindow()
        {
            this.Start();
            var inner = new ListBox { ItemsSource = Letters(3) };
            var items = new ObservableCollection<object>(Letters(99));
            // The inner list is item 0 of the outer virtualized list's 100 items.
            items.Insert(0, inner);
            var listBox = new ListBox { Height = 200, ItemsSource = items };
            ListBox.SetEnableVirtualization(listBox, true);
            this.Show(listBox);

            this.ClickAndLayout(Container(inner, 1));
            Assert.Equal(1, inner.SelectedIndex);
            Assert.Same(inner, Container(listBox, 0).Content);
            // Slot 50 is still realized, so the click did not move the outer window off 0..50.
            Assert.NotNull(listBox.ItemsHost.Children[50]);
        }

        [Fact]
        public void ListBoxContainersRealizedLaterShowTheSelection()
        {
            ListBox listBox = this.ShowVirtualizedList();
            // Item 0 is selected while its container exists.
            this.ClickAndLayout(Container(listBox, 0));

            // A wheel turn at the end drops item 0's container, one at the top makes a new one.
            var viewer = (ScrollViewer)StyleHelper.FindNameInTemplateContent(listBox, "PART_DataScrollViewer", listBox.Template);
            foreach (float offset in new[] { viewer.ExtentHeight, 0 })
            {
                viewer.ScrollToVerticalOffset(offset);
                this.device.MouseState.ScrollWheelValue -= 120;
                this.root.UpdateInput(10);
            }

            // The container made again for item 0 shows that it is selected.
            Assert.True(Container(listBox, 0).IsSelected);
            // Setting the index to 80 gives item 80 a container, and that container shows it is
            // selected.
            listBox.SelectedIndex = 80;
            Assert.True(Container(listBox, 80).IsSelected);
        }

        [Fact]
        public void ItemsFollowTheSourceAndSelectionFollowsItsItem()
        {
            TestSetup.Engine();
            var source = Letters(3);
            var listBox = new ListBox { ItemsSource = source };
            Layout(listBox, 200, 200);
            listBox.SelectedIndex = 1;

            // The insert shifts b1 from index 1 to 2; the selection follows the item, not the
            // index.
            source.Insert(0, "new");
            Assert.Equal(4, listBox.ItemsHost.Children.Count);
            Assert.Equal("new", listBox.ItemsHost.Children[0].DataContext);
            Assert.Equal(2, listBox.SelectedIndex);
            Assert.Equal("b1", listBox.SelectedItem);

            // The source is now new, a0, b1, c2, so index 2 removes b1 itself and the selection
            // clears.
            source.RemoveAt(2);
            Assert.Equal(3, listBox.Items.Count);
            Assert.Equal(-1, listBox.SelectedIndex);
            Assert.Null(listBox.SelectedItem);
        }

        [Fact]
        public void ScrollViewerScrollsByWheelClampedToTheExtent()
        {
            this.Start();
            var panel = new StackPanel();
            for (int i = 0; i < 10; i++)
            {
                // Ten rows of 30 give the 300 extent against a 100-high viewport.
                panel.Children.Add(new Canvas { Height = 30 });
            }

            var viewer = new ScrollViewer { Content = panel, Height = 100 };
            int changes = 0;
            int commands = 0;
            viewer.ScrollChanged += (s, e) => changes++;
            viewer.ScrollCommandInvoked += (s, e) => commands++;
            this.Show(viewer);
            Assert.Equal(300f, viewer.ExtentHeight);
            Assert.Equal(100f, viewer.ViewportHeight);

            // One notch down scrolls three lines.
            TestSetup.MoveTo(this.root, viewer);
            this.device.MouseState.ScrollWheelValue -= 120;
            this.root.UpdateInput(10);
            // One notch of -120 scrolls three line deltas.
            Assert.Equal(3 * ScrollViewer.scrollLineDelta, viewer.VerticalOffset);

            // Moving the scroll bar scrolls too; a use of its buttons counts as a scroll command.
            var bar = (ScrollBar)StyleHelper.FindNameInTemplateContent(viewer, "PART_VerticalScrollBar", viewer.Template);
            Assert.Equal(Visibility.Visible, bar.Visibility);
            // The maximum is the extent minus the viewport, 300 - 100 = 200.
            Assert.Equal(200f, bar.Maximum);
            bar.Value = 100;
            Assert.Equal(100f, viewer.VerticalOffset);
            this.ClickAndLayout(StyleHelper.FindNameInTemplateContent(bar, "PART_LineIncrease", bar.Template));
            // A line-increase click adds one line delta to 100 and counts as one scroll command.
            Assert.Equal(100f + ScrollViewer.scrollLineDelta, viewer.VerticalOffset);
            Assert.Equal(1, commands);

            viewer.ScrollToVerticalOffset(500);
            // Offsets are clamped to the range 0 to 200 on both ends.
            Assert.Equal(200f, viewer.VerticalOffset);
            viewer.ScrollToVerticalOffset(-5);
            Assert.Equal(0f, viewer.VerticalOffset);
            // The wheel, the bar value, the line button and the clamped scrolls each change the
            // offset, so at least 4 changes are seen.
            Assert.True(changes >= 4);
        }

        [Fact]
        public void ScrollBarLineButtonAndThumbSlideAVirtualizedListAtTheEnd()
        {
            ListBox listBox = this.ShowVirtualizedList();
            var viewer = (ScrollViewer)StyleHelper.FindNameInTemplateContent(listBox, "PART_DataScrollViewer", listBox.Template);
            viewer.ScrollToVerticalOffset(viewer.ExtentHeight);
            this.root.UpdateLayout(10);

            // At the end the bar cannot move, yet each use slides the window by one.
            var bar = (ScrollBar)StyleHelper.FindNameInTemplateContent(viewer, "PART_VerticalScrollBar", viewer.Template);
            // Item 0 to 50 start realized; this click slides the window to 1..51.
            this.ClickAndLayout(StyleHelper.FindNameInTemplateContent(bar, "PART_LineIncrease", bar.Template));
            Thumb thumb = ((Track)StyleHelper.FindNameInTemplateContent(bar, "PART_Track", bar.Template)).Thumb;
            TestSetup.MoveTo(this.root, thumb);
            this.device.MouseState.IsLeftButtonPressed = true;
            this.root.UpdateInput(10);
            // Dragging the thumb down by 0.05 of the 600-high viewport (30 units) slides the
            // window by one more, to 2..52.
            this.device.MouseState.NormalizedY += 0.05f;
            this.root.UpdateInput(10);
            this.device.MouseState.IsLeftButtonPressed = false;
            this.root.UpdateInput(10);
            int[] realized = Enumerable.Range(0, 100).Where(i => listBox.ItemsHost.Children[i] != null).ToArray();
            Assert.Equal(new[] { 2, 52 }, new[] { realized.First(), realized.Last() });
        }

        [Fact]
        public void TheWheelScrollsTheInnermostViewerThatCanScroll()
        {
            this.Start();
            // Thirty items in a list 100 high can scroll, so the wheel stops at its inner viewer.
            var list = new ListBox { ItemsSource = Letters(30), Height = 100 };
            var panel = new StackPanel();
            panel.Children.Add(list);
            panel.Children.Add(new Canvas { Height = 400 });
            var page = new ScrollViewer { Content = panel, Height = 200 };
            this.Show(page);
            var inner = (ScrollViewer)StyleHelper.FindNameInTemplateContent(list, "PART_DataScrollViewer", list.Template);
            TestSetup.MoveTo(this.root, list);
            this.device.MouseState.ScrollWheelValue -= 120;
            this.root.UpdateInput(10);
            Assert.Equal(3 * ScrollViewer.scrollLineDelta, inner.VerticalOffset);
            Assert.Equal(0f, page.VerticalOffset);

            // A list that fits lets the wheel on to the page.
            list.ItemsSource = Letters(2);
            this.root.UpdateLayout(10);
            this.device.MouseState.ScrollWheelValue -= 120;
            this.root.UpdateInput(10);
            Assert.Equal(3 * ScrollViewer.scrollLineDelta, page.VerticalOffset);
        }

        [Fact]
        public void PressingAWindowActivatesItAndDraggingItsTitleMovesIt()
        {
            this.Start();
            this.Show(new Canvas { Background = null });
            var first = new Window { Title = "1", Width = 100, Height = 80, Left = 10, Top = 10 };
            var second = new Window { Title = "2", Width = 100, Height = 80, Left = 300, Top = 10, CanResize = true };
            foreach (var window in new[] { first, second })
            {
                // Each window gets the root as parent and is added to root.Windows, so it takes
                // part in layout and hit testing.
                window.Parent = this.root;
                this.root.Windows.Add(window);
            }

            this.root.UpdateLayout(0);
            this.ClickAndLayout(first);
            // A click on a window activates it, and activating the other one deactivates the
            // first.
            Assert.True(first.IsActive);
            this.ClickAndLayout(second);
            Assert.True(second.IsActive);
            Assert.False(first.IsActive);

            UIElement title = StyleHelper.FindNameInTemplateContent(second, "PART_WindowTitle", second.Template);
            TestSetup.MoveTo(this.root, title);
            this.device.MouseState.IsLeftButtonPressed = true;
            this.root.UpdateInput(10);
            // 30/800 of the normalized width is 30 units, so Left goes from 300 to 330 while Top
            // stays 10.
            this.device.MouseState.NormalizedX += 30f / 800;
            this.root.UpdateInput(10);
            this.device.MouseState.IsLeftButtonPressed = false;
            this.root.UpdateInput(10);
            Assert.Equal(330f, second.Left);
            Assert.Equal(10f, second.Top);

            // Its right edge resizes it.
            this.root.UpdateLayout(10);
            // The pointer is placed 2 units inside the right edge of the window as it now sits.
            this.device.MouseState.NormalizedX = (second.VisualPosition.X + second.RenderSize.Width - 2) / 800;
            this.device.MouseState.IsLeftButtonPressed = true;
            this.root.UpdateInput(10);
            this.device.MouseState.NormalizedX += 20f / 800;
            this.root.UpdateInput(10);
            this.device.MouseState.IsLeftButtonPressed = false;
            this.root.UpdateInput(10);
            // Dragging 20 to the right widens it from 100 to 120 and leaves Left at 330.
            Assert.Equal(120f, second.Width, 3);
            Assert.Equal(330f, second.Left);
        }

        [Fact]
        public void PopupBottomPlacementUsesItsArrangedHeight()
        {
            TestSetup.Engine();
            var popup = new Popup { VerticalOffset = 5, Child = new Canvas { Width = 10, Height = 10 } };
            var target = new Grid { Width = 100, Height = 20 };
            target.Children.Add(popup);
            popup.PlacementTarget = target;
            Layout(target, 100, 20);

            popup.IsOpen = true;
            // An open popup uses the shared UIRoot.PopupWindow.
            Assert.Same(UIRoot.PopupWindow, popup.PopupWindow);
            Assert.Equal(Visibility.Visible, popup.PopupWindow.Visibility);
            // Bottom placement puts the popup at the target's arranged height of 20 plus the
            // vertical offset of 5, below the target's top.
            Assert.Equal(25f + target.VisualPosition.Y, popup.PopupWindow.Top);

            popup.IsOpen = false;
            Assert.Equal(Visibility.Collapsed, popup.PopupWindow.Visibility);
        }

        [Fact]
        public void ToolTipOpensInANonHittablePopupSizedToItsContent()
        {
            TestSetup.Engine();
            var target = new Grid { Width = 50, Height = 20 };
            var toolTip = new ToolTip { Content = new Canvas { Width = 40, Height = 30 }, PlacementTarget = target };
            Layout(target, 50, 20);

            toolTip.IsOpen = true;
            Window window = UIRoot.PopupWindow;
            Assert.Same(toolTip, window.Content);
            // The tooltip window takes no hits.
            Assert.False(window.IsHitTestVisible);
            Layout(window, 800, 600);
            // The window is at least as large as the 40 by 30 content.
            Assert.True(window.DesiredSize.Width >= 40 && window.DesiredSize.Height >= 30);
        }

        [Fact]
        public void ComboBoxOpensUpwardNearTheBottomAndAReleasedOrTappedItemIsSelected()
        {
            this.Start();
            var combo = new ComboBox { ItemsSource = Letters(3), Width = 100, Height = 30 };
            var canvas = new Canvas();
            // At 500 in the 600-high viewport, there is too little room below the combo box for
            // its list.
            Canvas.SetTop(combo, 500);
            canvas.Children.Add(combo);
            this.Show(canvas);

            this.ClickAndLayout(combo);
            Assert.True(combo.IsDropDownOpen);
            Assert.Equal(Visibility.Visible, UIRoot.PopupWindow.Visibility);
            var popup = (Popup)StyleHelper.FindNameInTemplateContent(combo, ComboBox.PopupTemplateName, combo.Template);
            Assert.Equal(PlacementMode.Top, popup.Placement);
            // Placed at the top, the list window sits above the combo box.
            Assert.True(UIRoot.PopupWindow.Top < 500);

            var item = (ComboBoxItem)combo.ItemsHost.Children[2];
            this.ClickAndLayout(item);
            Assert.Equal("c2", combo.SelectedItem);
            Assert.Equal("c2", combo.SelectionBoxItem);
            // The released item is selected, shown in the selection box and highlighted, and the
            // list closes.
            Assert.True(item.IsHighlighted);
            Assert.False(combo.IsDropDownOpen);
            Assert.Equal(Visibility.Collapsed, UIRoot.PopupWindow.Visibility);

            // A tap on an entry picks it and closes the list as well.
            this.ClickAndLayout(combo);
            UIElement first = combo.ItemsHost.Children[0];
            // The tap lands at the centre of the first item, converted to normalized coordinates
            // on the 800 by 600 viewport.
            this.device.TouchState.NormalizedX = (first.VisualPosition.X + (first.RenderSize.Width / 2)) / 800;
            this.device.TouchState.NormalizedY = (first.VisualPosition.Y + (first.RenderSize.Height / 2)) / 600;
            this.device.TouchState.HasGesture = true;
            this.device.TouchState.Gesture = TouchGestures.Tap;
            this.root.UpdateInput(16);
            // The gesture lasts for one update, so it is delivered once.
            this.device.TouchState.HasGesture = false;
            this.root.UpdateInput(16);
            Assert.Equal("a0", combo.SelectedItem);
            Assert.False(combo.IsDropDownOpen);
        }

        [Fact]
        public void AComboBoxNoLongerUsedCanBeCollected()
        {
            TestSetup.Engine();
            // The helper should report that the combo box, built with items by the factory, is
            // collected once no reference to it remains.
            Assert.True(TestSetup.IsCollectedOnceDropped(() => new ComboBox { ItemsSource = Letters(3) }));
        }

        [Fact]
        public void RestingOnAnOpenComboBoxWithAToolTipKeepsItsListPickable()
        {
            this.Start();
            var combo = new ComboBox { ItemsSource = Letters(3), Width = 100, Height = 30 };
            ToolTipService.SetToolTip(combo, "tip");
            var canvas = new Canvas();
            canvas.Children.Add(combo);
            this.Show(canvas);

            this.ClickAndLayout(combo);
            // The pointer rests on the open combo box for 600 of time, yet the popup window still
            // holds the list instead of the tooltip.
            this.root.UpdateLayout(600);
            Assert.True(combo.IsDropDownOpen);
            Assert.IsNotType<ToolTip>(UIRoot.PopupWindow.Content);
            this.ClickAndLayout(combo.ItemsHost.Children[2]);
            Assert.Equal("c2", combo.SelectedItem);
        }

        [Fact]
        public void DragDropMovesAnItemBeforeTheItemItIsDroppedOnUnlessTheDragIsCancelled()
        {
            this.Start();
            var source = new ObservableCollection<string> { "x" };
            var target = new ObservableCollection<string> { "a", "b", "c" };
            var from = new ListBox { ItemsSource = source, Width = 200 };
            var to = new ListBox { ItemsSource = target, Width = 200 };
            // Only the left list can start a drag, and only the right list can take a drop.
            DragDrop.SetIsDragSource(from, true);
            DragDrop.SetIsDropTarget(to, true);
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(from);
            panel.Children.Add(to);
            this.Show(panel);

            // A drag its starting handler cancels moves nothing, even when released on a target.
            foreach (bool cancelled in new[] { true, false })
            {
                // The first pass cancels the drag in DragStarting; the second lets it run.
                DragDropEventHandler starting = (s, e) => e.Cancel = cancelled;
                DragDrop.Instance.DragStarting += starting;
                try
                {
                    TestSetup.MoveTo(this.root, Container(from, 0));
                    this.device.MouseState.IsLeftButtonPressed = true;
                    this.root.UpdateInput(10);
                    Assert.Equal(!cancelled, DragDrop.Instance.IsDragDropInProgress);
                    // The release lands on item b, at index 1 of the target.
                    TestSetup.MoveTo(this.root, Container(to, 1));
                    this.device.MouseState.IsLeftButtonPressed = false;
                    this.root.UpdateInput(10);
                }
                finally
                {
                    // Removing the handler in finally keeps it from reaching the next pass or
                    // later tests, even when an assertion fails.
                    DragDrop.Instance.DragStarting -= starting;
                }

                // A cancelled drag leaves 3 items. A completed one inserts x, making 4.
                Assert.Equal(cancelled ? 3 : 4, target.Count);
            }

            Assert.False(DragDrop.Instance.IsDragDropInProgress);
            Assert.Equal(new[] { "a", "x", "b", "c" }, target);
            // A completed drop moves the item, so the source ends up empty and its container in
            // the target holds x.
            Assert.Empty(source);
            Assert.Equal("x", to.ItemsHost.Children[1].DataContext);
        }

        [Fact]
        public void TabPanelWrapsTabsIntoRowsOfTheTallestHeight()
        {
            TestSetup.Engine();
            var tabs = new TabControl
            {
                ItemsSource = new object[] { new Canvas { Width = 60, Height = 20 }, new Canvas { Width = 50, Height = 15 } },
            };
            Layout(tabs, 100, 200);
            Assert.IsType<TabPanel>(tabs.ItemsHost);
            // Two rows at the tallest tab height of 20 give 40.
            Assert.Equal(40f, tabs.ItemsHost.DesiredSize.Height);
            // The wrapped tab keeps its own 50 by 15 size.
            Assert.Equal(new Size(50, 15), tabs.ItemsHost.Children[1].RenderSize);
        }

        [Fact]
        public void TabStripPlacementChangedAfterTheFirstFrameStacksTheTabs()
        {
            this.Start();
            var tabs = new TabControl
            {
                ItemsSource = new object[] { new Canvas { Width = 30, Height = 20 }, new Canvas { Width = 40, Height = 20 } },
            };
            this.Show(tabs);

            // The placement changes after the first layout. Docked left, the two 20-high tabs
            // stack to 40, and the second tab starts at x 0.
            tabs.TabStripPlacement = Dock.Left;
            this.root.UpdateLayout(10);
            Assert.Equal(40f, tabs.ItemsHost.DesiredSize.Height);
            Assert.Equal(0f, tabs.ItemsHost.Children[1].VisualPosition.X);
        }
    }
}
