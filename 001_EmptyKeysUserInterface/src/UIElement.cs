using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Documents;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Animation;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Media.Imaging;
using EmptyKeys.UserInterface.Mvvm;
using EmptyKeys.UserInterface.Renderers;
using EmptyKeys.UserInterface.Themes;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The element tree and routed events: parent, name, data context, resources, handlers.
    /// </summary>
    public partial class UIElement : DependencyObject
    {
        public UIElement()
        {
        }

        public static readonly DependencyProperty DataContextProperty;

        public void AddHandler(RoutedEvent routedEvent, Delegate handler)
        {
        }

        public object DataContext { get; set; }

        public object FindResource(object key)
        {
            throw new System.NotImplementedException();
        }

        public string Name { get; set; }

        public UIElement Parent { get; set; }

        public void RaiseEvent(RoutedEventArgs e)
        {
        }

        public void RemoveHandler(RoutedEvent routedEvent, Delegate handler)
        {
        }

        public object Tag { get; set; }

        public UIElement TemplatedParent { get; set; }
    }
}
