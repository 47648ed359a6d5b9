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
    /// Per-UI input dispatcher singleton (Current): Update(UIRoot, elapsed) polls devices, hit-tests via UIRoot.InputHitTest and raises preview/bubble routed events; focus (FocusedElement, ClearFocus, NavigateTabNext/Previous/Index(bool messageBoxOnly)); devices MouseDevice, KeyboardDevice, TouchDevice (Touch).
    /// </summary>
    public class InputManager
    {
        public static InputManager Current { get; set; }

        public void ClearFocus()
        {
        }

        public UIElement FocusedElement { get; set; }

        public Keyboard KeyboardDevice { get; set; }

        public Mouse MouseDevice { get; set; }

        public void NavigateTabIndex(int tabIndex, bool isMessageBoxActive)
        {
        }

        public void NavigateTabNext(bool isMessageBoxActive)
        {
        }

        public void NavigateTabPrevious(bool isMessageBoxActive)
        {
        }

        public Touch TouchDevice { get; set; }

        public void Update(UIRoot root, double elapsedGameTime)
        {
        }
    }
}
