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

namespace EmptyKeys.UserInterface.Data
{
    /// <summary>
    /// Binding description: ctor(string path) and ctor(DependencyProperty) (path = property), Mode, Source (explicit source; otherwise DataContext), PropertyName (read from DataGridBoundColumn.Binding). Applied via DependencyObject.SetBinding. Must resolve CLR and DP sources, follow DataContext changes, and write back for TwoWay.
    /// </summary>
    public class Binding
    {
        public Binding(DependencyProperty property)
        {
        }

        public Binding(string path)
        {
        }

        public BindingMode Mode { get; set; }

        public string PropertyName { get; set; }

        public object Source { get; set; }
    }
}
