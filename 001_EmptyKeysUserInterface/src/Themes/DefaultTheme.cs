using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// The library's default styles and templates, keyed by the type they style. FindResource
    /// falls back to them when no element on the way up defines the key.
    /// </summary>
    internal static partial class DefaultTheme
    {
        private static Dictionary<object, object> resources;

        /// <summary>
        /// Gets the default resources, built on first use.
        /// </summary>
        internal static Dictionary<object, object> Resources
        {
            get
            {
                if (resources == null)
                {
                    var created = new Dictionary<object, object>();
                    AddContentStyles(created);
                    AddButtonStyles(created);
                    AddItemsStyles(created);
                    AddDataGridStyles(created);
                    AddTextBoxStyles(created);
                    AddRootStyles(created);
                    resources = created;
                }

                return resources;
            }
        }

        /// <summary>
        /// A style that sets the background (when given) and the template that createTree builds.
        /// </summary>
        private static Style CreateStyle(Type type, Brush background, Func<UIElement, UIElement> createTree)
        {
            Style style = new Style(type);
            if (background != null)
            {
                style.Setters.Add(new Setter(Control.BackgroundProperty, background));
            }

            style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(type, createTree)));
            return style;
        }

        /// <summary>
        /// Binds a property of a template element to a property of the templated control.
        /// </summary>
        private static void Bind(UIElement element, DependencyProperty property, UIElement parent, DependencyProperty source, BindingMode mode = BindingMode.OneWay)
        {
            element.SetBinding(property, new Binding(source) { Source = parent, Mode = mode });
        }

        static partial void AddContentStyles(Dictionary<object, object> resources);

        static partial void AddButtonStyles(Dictionary<object, object> resources);

        static partial void AddItemsStyles(Dictionary<object, object> resources);

        static partial void AddDataGridStyles(Dictionary<object, object> resources);

        static partial void AddTextBoxStyles(Dictionary<object, object> resources);

        static partial void AddRootStyles(Dictionary<object, object> resources);
    }
}
