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
    /// [Flags] enum read/written by EffectiveValueEntry with |= and &= ~; needs Unknown(=0), Local, Expression, Animated, Coerced, Modified as distinct bits. internal (EffectiveValueEntry is internal and exposes it).
    /// </summary>
    [System.Flags]
    internal enum ValueSource
    {
        Unknown = 0,
        Local = 1,
        Expression = 2,
        Animated = 4,
        Coerced = 8,
        Modified = 16,
    }
}
