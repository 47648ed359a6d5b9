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
    /// Static defaults for Control.Font/FontFamily/FontSize metadata + Instance.GetFont(familyName, size, FontStyle) -&gt; FontBase (Control/TextBlock create fonts lazily).
    /// </summary>
    public class FontManager
    {
        public static FontBase DefaultFont { get; set; }

        public static FontFamily DefaultFontFamily { get; set; }

        public static float DefaultFontSize { get; set; }

        public static FontManager Instance { get; set; }

        public FontBase GetFont(string familyName, float size, FontStyle style)
        {
            throw new System.NotImplementedException();
        }
    }
}
