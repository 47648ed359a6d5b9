/*
 * Builds the default styles for items controls, list and combo boxes and their items, the scroll
 * viewer, the tab control, windows and tooltips. Items are placed in panels that ItemsHost marks
 * as items hosts. List and combo boxes wrap a vertical host in a scroll viewer named
 * PART_DataScrollViewer. ItemStyle adds a trigger that switches an item's background to
 * SelectedItemBrush while a flag is true. BackgroundWithContent draws that background behind the
 * item's content, so the switch shows. ComboBoxTree links both the popup and a toggle two-way to
 * IsDropDownOpen, so either one opens or closes the list.
 */
using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// Default templates of the items controls, the scroll viewer, windows and tooltips.
    /// </summary>
    internal static partial class DefaultTheme
    {
        /// <summary>
        /// These frozen brushes are also used by the data grid styles. SelectedItemBrush marks
        /// selected or highlighted items and rows.
        /// </summary>
        private static readonly Brush ItemsBackgroundBrush = new SolidColorBrush(new ColorW(0.1f, 0.1f, 0.1f, 1f)) { IsFrozen = true };
        private static readonly Brush SelectedItemBrush = new SolidColorBrush(new ColorW(0.2f, 0.4f, 0.7f, 1f)) { IsFrozen = true };
        private static readonly Brush TitleBrush = new SolidColorBrush(new ColorW(0.25f, 0.25f, 0.35f, 1f)) { IsFrozen = true };

        static partial void AddItemsStyles(Dictionary<object, object> resources)
        {
            // The parent is ignored: a plain items control is just a vertical host with no
            // background.
            resources[typeof(ItemsControl)] = CreateStyle(typeof(ItemsControl), null, parent => ItemsHost(new StackPanel()));
            resources[typeof(HeaderedItemsControl)] = CreateStyle(typeof(HeaderedItemsControl), null, HeaderedItemsTree);
            resources[typeof(ListBox)] = CreateStyle(typeof(ListBox), ItemsBackgroundBrush, ListBoxTree);
            // ListBoxItem highlights while it is selected. ComboBoxItem (below) highlights while
            // it is highlighted, so the drop-down follows the pointer or keyboard rather than the
            // selection.
            resources[typeof(ListBoxItem)] = ItemStyle(typeof(ListBoxItem), Selector.IsSelectedProperty);
            resources[typeof(ComboBox)] = CreateStyle(typeof(ComboBox), null, ComboBoxTree);
            resources[typeof(ComboBoxItem)] = ItemStyle(typeof(ComboBoxItem), ComboBoxItem.IsHighlightedProperty);
            resources[typeof(ScrollViewer)] = CreateStyle(typeof(ScrollViewer), null, ScrollViewerTree);
            resources[typeof(TabControl)] = CreateStyle(typeof(TabControl), null, TabControlTree);
            resources[typeof(Window)] = CreateStyle(typeof(Window), ItemsBackgroundBrush, WindowTree);
            resources[typeof(ToolTip)] = CreateStyle(typeof(ToolTip), ItemsBackgroundBrush, BackgroundWithContent);
        }

        /// <summary>
        /// An item: its background (highlighted while the given flag is true) behind its content.
        /// </summary>
        private static Style ItemStyle(Type type, DependencyProperty highlight)
        {
            // The trigger watches the given flag for the value true and changes the item's
            // Background. The grid built by BackgroundWithContent follows that Background.
            Style style = CreateStyle(type, null, BackgroundWithContent);
            var trigger = new Trigger { Property = highlight, Value = true };
            trigger.Setters.Add(new Setter(Control.BackgroundProperty, SelectedItemBrush));
            style.Triggers.Add(trigger);
            return style;
        }

        /// <summary>
        /// Returns the same panel with its own type, so callers such as TabControlTree keep the
        /// TabPanel type.
        /// </summary>
        private static T ItemsHost<T>(T panel) where T : Panel
        {
            panel.IsItemsHost = true;
            return panel;
        }

        private static Grid BackgroundGrid(UIElement parent)
        {
            var grid = new Grid();
            Bind(grid, Control.BackgroundProperty, parent, Control.BackgroundProperty);
            return grid;
        }

        private static UIElement BackgroundWithContent(UIElement parent)
        {
            Grid grid = BackgroundGrid(parent);
            var presenter = new ContentPresenter();
            Bind(presenter, ContentPresenter.ContentProperty, parent, ContentControl.ContentProperty);
            grid.Children.Add(presenter);
            return grid;
        }

        /// <summary>
        /// A scroll viewer around a vertical items host.
        /// </summary>
        private static ScrollViewer ItemsScrollViewer()
        {
            // A new viewer and host are made on each call, so each control gets its own.
            return new ScrollViewer { Name = "PART_DataScrollViewer", Content = ItemsHost(new StackPanel()) };
        }

        private static UIElement ListBoxTree(UIElement parent)
        {
            Grid grid = BackgroundGrid(parent);
            grid.Children.Add(ItemsScrollViewer());
            return grid;
        }

        private static UIElement HeaderedItemsTree(UIElement parent)
        {
            var dock = new DockPanel();
            var header = new ContentPresenter();
            Bind(header, ContentPresenter.ContentProperty, parent, HeaderedItemsControl.HeaderProperty);
            DockPanel.SetDock(header, Dock.Top);
            dock.Children.Add(header);
            dock.Children.Add(ItemsHost(new StackPanel()));
            return dock;
        }

        /// <summary>
        /// The selection box and a toggle that opens a popup below it, holding a scroll viewer
        /// around the items host, at most MaxDropDownHeight high. A release on the items closes it.
        /// </summary>
        private static UIElement ComboBoxTree(UIElement parent)
        {
            // Children of the grid are drawn in the order they are added. Later children lie on
            // top and get hits first.
            var grid = new Grid();
            var list = new Grid { Background = ItemsBackgroundBrush };
            ScrollViewer scrollViewer = ItemsScrollViewer();
            ((Panel)scrollViewer.Content).PreviewMouseUp += (sender, e) =>
            {
                // Only a left-button release closes the list. It is caught in the preview phase on
                // the host panel, so a release anywhere over the items closes the drop-down.
                if (e.ChangedButton == MouseButton.Left)
                {
                    ((ComboBox)parent).IsDropDownOpen = false;
                }
            };
            list.Children.Add(scrollViewer);

            // The popup comes first, so the toggle above it takes the clicks on the box.
            var popup = new Popup { Name = ComboBox.PopupTemplateName, PlacementTarget = parent, Child = list };
            // MaxDropDownHeight caps the popup's height, and the scroll viewer handles items
            // beyond that height.
            Bind(popup, UIElement.MaxHeightProperty, parent, ComboBox.MaxDropDownHeightProperty);
            // The link is two-way, so when the popup closes itself, the combo box's IsDropDownOpen
            // turns false too.
            Bind(popup, Popup.IsOpenProperty, parent, ComboBox.IsDropDownOpenProperty, BindingMode.TwoWay);
            grid.Children.Add(popup);

            var toggle = new ToggleButton();
            // Clicking the toggle flips IsDropDownOpen, and the popup follows that through its own
            // binding.
            Bind(toggle, ToggleButton.IsCheckedProperty, parent, ComboBox.IsDropDownOpenProperty, BindingMode.TwoWay);
            grid.Children.Add(toggle);

            // The selection box lies on top of the toggle but ignores hit tests, so clicks on the
            // shown item reach the toggle.
            var selectionBox = new ContentPresenter { IsHitTestVisible = false };
            Bind(selectionBox, ContentPresenter.ContentProperty, parent, ComboBox.SelectionBoxItemProperty);
            Bind(selectionBox, ContentPresenter.ContentTemplateProperty, parent, ComboBox.SelectionBoxItemTemplateProperty);
            grid.Children.Add(selectionBox);
            return grid;
        }

        /// <summary>
        /// The presenter fills what the scroll bars (right and bottom) leave, inside the viewer's Padding.
        /// </summary>
        private static UIElement ScrollViewerTree(UIElement parent)
        {
            var dock = new DockPanel();
            // The order matters. The vertical bar docks right first and takes the full height. The
            // horizontal bar then takes the bottom of the remaining width, and the presenter,
            // added last, fills the rest.
            var vertical = new ScrollBar { Name = "PART_VerticalScrollBar", Orientation = Orientation.Vertical };
            DockPanel.SetDock(vertical, Dock.Right);
            dock.Children.Add(vertical);
            var horizontal = new ScrollBar { Name = "PART_HorizontalScrollBar", Orientation = Orientation.Horizontal };
            DockPanel.SetDock(horizontal, Dock.Bottom);
            dock.Children.Add(horizontal);
            var presenter = new ScrollContentPresenter { Name = "PART_ScrollContentPresenter" };
            Bind(presenter, UIElement.MarginProperty, parent, Control.PaddingProperty);
            dock.Children.Add(presenter);
            return dock;
        }

        private static UIElement TabControlTree(UIElement parent)
        {
            // With LastChildFill off, the tab strip is not stretched over the panel. It docks to
            // the side that TabStripPlacement names.
            var dock = new DockPanel { LastChildFill = false };
            TabPanel tabs = ItemsHost(new TabPanel());
            Bind(tabs, DockPanel.DockProperty, parent, TabControl.TabStripPlacementProperty);
            dock.Children.Add(tabs);
            return dock;
        }

        /// <summary>
        /// A title bar (PART_WindowTitle) above the content.
        /// </summary>
        private static UIElement WindowTree(UIElement parent)
        {
            var dock = new DockPanel();
            Bind(dock, Control.BackgroundProperty, parent, Control.BackgroundProperty);
            // The title bar has a fixed TitleBrush background and shows the window's Title. It is
            // found by name as PART_WindowTitle.
            var title = new Grid { Name = "PART_WindowTitle", Background = TitleBrush };
            var text = new TextBlock();
            Bind(text, TextBlock.TextProperty, parent, Window.TitleProperty);
            title.Children.Add(text);
            DockPanel.SetDock(title, Dock.Top);
            dock.Children.Add(title);
            // The content presenter is the last child, so it fills what the title bar leaves.
            var content = new ContentPresenter();
            Bind(content, ContentPresenter.ContentProperty, parent, ContentControl.ContentProperty);
            dock.Children.Add(content);
            return dock;
        }
    }
}
