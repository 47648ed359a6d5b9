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
    /// RGBA colour struct: ctor(float r, g, b, a), default ctor + PackedValue (uint, settable; 0x00ffffff inverts RGB), operator *(ColorW, float).
    /// </summary>
    public struct ColorW
    {
        public ColorW(float r, float g, float b, float a)
        {
        }

        public static ColorW operator *(ColorW value, float scale) => throw new System.NotImplementedException();

        public uint PackedValue { get; set; }
    }
}
