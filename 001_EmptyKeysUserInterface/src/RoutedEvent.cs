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
    /// Routed event identity created by EventManager.RegisterRoutedEvent via an (internal) 4-arg ctor; exposes RoutingStrategy and an internal GlobalIndex, plus internal static GetNextAvailableGlobalIndex() shared with EventPrivateKey.
    /// </summary>
    public sealed class RoutedEvent
    {
        internal RoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
        }

        internal static int GetNextAvailableGlobalIndex()
        {
            throw new System.NotImplementedException();
        }

        internal int GlobalIndex { get; set; }

        public RoutingStrategy RoutingStrategy { get; set; }
    }
}
