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
    /// Key enum. Values must follow Windows virtual-key codes: TextBoxBase compares (int)e.Key with 160..165 (LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt) and TextEditor relies on Keypad0..Keypad9 being contiguous ascending.
    /// </summary>
    public enum KeyCode
    {
        Backspace,
        Tab,
        Enter,
        CapsLock,
        End,
        Home,
        Left,
        Up,
        Right,
        Down,
        Insert,
        Delete,
        A,
        C,
        V,
        X,
        Y,
        Z,
        LWin,
        RWin,
        Keypad0,
        Keypad9,
        LeftShift,
        RightShift,
        LeftControl,
        RightControl,
        LeftAlt,
        RightAlt,
    }
}
