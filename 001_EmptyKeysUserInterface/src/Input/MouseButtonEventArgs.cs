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

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// ctor(MouseButton, MouseStateBase, double timestamp, RoutedEvent, object source); ChangedButton, ClickCount (settable; &gt;=2 triggers Control double-click), InputListener (repeat control for RepeatButton).
    /// </summary>
    public class MouseButtonEventArgs : MouseEventArgs
    {
        public MouseButtonEventArgs(MouseButton changedButton, MouseStateBase state, double timestamp, RoutedEvent routedEvent, object source)
        {
        }

        public MouseButton ChangedButton { get; set; }

        public int ClickCount { get; set; }

        public RepeatInputListener InputListener { get; set; }
    }
}
