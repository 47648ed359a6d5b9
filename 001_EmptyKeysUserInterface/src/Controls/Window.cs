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

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Top-level floating ContentControl managed by UIRoot (Windows list, PopupWindow, message box): Top/Left (float, settable), IsOnTop, IsActive, static TitleProperty/TopProperty/LeftProperty/IsOnTopProperty/CanResizeProperty bound two-way to a WindowViewModel. Measured at DesiredSize and arranged at (Left, Top) by UIRoot.
    /// </summary>
    public class Window : ContentControl
    {
        public Window()
        {
        }

        public static readonly DependencyProperty CanResizeProperty;

        public static readonly DependencyProperty IsOnTopProperty;

        public static readonly DependencyProperty LeftProperty;

        public static readonly DependencyProperty TitleProperty;

        public static readonly DependencyProperty TopProperty;

        public bool IsActive { get; set; }

        public bool IsOnTop { get; set; }

        public float Left { get; set; }

        public float Top { get; set; }
    }
}
