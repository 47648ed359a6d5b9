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

namespace EmptyKeys.UserInterface.Renderers
{
    /// <summary>
    /// Back-end sprite renderer: Begin(), Begin(EffectBase), End(bool endEffect), BeginClipped(Rect, EffectBase), EndClipped(bool), Draw(texture, PointF, Size, ColorW, bool), DrawText(font, text, PointF, Size, ColorW, PointF scale, float depth), GetViewport() (pixels), GetSDFFontEffect(), IsFullScreen, ResetNativeSize().
    /// </summary>
    public abstract class Renderer
    {
        public void Begin()
        {
        }

        public void Begin(EffectBase effect)
        {
        }

        public void BeginClipped(Rect clipRect, EffectBase effect)
        {
        }

        public void Draw(TextureBase texture, PointF position, Size renderSize, ColorW color, bool centerOrigin)
        {
        }

        public void DrawText(FontBase font, string text, PointF position, Size renderSize, ColorW color, PointF scale, float depth)
        {
        }

        public void End(bool endEffect)
        {
        }

        public void EndClipped(bool endEffect)
        {
        }

        public EffectBase GetSDFFontEffect()
        {
            throw new System.NotImplementedException();
        }

        public Rect GetViewport()
        {
            throw new System.NotImplementedException();
        }

        public bool IsFullScreen { get; set; }

        public void ResetNativeSize()
        {
        }
    }
}
