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
    /// internal store used by EventManager: AddRoutedEventHandler(Type, RoutedEvent, Delegate) and TryGetValue(DependencyObjectType, RoutedEvent, out Delegate) (lookup should fall back along the DependencyObjectType base chain).
    /// </summary>
    internal class ClassHandlersStore
    {
        public ClassHandlersStore()
        {
        }

        internal void AddRoutedEventHandler(Type classType, RoutedEvent routedEvent, Delegate handler)
        {
        }

        internal bool TryGetValue(DependencyObjectType type, RoutedEvent routedEvent, out Delegate handlers)
        {
            throw new System.NotImplementedException();
        }
    }
}
