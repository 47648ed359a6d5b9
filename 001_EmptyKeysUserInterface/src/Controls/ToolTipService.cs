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
    /// Attached tooltip settings + runtime service: static Placement/HorizontalOffset/VerticalOffset/PlacementTarget properties (AddOwner'ed by ToolTip) with Get* accessors, Instance.Update(elapsed) (open/close timing, called each frame by UIRoot) and Instance.UpdateCurrentToolTipPosition() (Slider drag).
    /// </summary>
    public class ToolTipService
    {
        public static float GetHorizontalOffset(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static PlacementMode GetPlacement(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static float GetVerticalOffset(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static readonly DependencyProperty HorizontalOffsetProperty;

        public static ToolTipService Instance { get; set; }

        public static readonly DependencyProperty PlacementProperty;

        public static readonly DependencyProperty PlacementTargetProperty;

        public static readonly DependencyProperty VerticalOffsetProperty;

        public void Update(double elapsedGameTime)
        {
        }

        public void UpdateCurrentToolTipPosition()
        {
        }
    }
}
