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
    /// Attached gamepad-navigation metadata read by UIRoot: GetTabIndexDown/Up/Left/Right (-1 = none), GetTarget/SetTarget (help element), GetTargetName.
    /// </summary>
    public static class GamepadHelp
    {
        public static int GetTabIndexDown(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static int GetTabIndexLeft(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static int GetTabIndexRight(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static int GetTabIndexUp(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static UIElement GetTarget(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static string GetTargetName(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static void SetTarget(DependencyObject element, UIElement value)
        {
        }
    }
}
