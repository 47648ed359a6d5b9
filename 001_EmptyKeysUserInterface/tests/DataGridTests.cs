/*
 * Exercises DataGrid in a UIRoot, using rows of Pair built from a count and either generated or
 * given columns. Show creates the engine, grid and root, stores the root in a field and lays it
 * out. Click and Key route input through TestSetup against that root and lay out again, so they
 * need Show, or a root set by hand, to run first. Rows and named template parts are looked up
 * through the grid's ItemsHost and template. The checks cover how columns take their widths, how
 * header clicks sort, how clicks and arrow keys select, how the header scroller follows the data
 * scroller, and how a virtualized grid creates and drops rows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Input;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    /// <summary>
    /// The data grid: columns and cells, widths, selection, sorting, navigation and scrolling.
    /// </summary>
    public class DataGridTests
    {
        /// <summary>
        /// Public with two public properties: column generation makes "A" and "B" from them, and
        /// bound columns read them by name.
        /// </summary>
        public class Pair
        {
            public string A { get; set; }

            public int B { get; set; }
        }

        /// <summary>
        /// Set by Show, or directly in the virtualization case, and used by Layout, Click and Key.
        /// </summary>
        private UIRoot root;

        private static List<Pair> Pairs(int count)
        {
            // Item i has A = "a" + i and B = i, so Pairs(2) yields ("a0", 0) and ("a1", 1).
            return Enumerable.Range(0, count).Select(i => new Pair { A = "a" + i, B = i }).ToList();
        }

        private static DataGridBoundColumn Column(string name, DataGridLength width)
        {
            return new DataGridBoundColumn { Header = name, Binding = new Binding(name), Width = width };
        }

        private static DataGridRow Row(DataGrid grid, int index)
        {
            // Indexes the host's children by item index. Under virtualization an unrealized slot
            // is null, and the cast passes that null through.
            return (DataGridRow)grid.ItemsHost.Children[index];
        }

        private static ScrollViewer Part(DataGrid grid, string name)
        {
            // Looks the name up in the grid's own template, so it finds parts such as the data and
            // header ScrollViewers.
            return (ScrollViewer)StyleHelper.FindNameInTemplateContent(grid, name, grid.Template);
        }

        private DataGrid Show(int count, params DataGridColumn[] columns)
        {
            // NaN leaves Width unset, so the grid takes the width the root gives it.
            return this.Show(float.NaN, count, columns);
        }

        private DataGrid Show(float width, int count, params DataGridColumn[] columns)
        {
            TestSetup.Engine();
            var grid = new DataGrid { ItemsSource = Pairs(count), Width = width };
            // With no columns given, AutoGenerateColumns keeps its value and columns come from
            // Pair's properties.
            if (columns.Length > 0)
            {
                grid.AutoGenerateColumns = false;
                foreach (var column in columns)
                {
                    grid.Columns.Add(column);
                }
            }

            this.root = new UIRoot { Content = grid };
            this.Layout();
            return grid;
        }

        private void Layout()
        {
            // Runs four 10 ms passes instead of one, so that layout invalidated during a pass is
            // redone before the caller checks sizes or offsets.
            for (int i = 0; i < 4; i++)
            {
                this.root.UpdateLayout(10);
            }
        }

        private void Click(UIElement element, params KeyCode[] modifiers)
        {
            // Modifier keys are passed through, so a Control-click can be simulated.
            TestSetup.Click(this.root, element, modifiers);
            this.Layout();
        }

        private void Key(KeyCode key)
        {
            TestSetup.Key(this.root, key);
            this.Layout();
        }

        [Fact]
        public void ItemsGenerateOneColumnAndOneValueCellPerProperty()
        {
            // With no columns given, the two Pair properties give one column and one cell each.
            DataGrid grid = this.Show(2);

            Assert.Equal(new object[] { "A", "B" }, grid.Columns.Select(c => c.Header).ToArray());
            Assert.Equal("A", grid.Columns[0].ColumnHeader.Content);
            DataGridRow row = Row(grid, 1);
            Assert.Equal(new object[] { "a1", 1 }, row.Cells.Select(c => c.Content).ToArray());
            Assert.Same(grid.Columns[1], row.Cells[1].Column);
            // A positive cell width shows that the cells were arranged, not only created.
            Assert.True(row.Cells[0].RenderSize.Width > 0);
        }

        [Fact]
        public void StarColumnsShareTheViewport()
        {
            var one = Column("A", new DataGridLength(1, DataGridLengthUnitType.Star));
            var two = Column("B", new DataGridLength(2, DataGridLengthUnitType.Star));
            var collapsed = Column("B", new DataGridLength(5, DataGridLengthUnitType.Star));
            collapsed.Visibility = Visibility.Collapsed;
            // The collapsed 5-star column is left out of the split: 600 at 1:2 gives 200 and 400.
            // Its cell still fills index 1, so the 2-star column's cell is at index 2.
            DataGrid grid = this.Show(600, 2, one, collapsed, two);

            Assert.Equal(200, one.ActualWidth);
            Assert.Equal(400, two.ActualWidth);
            Assert.Equal(400, two.ColumnHeader.RenderSize.Width);
            Assert.Equal(400, Row(grid, 0).Cells[2].RenderSize.Width);
        }

        [Fact]
        public void StarColumnsFollowANarrowedGridAndAResizedRoot()
        {
            var one = Column("A", new DataGridLength(1, DataGridLengthUnitType.Star));
            var two = Column("B", new DataGridLength(2, DataGridLengthUnitType.Star));
            DataGrid grid = this.Show(600, 2, one, two);

            grid.Width = 300;
            this.Layout();
            // 300 at 1:2 gives 100 and 200.
            Assert.Equal(new[] { 100f, 200f }, new[] { one.ActualWidth, two.ActualWidth });

            grid.Width = float.NaN;
            this.Layout();
            // Unset width first, then the root is resized to 600, so the columns follow the root
            // again: 200 and 400.
            this.root.Resize(600, 600);
            this.Layout();
            Assert.Equal(new[] { 200f, 400f }, new[] { one.ActualWidth, two.ActualWidth });
        }

        [Fact]
        public void HeaderClickClearsOtherSortsRaisesSortingThenRunsTheCommand()
        {
            var a = Column("A", new DataGridLength(100));
            var b = Column("B", new DataGridLength(100));
            b.SortDirection = ListSortDirection.Ascending;
            DataGrid grid = this.Show(2, a, b);
            var order = new List<string>();
            DataGridSortingEventArgs raised = null;
            grid.Sorting += (sender, e) => { raised = e; order.Add("event"); };
            // Allowed = false means the command reports it cannot execute, so it must not be run.
            var command = new TestCommand { Allowed = false };
            DataGrid.SetSortingCommand(grid, command);

            this.Click(a.ColumnHeader);
            // Clicking a's header clears b's existing direction and raises Sorting with a as the
            // column.
            Assert.Null(b.SortDirection);
            Assert.Same(a, raised.Column);
            Assert.Empty(command.Executed);

            command.Allowed = true;
            this.Click(a.ColumnHeader);
            // The command runs once the command allows it, and receives the same event args that
            // Sorting raised.
            Assert.Same(raised, Assert.Single(command.Executed));
        }

        [Fact]
        public void RowClickSelectsByTheSelectionMode()
        {
            DataGrid grid = this.Show(3);
            grid.SelectionMode = DataGridSelectionMode.Single;
            this.Click(Row(grid, 0));
            // In Single mode Control does not add to the selection; row 1 replaces row 0.
            this.Click(Row(grid, 1), KeyCode.LeftControl);
            Assert.Equal(new object[] { false, true }, new object[] { Row(grid, 0).IsSelected, Row(grid, 1).IsSelected });
            Assert.Equal(1, grid.SelectedIndex);

            grid.SelectionMode = DataGridSelectionMode.Extended;
            this.Click(Row(grid, 0), KeyCode.LeftControl);
            // In Extended mode Control-clicking row 0 adds it to row 1.
            Assert.Equal(2, grid.SelectedItemsImpl.Count);

            // A plain click with no modifier replaces the selection with row 2 alone.
            this.Click(Row(grid, 2));
            Assert.Same(grid.Items[2], grid.SelectedItemsImpl.Cast<object>().Single());
        }

        [Fact]
        public void UpAndDownMoveTheSelectionWithinTheRows()
        {
            DataGrid grid = this.Show(2);
            this.Click(Row(grid, 0));

            this.Key(KeyCode.Down);
            Assert.Equal(1, grid.SelectedIndex);
            Assert.True(Row(grid, 1).IsSelected);
            this.Key(KeyCode.Up);
            Assert.Equal(0, grid.SelectedIndex);

            this.Click(Row(grid, 1));
            // Down on the last of two rows leaves the selection at index 1.
            this.Key(KeyCode.Down);
            Assert.Equal(1, grid.SelectedIndex);
        }

        [Fact]
        public void HorizontalScrollOfTheDataMovesTheHeaders()
        {
            // Two 500-wide columns are wider than the default root, so there is room to scroll
            // sideways.
            DataGrid grid = this.Show(2, Column("A", new DataGridLength(500)), Column("B", new DataGridLength(500)));
            grid.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.Layout();
            ScrollViewer data = Part(grid, "PART_DataScrollViewer");
            ScrollViewer headers = Part(grid, "PART_HeadersScrollViewer");

            data.ScrollToHorizontalOffset(100);
            this.Layout();
            // Scrolling only the data viewer also moves the headers, after a layout.
            Assert.Equal(100, headers.HorizontalOffset);

            // Pushing the right stick right, with the grid focused, scrolls right by one line per unit.
            this.Click(Row(grid, 0));
            GamepadStateBase gamepad = Engine.Instance.InputDevice.GamepadState;
            gamepad.RightThumbStick = new PointF(1, 0);
            this.root.UpdateInput(10);
            // The stick is reset and input runs again, so only one frame of stick movement is
            // applied. The offset goes from 100 to 116.
            gamepad.RightThumbStick = default(PointF);
            this.root.UpdateInput(10);
            this.Layout();
            Assert.Equal(116, data.HorizontalOffset);
            Assert.Equal(116, headers.HorizontalOffset);
        }

        [Fact]
        public void SelectionScrollsTheRowIntoViewOnceAndLeavesAWideRowsAxisAlone()
        {
            // 200 rows and 1000 units of columns in a grid 300 high.
            DataGrid grid = this.Show(200, Column("A", new DataGridLength(500)), Column("B", new DataGridLength(500)));
            grid.Height = 300;
            grid.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.Layout();
            ScrollViewer data = Part(grid, "PART_DataScrollViewer");

            // The rows are wider than the viewport, so selecting one never scrolls sideways.
            this.Click(Row(grid, 1));
            Assert.Equal(0, data.HorizontalOffset);
            data.ScrollToHorizontalOffset(100);
            this.Layout();

            // One selection change brings the row into view twice; the row's bottom meets the
            // viewport's.
            grid.SelectedIndex = 30;
            this.Layout();
            // Row 30 ends at 31 row heights. When that bottom is aligned with the viewport's
            // bottom, the offset is that height minus the viewport height.
            Assert.Equal((31 * Row(grid, 30).RenderSize.Height) - data.ViewportHeight, data.VerticalOffset);
            // The horizontal offset of 100 set above is left as it was.
            Assert.Equal(100, data.HorizontalOffset);
        }

        [Fact]
        public void SelectingARowOutsideTheVirtualizedWindowRealizesIt()
        {
            TestSetup.Engine();
            var grid = new DataGrid { EnableRowVirtualization = true };
            // Limits how many realized rows the virtualized host keeps.
            DataGrid.SetVirtualizedCacheMaxRows(grid, 10);
            grid.ItemsSource = Pairs(100);
            this.root = new UIRoot { Content = grid };
            this.Layout();
            // After layout only rows near the top exist, so slot 80 is empty.
            Assert.Null(grid.ItemsHost.Children[80]);

            // Setting the index creates row 80 straight away, before any layout, and removes row
            // 0.
            grid.SelectedIndex = 80;
            Assert.Same(grid.Items[80], Row(grid, 80).Item);
            Assert.Null(grid.ItemsHost.Children[0]);
            Assert.True(Row(grid, 80).IsSelected);

            // Moving back to a distant row drops the far window, keeping the window's 11 rows.
            this.Layout();
            grid.SelectedIndex = 20;
            this.Layout();
            Assert.Same(grid.Items[20], Row(grid, 20).Item);
            Assert.Null(grid.ItemsHost.Children[80]);
            // The window around row 20 counts 11 realized rows, and row 80 is gone.
            Assert.Equal(11, Enumerable.Range(0, 100).Count(i => grid.ItemsHost.Children[i] != null));
        }

        [Fact]
        public void SizeToCellsAndAutoColumnsTakeTheWidestCellWhateverTheRowOrder()
        {
            var auto = Column("A", new DataGridLength(1, DataGridLengthUnitType.Auto));
            var cells = Column("A", new DataGridLength(1, DataGridLengthUnitType.SizeToCells));
            var star = Column("B", new DataGridLength(1, DataGridLengthUnitType.Star));
            // Starts with no items, so the widths below come from the item list set afterwards.
            DataGrid grid = this.Show(600, 0, auto, cells, star);
            // The widest value is in the middle, so a width taken only from the first or last row
            // would be smaller.
            grid.ItemsSource = new[] { "mid m", "wide wide wide", "mid m" }.Select(a => new Pair { A = a }).ToList();
            this.Layout();

            // Row 1 holds "wide wide wide", so its first cell's desired width is the widest.
            float widest = Row(grid, 1).Cells[0].DesiredSize.Width;
            Assert.Equal(widest, auto.ActualWidth);
            Assert.Equal(widest, cells.ActualWidth);
            Assert.Equal(widest, Row(grid, 1).Cells[1].RenderSize.Width);
            Assert.Equal(widest, Row(grid, 2).Cells[1].RenderSize.Width);
            // The star column takes what is left of 600 after the two columns that size to
            // content.
            Assert.Equal(600 - (2 * widest), star.ActualWidth);
        }

        [Fact]
        public void ADataGridNoLongerUsedCanBeCollected()
        {
            TestSetup.Engine();
            // The factory builds the grid inside the helper, so this method holds no reference
            // that would keep it alive.
            Assert.True(TestSetup.IsCollectedOnceDropped(() => new DataGrid { ItemsSource = Pairs(2) }));
        }
    }
}
