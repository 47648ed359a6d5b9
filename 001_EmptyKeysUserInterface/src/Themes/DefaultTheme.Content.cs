using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// Default templates of the content controls, and the template that shows a string item.
    /// </summary>
    internal static partial class DefaultTheme
    {
        static partial void AddContentStyles(Dictionary<object, object> resources)
        {
            resources[typeof(ContentControl)] = CreateStyle(typeof(ContentControl), null,
                parent => PaddedContentPresenter(parent));
            resources[typeof(HeaderedContentControl)] = CreateStyle(typeof(HeaderedContentControl), null, HeaderedContentTree);
            Style groupBox = CreateStyle(typeof(GroupBox), null, HeaderedContentTree);
            groupBox.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.White));
            groupBox.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(1)));
            resources[typeof(GroupBox)] = groupBox;

            // A string with no template of its own is shown as a text block bound to the
            // presenter's content.
            resources[typeof(string)] = new DataTemplate(typeof(string), parent =>
            {
                var text = new TextBlock();
                text.SetBinding(TextBlock.TextProperty, new Binding(ContentPresenter.ContentProperty) { Source = parent });
                return text;
            });
        }

        /// <summary>
        /// Builds a presenter whose content follows the given property of the templated control.
        /// </summary>
        private static ContentPresenter ContentPresenterFor(UIElement parent, DependencyProperty property)
        {
            var presenter = new ContentPresenter();
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(property) { Source = parent });
            return presenter;
        }

        /// <summary>
        /// Builds a presenter of the control's content, inset by the control's padding.
        /// </summary>
        private static ContentPresenter PaddedContentPresenter(UIElement parent)
        {
            ContentPresenter presenter = ContentPresenterFor(parent, ContentControl.ContentProperty);
            Bind(presenter, UIElement.MarginProperty, parent, Control.PaddingProperty);
            return presenter;
        }

        /// <summary>
        /// The header above the content, in a grid of an auto row and a star row; the content sits
        /// in a border drawn with the control's border brush and thickness.
        /// </summary>
        private static UIElement HeaderedContentTree(UIElement parent)
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.Children.Add(ContentPresenterFor(parent, HeaderedContentControl.HeaderProperty));
            var frame = new Border { Child = PaddedContentPresenter(parent) };
            frame.SetBinding(Border.BorderBrushProperty, new Binding(Control.BorderBrushProperty) { Source = parent });
            frame.SetBinding(Border.BorderThicknessProperty, new Binding(Control.BorderThicknessProperty) { Source = parent });
            Grid.SetRow(frame, 1);
            grid.Children.Add(frame);
            return grid;
        }
    }
}
