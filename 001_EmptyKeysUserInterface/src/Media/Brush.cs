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
    /// Paint abstraction: static CreateVisual(brush, Size, Thickness, bool) -&gt; TextureBase (Panel/TextBlock background caches), instance Draw(texture, renderer, elapsed, PointF, Size, opacity), Parent (set to owning control), IsFrozen, Changed event (sender, DependencyProperty), static OpacityProperty.
    /// </summary>
    public abstract class Brush : DependencyObject
    {
        public static TextureBase CreateVisual(Brush brush, Size renderSize, Thickness thickness, bool isBorder)
        {
            throw new System.NotImplementedException();
        }

        public static readonly DependencyProperty OpacityProperty;

        public event BrushChangedHandler Changed;

        public void Draw(TextureBase texture, Renderer renderer, double elapsedGameTime, PointF position, Size renderSize, float opacity)
        {
        }

        public bool IsFrozen { get; set; }

        public UIElement Parent { get; set; }
    }
}
