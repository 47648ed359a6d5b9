/*
 * Stores the root style made by RootStyle, and builds the Expander template here. The template is
 * a border named PART_Border holding a two-row grid. The header toggle sits in an auto-sized first
 * row, and the content presenter sits in the second row, which is named PART_Content. These
 * bindings name their source properties by string, with the expander as the source.
 */
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// Default styles of the root and the expander.
    /// </summary>
    internal static partial class DefaultTheme
    {
        static partial void AddRootStyles(Dictionary<object, object> resources)
        {
            resources[typeof(UIRoot)] = RootStyle.CreateRootStyle();

            Style expanderStyle = new Style(typeof(Expander));
            expanderStyle.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(Expander), parent =>
            {
                Border border = new Border();
                border.Name = "PART_Border";
                Grid grid = new Grid();
                grid.Name = "PART_ExpanderGrid";
                // An auto row sizes to the header, so the 0 is not used as a height.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Name = "PART_Content" });
                ToggleButton header = new ToggleButton();
                header.SetBinding(ContentControl.ContentProperty, new Binding("Header") { Source = parent });
                // The link is two-way, so clicking the header flips IsExpanded, and setting
                // IsExpanded in code updates the toggle.
                header.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsExpanded") { Source = parent, Mode = BindingMode.TwoWay });
                ContentPresenter content = new ContentPresenter();
                content.Name = "PART_ExpanderContent";
                content.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { Source = parent });
                // The content goes in the second, star-sized row and takes the space left below
                // the header.
                Grid.SetRow(content, 1);
                grid.Children.Add(header);
                grid.Children.Add(content);
                border.Child = grid;
                return border;
            })));
            resources[typeof(Expander)] = expanderStyle;
        }
    }
}
