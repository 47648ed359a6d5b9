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
    /// Static modifier queries IsShiftPressed/IsControlPressed/IsAltPressed/Modifiers. InputManager.KeyboardDevice must expose ShowVirtualKeyboard()/HideVirtualKeyboard() (on the same class, or a separate device type).
    /// </summary>
    public class Keyboard
    {
        public static bool IsAltPressed { get; set; }

        public static bool IsControlPressed { get; set; }

        public static bool IsShiftPressed { get; set; }

        public static ModifierKeys Modifiers { get; set; }

        public void HideVirtualKeyboard()
        {
        }

        public void ShowVirtualKeyboard()
        {
        }
    }
}
