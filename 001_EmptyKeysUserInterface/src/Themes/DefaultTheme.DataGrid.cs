/*
 * Builds the default styles for the data grid, its header and cell presenters, column headers,
 * cells and rows. The grid's tree docks a header scroll viewer above a data scroll viewer whose
 * StackPanel hosts the rows. Each row's tree holds a DataGridCellsPresenter filled with the row's
 * cells. Headers and cells show their content as text through DataGridValueTemplate. Selected rows
 * are coloured by a trigger that changes the Background that DataGridBackground passes to the
 * border.
 */
using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// Default templates of the data grid, its headers, rows and cells.
    /// </summary>
    internal static partial class DefaultTheme
    {

        /// <summary>
        /// Shows any cell value as text; a new tree is made whenever the value changes.
        /// </summary>
        private static readonly DataTemplate DataGridValueTemplate = new DataTemplate(parent =>
            new TextBlock { Text = Convert.ToString(((ContentPresenter)parent).Content), Padding = new Thickness(4, 2, 4, 2) });

        /// <summary>
        /// The grid reuses ItemsBackgroundBrush and SelectedItemBrush from the items part, and
        /// column headers reuse ButtonBrush. The header presenter and the cells presenter share one
        /// horizontal host tree.
        /// </summary>
        static partial void AddDataGridStyles(Dictionary<object, object> resources)
        {
            resources[typeof(DataGrid)] = CreateStyle(typeof(DataGrid), ItemsBackgroundBrush, DataGridTree);
            resources[typeof(DataGridColumnHeadersPresenter)] = CreateStyle(typeof(DataGridColumnHeadersPresenter), null, DataGridHorizontalHost);
            resources[typeof(DataGridCellsPresenter)] = CreateStyle(typeof(DataGridCellsPresenter), null, DataGridHorizontalHost);
            resources[typeof(DataGridColumnHeader)] = CreateStyle(typeof(DataGridColumnHeader), ButtonBrush, DataGridContentTree);
            resources[typeof(DataGridCell)] = CreateStyle(typeof(DataGridCell), null, DataGridContentTree);

            Style row = CreateStyle(typeof(DataGridRow), null, DataGridRowTree);
            // While the row's IsSelected is true, its Background becomes SelectedItemBrush.
            // DataGridRowTree's border follows that Background, so the highlight appears.
            var selected = new Trigger { Property = Selector.IsSelectedProperty, Value = true };
            selected.Setters.Add(new Setter(Control.BackgroundProperty, SelectedItemBrush));
            row.Triggers.Add(selected);
            resources[typeof(DataGridRow)] = row;
        }

        /// <summary>
        /// The shared wrapper for grid, row, header and cell trees: a border that follows the
        /// control's Background.
        /// </summary>
        private static Border DataGridBackground(UIElement parent)
        {
            var border = new Border();
            Bind(border, Border.BackgroundProperty, parent, Control.BackgroundProperty);
            return border;
        }

        /// <summary>
        /// The headers (in a scroll viewer that follows the data horizontally) above the scroll
        /// viewer of the rows host.
        /// </summary>
        private static UIElement DataGridTree(UIElement parent)
        {
            var dock = new DockPanel();
            // The header row can scroll sideways without showing its own bar, and it never scrolls
            // vertically. Its PART_ names let the grid find it and keep it in step with the data.
            var headers = new ScrollViewer
            {
                Name = "PART_HeadersScrollViewer",
                HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
                VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
                Content = new DataGridColumnHeadersPresenter { Name = "PART_ColumnHeaderPresenter" },
            };
            DockPanel.SetDock(headers, Dock.Top);
            dock.Children.Add(headers);

            // This panel is marked as the items host, so the grid's rows go here, stacked
            // vertically.
            var rows = new StackPanel { IsItemsHost = true };
            var data = new ScrollViewer { Name = "PART_DataScrollViewer", Content = rows };
            // The data viewer's scroll bar visibility follows the values set on the grid itself.
            Bind(data, ScrollViewer.HorizontalScrollBarVisibilityProperty, parent, ScrollViewer.HorizontalScrollBarVisibilityProperty);
            Bind(data, ScrollViewer.VerticalScrollBarVisibilityProperty, parent, ScrollViewer.VerticalScrollBarVisibilityProperty);
            dock.Children.Add(data);

            Border border = DataGridBackground(parent);
            border.Child = dock;
            return border;
        }

        /// <summary>
        /// The parent is not used. Headers and cells each get a horizontal host, so they lie side
        /// by side in the same order.
        /// </summary>
        private static UIElement DataGridHorizontalHost(UIElement parent)
        {
            return new StackPanel { Orientation = Orientation.Horizontal, IsItemsHost = true };
        }

        /// <summary>
        /// The row's background behind a presenter of its cells.
        /// </summary>
        private static UIElement DataGridRowTree(UIElement parent)
        {
            var row = (DataGridRow)parent;
            Border border = DataGridBackground(parent);
            // The presenter gets the row's grid and uses the row's Cells collection as its items.
            border.Child = new DataGridCellsPresenter { DataGridParent = row.DataGridParent, ItemsSource = row.Cells };
            return border;
        }

        /// <summary>
        /// The background behind the content; plain values show as text.
        /// </summary>
        private static UIElement DataGridContentTree(UIElement parent)
        {
            Border border = DataGridBackground(parent);
            // The fixed template turns any content into text, including a null one, which shows as
            // an empty string through Convert.ToString.
            var presenter = new ContentPresenter { ContentTemplate = DataGridValueTemplate };
            Bind(presenter, ContentPresenter.ContentProperty, parent, ContentControl.ContentProperty);
            border.Child = presenter;
            return border;
        }
    }
}
