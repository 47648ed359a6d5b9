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
    /// Base of all routed args; ctors (RoutedEvent) and (RoutedEvent, object source); RoutedEvent settable (Control re-targets a MouseButtonEventArgs to MouseDoubleClickEvent), Source, Handled; protected virtual InvokeEventHandler(Delegate, object) that 6 args classes override to call their typed delegate (the default should DynamicInvoke / call RoutedEventHandler).
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
        public RoutedEventArgs()
        {
        }

        public RoutedEventArgs(RoutedEvent routedEvent, object source)
        {
        }

        public RoutedEventArgs(RoutedEvent routedEvent)
        {
        }

        public bool Handled { get; set; }

        protected virtual void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
        }

        public RoutedEvent RoutedEvent { get; set; }

        public object Source { get; set; }
    }
}
