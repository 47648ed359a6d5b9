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

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Singleton: ClearParentCache() / ClearParentCache(UIElement) (cached ancestor lookups), InvalidateMeasure(UIElement root), FindElementByName(root, name).
    /// </summary>
    public class VisualTreeHelper
    {
        public static VisualTreeHelper Instance { get; set; }

        public void ClearParentCache()
        {
        }

        public void ClearParentCache(UIElement element)
        {
        }

        public UIElement FindElementByName(UIElement root, string name)
        {
            throw new System.NotImplementedException();
        }

        public void InvalidateMeasure(UIElement root)
        {
        }
    }
}
