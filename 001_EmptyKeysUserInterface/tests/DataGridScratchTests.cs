using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class DataGridScratchTests
    {
        public class Score { public string Name { get; set; } public int Points { get; set; } }

        [Fact]
        public void Scratch()
        {
            var device = (StandInInputDevice)TestSetup.Engine().InputDevice;
            var scores = new List<Score> { new Score { Name = "Cid", Points = 7 }, new Score { Name = "Ann", Points = 12 }, new Score { Name = "Bob", Points = 3 } };
            var grid = new DataGrid { ItemsSource = scores, Width = 300, Height = 200 };
            grid.Sorting += (s, e) =>
            {
                var dir = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                e.Column.SortDirection = dir;
                var name = (string)e.Column.Header;
                var prop = typeof(Score).GetProperty(name);
                var sorted = scores.OrderBy(x => prop.GetValue(x)).ToList();
                if (dir == ListSortDirection.Descending) sorted.Reverse();
                grid.ItemsSource = sorted;
            };
            var root = new UIRoot { Content = grid };
            for (int i = 0; i < 4; i++) root.UpdateLayout(10);
            root.Draw(10);
            var header = grid.Columns[0].ColumnHeader;
            device.MouseState.NormalizedX = (header.VisualPosition.X + header.RenderSize.Width / 2) / 800;
            device.MouseState.NormalizedY = (header.VisualPosition.Y + header.RenderSize.Height / 2) / 600;
            root.UpdateInput(600);
            device.MouseState.IsLeftButtonPressed = true; root.UpdateInput(10);
            device.MouseState.IsLeftButtonPressed = false; root.UpdateInput(10);
            for (int i = 0; i < 4; i++) root.UpdateLayout(10);
            root.Draw(10);
            var rows = grid.ItemsHost.Children.Cast<DataGridRow>().ToList();
            var s2 = string.Join(",", rows.Select(r => r.Cells[0].Content + "@" + r.VisualPosition.Y + "/" + r.Cells[0].RenderSize.Width + "x" + r.RenderSize.Height));
            var hs = string.Join(",", grid.Columns.Select(c => c.Header + ":" + c.ActualWidth + ":" + c.ColumnHeader.RenderSize.Width + "@" + c.ColumnHeader.VisualPosition));
            var cells = string.Join(",", rows[0].Cells.Select(c => c.RenderSize.Width + "@" + c.VisualPosition.X));
            Assert.Equal("dbg", s2 + " | " + hs + " | " + cells + " | " + grid.Columns.Count);
        }
    }
}
