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

namespace EmptyKeys.UserInterface.Media.Imaging
{
    /// <summary>
    /// Image source: Texture (lazy; InitializeTexture()), PixelWidth/PixelHeight, Draw(renderer, PointF, Size, ColorW, opacity).
    /// </summary>
    public class BitmapImage
    {
        public void Draw(Renderer renderer, PointF position, Size renderSize, ColorW color, float opacity)
        {
        }

        public void InitializeTexture()
        {
        }

        public int PixelHeight { get; set; }

        public int PixelWidth { get; set; }

        public TextureBase Texture { get; set; }
    }
}
