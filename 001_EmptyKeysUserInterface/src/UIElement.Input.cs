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
    /// Input events, focus and capture of an element.
    /// </summary>
    public partial class UIElement : DependencyObject
    {
        public static readonly RoutedEvent MouseDownEvent;

        public static readonly RoutedEvent PreviewMouseDownEvent;

        public static readonly RoutedEvent RequestBringIntoViewEvent;

        public void BringIntoView()
        {
        }

        public bool CaptureMouse()
        {
            throw new System.NotImplementedException();
        }

        public bool CaptureTouch()
        {
            throw new System.NotImplementedException();
        }

        public bool Focus()
        {
            throw new System.NotImplementedException();
        }

        public bool Focusable { get; set; }

        public bool IsFocused { get; set; }

        public bool IsMouseCaptured { get; set; }

        public bool IsMouseOver { get; set; }

        public bool IsTouchCaptured { get; set; }

        protected virtual void OnGamepadDown(GamepadButtonEventArgs e)
        {
        }

        protected virtual void OnGamepadMove(object sender, GamepadMoveEventArgs e)
        {
        }

        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        protected virtual void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void OnMouseDown(MouseButtonEventArgs e)
        {
        }

        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
        }

        protected virtual void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        protected virtual void OnPreviewGamepadDown(object sender, GamepadButtonEventArgs e)
        {
        }

        protected virtual void OnPreviewGamepadMove(object sender, GamepadMoveEventArgs e)
        {
        }

        protected virtual void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        protected virtual void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        protected virtual void OnPreviewTouchDown(TouchEventArgs e)
        {
        }

        protected virtual void OnTouchDown(TouchEventArgs e)
        {
        }

        protected virtual void OnTouchGesture(TouchGestureEventArgs e)
        {
        }

        protected virtual void OnTouchMove(TouchEventArgs e)
        {
        }

        protected virtual void OnTouchUp(TouchEventArgs e)
        {
        }

        public event MouseButtonEventHandler PreviewMouseDown;

        public event MouseEventHandler PreviewMouseMove;

        public event MouseButtonEventHandler PreviewMouseUp;

        public void ReleaseMouseCapture()
        {
        }

        public void ReleaseTouchCapture()
        {
        }
    }
}
