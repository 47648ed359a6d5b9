/*
 * Builds the default styles for TextBox, NumericTextBox, PasswordBox and VirtualKeyboard and
 * stores each in the shared resource dictionary under the control's type. The three text controls
 * share one style builder; only the displayed property differs. Each template wraps its content in
 * a Border whose background, brush and thickness are bound to the templated control. Text controls
 * show a one-way bound TextBlock inside a named ScrollViewer, while the keyboard gets an empty
 * named Grid.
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
    /// Default styles of the text boxes and the virtual keyboard.
    /// </summary>
    internal static partial class DefaultTheme
    {
        /// <summary>
        /// Indexer assignment replaces any entry already stored under the same type key.
        /// </summary>
        static partial void AddTextBoxStyles(Dictionary<object, object> resources)
        {
            resources[typeof(TextBox)] = CreateTextBoxStyle(typeof(TextBox), TextBox.TextProperty);
            resources[typeof(NumericTextBox)] = CreateTextBoxStyle(typeof(NumericTextBox), TextBox.TextProperty);
            // PasswordBox binds its FakeTextProperty rather than TextProperty, so the template
            // shows that value.
            resources[typeof(PasswordBox)] = CreateTextBoxStyle(typeof(PasswordBox), PasswordBox.FakeTextProperty);

            Style keyboard = new Style(typeof(VirtualKeyboard));
            keyboard.Setters.Add(new Setter(Control.BackgroundProperty, CreateTextBoxBrush(0xFF303030)));
            keyboard.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(VirtualKeyboard), parent =>
            {
                Border border = CreateTextBoxBorder(parent);
                // The grid is created empty and identified only by VirtualKeyboard.KeyGridName.
                border.Child = new Grid() { Name = VirtualKeyboard.KeyGridName };
                return border;
            })));
            resources[typeof(VirtualKeyboard)] = keyboard;
        }

        /// <summary>
        /// A dark box with a frame: the text (bound to textProperty of the box) sits in the
        /// PART_ScrollViewer the box scrolls and draws the caret on.
        /// </summary>
        private static Style CreateTextBoxStyle(Type type, DependencyProperty textProperty)
        {
            // Each call builds a separate Style, so the three text controls never share setter
            // lists.
            Style style = new Style(type);
            // The caret and selection invert the background colour, so it must be a solid colour.
            style.Setters.Add(new Setter(Control.BackgroundProperty, CreateTextBoxBrush(0xFF202020)));
            style.Setters.Add(new Setter(Control.BorderBrushProperty, CreateTextBoxBrush(0xFF808080)));
            style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(Control.ForegroundProperty, CreateTextBoxBrush(0xFFFFFFFF)));
            style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(2)));
            style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(type, parent =>
            {
                Border border = CreateTextBoxBorder(parent);
                TextBlock text = new TextBlock();
                // OneWay means the TextBlock only reflects the control's value and never writes
                // back to it.
                text.SetBinding(TextBlock.TextProperty, new Binding(textProperty) { Source = parent, Mode = BindingMode.OneWay });
                text.SetBinding(TextBlock.TextAlignmentProperty, new Binding(TextBoxBase.TextAlignmentProperty) { Source = parent });
                text.SetBinding(Control.ForegroundProperty, new Binding(Control.ForegroundProperty) { Source = parent });
                // The ScrollViewer carries TextBoxBase.ContentElementName as its name and holds
                // the TextBlock as content.
                border.Child = new ScrollViewer() { Name = TextBoxBase.ContentElementName, Content = text };
                return border;
            })));
            return style;
        }

        private static Border CreateTextBoxBorder(UIElement parent)
        {
            Border border = new Border();
            // Because these are bindings, a value set on the control instance overrides the style
            // setter and still reaches the frame.
            border.SetBinding(Border.BackgroundProperty, new Binding(Control.BackgroundProperty) { Source = parent });
            border.SetBinding(Border.BorderBrushProperty, new Binding(Control.BorderBrushProperty) { Source = parent });
            border.SetBinding(Border.BorderThicknessProperty, new Binding(Control.BorderThicknessProperty) { Source = parent });
            return border;
        }

        private static SolidColorBrush CreateTextBoxBrush(uint packedValue)
        {
            // Each call makes a new brush from the packed value, so no two setters share a brush
            // instance.
            return new SolidColorBrush(new ColorW() { PackedValue = packedValue });
        }
    }
}
