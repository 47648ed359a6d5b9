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
    /// Scrolling ContentControl used by ListBox/ComboBox/DataGrid/TextBoxBase templates: Extent/Viewport/Offset (float), ScrollInfo (IScrollInfo), ScrollToHorizontalOffset/ScrollToVerticalOffset, ScrollChanged (ScrollChangedEventHandler) and ScrollCommandInvoked (EventHandler) events, static Horizontal/VerticalScrollBarVisibilityProperty (also used as attached on DataGrid), internal static scrollLineDelta (line step for gamepad scrolling).
    /// </summary>
    public class ScrollViewer : ContentControl
    {
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;

        internal static float scrollLineDelta;

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty;

        public float ExtentHeight { get; set; }

        public float ExtentWidth { get; set; }

        public float HorizontalOffset { get; set; }

        public event ScrollChangedEventHandler ScrollChanged;

        public event EventHandler ScrollCommandInvoked;

        public IScrollInfo ScrollInfo { get; set; }

        public void ScrollToHorizontalOffset(float offset)
        {
        }

        public void ScrollToVerticalOffset(float offset)
        {
        }

        public float VerticalOffset { get; set; }

        public float ViewportHeight { get; set; }

        public float ViewportWidth { get; set; }
    }
}
