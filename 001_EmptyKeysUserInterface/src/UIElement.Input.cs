using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Input events, focus and capture of an element.
    /// </summary>
    public partial class UIElement : DependencyObject
    {
        /// <summary>
        /// Identifies the PreviewMouseMove routed event: the pointer moves over the element (tunnels).
        /// </summary>
        public static readonly RoutedEvent PreviewMouseMoveEvent =
            EventManager.RegisterRoutedEvent("PreviewMouseMove", RoutingStrategy.Tunnel, typeof(MouseEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the MouseMove routed event: the pointer moves over the element.
        /// </summary>
        public static readonly RoutedEvent MouseMoveEvent =
            EventManager.RegisterRoutedEvent("MouseMove", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the PreviewMouseDown routed event: a mouse button is pressed over the element (tunnels).
        /// </summary>
        public static readonly RoutedEvent PreviewMouseDownEvent =
            EventManager.RegisterRoutedEvent("PreviewMouseDown", RoutingStrategy.Tunnel, typeof(MouseButtonEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the MouseDown routed event: a mouse button is pressed over the element.
        /// </summary>
        public static readonly RoutedEvent MouseDownEvent =
            EventManager.RegisterRoutedEvent("MouseDown", RoutingStrategy.Bubble, typeof(MouseButtonEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the PreviewMouseUp routed event: a mouse button is released over the element (tunnels).
        /// </summary>
        public static readonly RoutedEvent PreviewMouseUpEvent =
            EventManager.RegisterRoutedEvent("PreviewMouseUp", RoutingStrategy.Tunnel, typeof(MouseButtonEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the MouseUp routed event: a mouse button is released over the element.
        /// </summary>
        public static readonly RoutedEvent MouseUpEvent =
            EventManager.RegisterRoutedEvent("MouseUp", RoutingStrategy.Bubble, typeof(MouseButtonEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the PreviewMouseWheel routed event: the mouse wheel turns over the element (tunnels).
        /// </summary>
        public static readonly RoutedEvent PreviewMouseWheelEvent =
            EventManager.RegisterRoutedEvent("PreviewMouseWheel", RoutingStrategy.Tunnel, typeof(MouseWheelEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the MouseWheel routed event: the mouse wheel turns over the element.
        /// </summary>
        public static readonly RoutedEvent MouseWheelEvent =
            EventManager.RegisterRoutedEvent("MouseWheel", RoutingStrategy.Bubble, typeof(MouseWheelEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the PreviewKeyDown routed event: a key is pressed while the element has focus (tunnels).
        /// </summary>
        public static readonly RoutedEvent PreviewKeyDownEvent =
            EventManager.RegisterRoutedEvent("PreviewKeyDown", RoutingStrategy.Tunnel, typeof(KeyEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the KeyDown routed event: a key is pressed while the element has focus.
        /// </summary>
        public static readonly RoutedEvent KeyDownEvent =
            EventManager.RegisterRoutedEvent("KeyDown", RoutingStrategy.Bubble, typeof(KeyEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the KeyUp routed event: a key is released while the element has focus.
        /// </summary>
        public static readonly RoutedEvent KeyUpEvent =
            EventManager.RegisterRoutedEvent("KeyUp", RoutingStrategy.Bubble, typeof(KeyEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the PreviewGamepadDown routed event: a gamepad button is pressed while the element has focus (tunnels).
        /// </summary>
        public static readonly RoutedEvent PreviewGamepadDownEvent =
            EventManager.RegisterRoutedEvent("PreviewGamepadDown", RoutingStrategy.Tunnel, typeof(GamepadButtonEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the GamepadDown routed event: a gamepad button is pressed while the element has focus.
        /// </summary>
        public static readonly RoutedEvent GamepadDownEvent =
            EventManager.RegisterRoutedEvent("GamepadDown", RoutingStrategy.Bubble, typeof(GamepadButtonEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the PreviewGamepadMove routed event: the D-pad or a stick moves while the element has focus (tunnels).
        /// </summary>
        public static readonly RoutedEvent PreviewGamepadMoveEvent =
            EventManager.RegisterRoutedEvent("PreviewGamepadMove", RoutingStrategy.Tunnel, typeof(GamepadMoveEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the GamepadMove routed event: the D-pad or a stick moves while the element has focus.
        /// </summary>
        public static readonly RoutedEvent GamepadMoveEvent =
            EventManager.RegisterRoutedEvent("GamepadMove", RoutingStrategy.Bubble, typeof(GamepadMoveEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the GotFocus routed event: the element gets focus.
        /// </summary>
        public static readonly RoutedEvent GotFocusEvent =
            EventManager.RegisterRoutedEvent("GotFocus", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the LostFocus routed event: the element loses focus; the source is the element that took focus.
        /// </summary>
        public static readonly RoutedEvent LostFocusEvent =
            EventManager.RegisterRoutedEvent("LostFocus", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the RequestBringIntoView routed event: the element asks its scrolling ancestors to show it.
        /// </summary>
        public static readonly RoutedEvent RequestBringIntoViewEvent =
            EventManager.RegisterRoutedEvent("RequestBringIntoView", RoutingStrategy.Bubble, typeof(RequestBringIntoViewEventHandler), typeof(UIElement));

        /// <summary>
        /// Identifies the IsFocused dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(UIElement), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the IsMouseOver dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(UIElement), new FrameworkPropertyMetadata(false));

        // The hooks run as class handlers, so each element on an event's route gets its hook
        // called while the event is unhandled. Registered after the event fields above, which
        // the same file initializes first.
        private static readonly bool inputHooksRegistered = RegisterInputHooks();

        private bool focusable = true;

        /// <summary>
        /// Occurs when the pointer moves over the element (tunnels).
        /// </summary>
        public event MouseEventHandler PreviewMouseMove
        {
            add { this.AddHandler(PreviewMouseMoveEvent, value); }
            remove { this.RemoveHandler(PreviewMouseMoveEvent, value); }
        }

        /// <summary>
        /// Occurs when the pointer moves over the element.
        /// </summary>
        public event MouseEventHandler MouseMove
        {
            add { this.AddHandler(MouseMoveEvent, value); }
            remove { this.RemoveHandler(MouseMoveEvent, value); }
        }

        /// <summary>
        /// Occurs when a mouse button is pressed over the element (tunnels).
        /// </summary>
        public event MouseButtonEventHandler PreviewMouseDown
        {
            add { this.AddHandler(PreviewMouseDownEvent, value); }
            remove { this.RemoveHandler(PreviewMouseDownEvent, value); }
        }

        /// <summary>
        /// Occurs when a mouse button is pressed over the element.
        /// </summary>
        public event MouseButtonEventHandler MouseDown
        {
            add { this.AddHandler(MouseDownEvent, value); }
            remove { this.RemoveHandler(MouseDownEvent, value); }
        }

        /// <summary>
        /// Occurs when a mouse button is released over the element (tunnels).
        /// </summary>
        public event MouseButtonEventHandler PreviewMouseUp
        {
            add { this.AddHandler(PreviewMouseUpEvent, value); }
            remove { this.RemoveHandler(PreviewMouseUpEvent, value); }
        }

        /// <summary>
        /// Occurs when a mouse button is released over the element.
        /// </summary>
        public event MouseButtonEventHandler MouseUp
        {
            add { this.AddHandler(MouseUpEvent, value); }
            remove { this.RemoveHandler(MouseUpEvent, value); }
        }

        /// <summary>
        /// Occurs when the mouse wheel turns over the element (tunnels).
        /// </summary>
        public event MouseWheelEventHandler PreviewMouseWheel
        {
            add { this.AddHandler(PreviewMouseWheelEvent, value); }
            remove { this.RemoveHandler(PreviewMouseWheelEvent, value); }
        }

        /// <summary>
        /// Occurs when the mouse wheel turns over the element.
        /// </summary>
        public event MouseWheelEventHandler MouseWheel
        {
            add { this.AddHandler(MouseWheelEvent, value); }
            remove { this.RemoveHandler(MouseWheelEvent, value); }
        }

        /// <summary>
        /// Occurs when a key is pressed while the element has focus (tunnels).
        /// </summary>
        public event KeyEventHandler PreviewKeyDown
        {
            add { this.AddHandler(PreviewKeyDownEvent, value); }
            remove { this.RemoveHandler(PreviewKeyDownEvent, value); }
        }

        /// <summary>
        /// Occurs when a key is pressed while the element has focus.
        /// </summary>
        public event KeyEventHandler KeyDown
        {
            add { this.AddHandler(KeyDownEvent, value); }
            remove { this.RemoveHandler(KeyDownEvent, value); }
        }

        /// <summary>
        /// Occurs when a key is released while the element has focus.
        /// </summary>
        public event KeyEventHandler KeyUp
        {
            add { this.AddHandler(KeyUpEvent, value); }
            remove { this.RemoveHandler(KeyUpEvent, value); }
        }

        /// <summary>
        /// Occurs when a gamepad button is pressed while the element has focus (tunnels).
        /// </summary>
        public event GamepadButtonEventHandler PreviewGamepadDown
        {
            add { this.AddHandler(PreviewGamepadDownEvent, value); }
            remove { this.RemoveHandler(PreviewGamepadDownEvent, value); }
        }

        /// <summary>
        /// Occurs when a gamepad button is pressed while the element has focus.
        /// </summary>
        public event GamepadButtonEventHandler GamepadDown
        {
            add { this.AddHandler(GamepadDownEvent, value); }
            remove { this.RemoveHandler(GamepadDownEvent, value); }
        }

        /// <summary>
        /// Occurs when the D-pad or a stick moves while the element has focus (tunnels).
        /// </summary>
        public event GamepadMoveEventHandler PreviewGamepadMove
        {
            add { this.AddHandler(PreviewGamepadMoveEvent, value); }
            remove { this.RemoveHandler(PreviewGamepadMoveEvent, value); }
        }

        /// <summary>
        /// Occurs when the D-pad or a stick moves while the element has focus.
        /// </summary>
        public event GamepadMoveEventHandler GamepadMove
        {
            add { this.AddHandler(GamepadMoveEvent, value); }
            remove { this.RemoveHandler(GamepadMoveEvent, value); }
        }

        /// <summary>
        /// Occurs when the element gets focus.
        /// </summary>
        public event RoutedEventHandler GotFocus
        {
            add { this.AddHandler(GotFocusEvent, value); }
            remove { this.RemoveHandler(GotFocusEvent, value); }
        }

        /// <summary>
        /// Occurs when the element loses focus; the source is the element that took focus.
        /// </summary>
        public event RoutedEventHandler LostFocus
        {
            add { this.AddHandler(LostFocusEvent, value); }
            remove { this.RemoveHandler(LostFocusEvent, value); }
        }

        /// <summary>
        /// Occurs when the element asks its scrolling ancestors to show it.
        /// </summary>
        public event RequestBringIntoViewEventHandler RequestBringIntoView
        {
            add { this.AddHandler(RequestBringIntoViewEvent, value); }
            remove { this.RemoveHandler(RequestBringIntoViewEvent, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the element can take focus (default true).
        /// </summary>
        public bool Focusable
        {
            get { return this.focusable; }
            set { this.focusable = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the element has focus.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)this.GetValue(IsFocusedProperty); }
            internal set { this.SetValue(IsFocusedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pointer is over the element (set by hit testing).
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)this.GetValue(IsMouseOverProperty); }
            set { this.SetValue(IsMouseOverProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the element captured the mouse.
        /// </summary>
        public bool IsMouseCaptured { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the element captured touch.
        /// </summary>
        public bool IsTouchCaptured { get; internal set; }

        /// <summary>
        /// Gives the element focus, when it is focusable, enabled and visible.
        /// </summary>
        /// <returns>True when the element has focus.</returns>
        public bool Focus()
        {
            return InputManager.Current.Focus(this);
        }

        /// <summary>
        /// Sends all mouse events to this element until it releases capture.
        /// </summary>
        /// <returns>True.</returns>
        public bool CaptureMouse()
        {
            InputManager.Current.MouseDevice.Capture(this);
            return true;
        }

        /// <summary>
        /// Releases mouse capture, if this element holds it.
        /// </summary>
        public void ReleaseMouseCapture()
        {
            if (this.IsMouseCaptured)
            {
                InputManager.Current.MouseDevice.Capture(null);
            }
        }

        /// <summary>
        /// Sends all touch events to this element until it releases capture.
        /// </summary>
        /// <returns>True.</returns>
        public bool CaptureTouch()
        {
            InputManager.Current.TouchDevice.Capture(this);
            return true;
        }

        /// <summary>
        /// Releases touch capture, if this element holds it.
        /// </summary>
        public void ReleaseTouchCapture()
        {
            if (this.IsTouchCaptured)
            {
                InputManager.Current.TouchDevice.Capture(null);
            }
        }

        /// <summary>
        /// Raises RequestBringIntoView, so scrolling ancestors show this element.
        /// </summary>
        public void BringIntoView()
        {
            RequestBringIntoViewEventArgs args = new RequestBringIntoViewEventArgs();
            args.RoutedEvent = RequestBringIntoViewEvent;
            args.TargetObject = this;
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Called when an unhandled PreviewMouseDown reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled MouseDown reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnMouseDown(MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled MouseUp reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled MouseMove reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled PreviewMouseWheel reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled KeyDown reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled LostFocus reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled PreviewGamepadDown reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnPreviewGamepadDown(object sender, GamepadButtonEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled GamepadDown reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnGamepadDown(GamepadButtonEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled PreviewGamepadMove reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnPreviewGamepadMove(object sender, GamepadMoveEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled GamepadMove reaches this element; override to handle it.
        /// </summary>
        /// <param name="sender">The element the event reached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnGamepadMove(object sender, GamepadMoveEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled PreviewTouchDown reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnPreviewTouchDown(TouchEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled TouchDown reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnTouchDown(TouchEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled TouchMove reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnTouchMove(TouchEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled TouchUp reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnTouchUp(TouchEventArgs e)
        {
        }

        /// <summary>
        /// Called when an unhandled TouchGesture reaches this element; override to handle it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnTouchGesture(TouchGestureEventArgs e)
        {
        }

        private static bool RegisterInputHooks()
        {
            System.Type type = typeof(UIElement);
            EventManager.RegisterClassHandler(type, PreviewMouseDownEvent, new MouseButtonEventHandler((s, e) => ((UIElement)s).OnPreviewMouseDown(s, e)));
            EventManager.RegisterClassHandler(type, MouseDownEvent, new MouseButtonEventHandler((s, e) => ((UIElement)s).OnMouseDown(e)));
            EventManager.RegisterClassHandler(type, MouseUpEvent, new MouseButtonEventHandler((s, e) => ((UIElement)s).OnMouseUp(s, e)));
            EventManager.RegisterClassHandler(type, MouseMoveEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnMouseMove(s, e)));
            EventManager.RegisterClassHandler(type, PreviewMouseWheelEvent, new MouseWheelEventHandler((s, e) => ((UIElement)s).OnPreviewMouseWheel(s, e)));
            EventManager.RegisterClassHandler(type, KeyDownEvent, new KeyEventHandler((s, e) => ((UIElement)s).OnKeyDown(e)));
            EventManager.RegisterClassHandler(type, LostFocusEvent, new RoutedEventHandler((s, e) => ((UIElement)s).OnLostFocus(s, e)));
            EventManager.RegisterClassHandler(type, PreviewGamepadDownEvent, new GamepadButtonEventHandler((s, e) => ((UIElement)s).OnPreviewGamepadDown(s, e)));
            EventManager.RegisterClassHandler(type, GamepadDownEvent, new GamepadButtonEventHandler((s, e) => ((UIElement)s).OnGamepadDown(e)));
            EventManager.RegisterClassHandler(type, PreviewGamepadMoveEvent, new GamepadMoveEventHandler((s, e) => ((UIElement)s).OnPreviewGamepadMove(s, e)));
            EventManager.RegisterClassHandler(type, GamepadMoveEvent, new GamepadMoveEventHandler((s, e) => ((UIElement)s).OnGamepadMove(s, e)));
            EventManager.RegisterClassHandler(type, Touch.PreviewTouchDownEvent, new TouchEventHandler((s, e) => ((UIElement)s).OnPreviewTouchDown(e)));
            EventManager.RegisterClassHandler(type, Touch.TouchDownEvent, new TouchEventHandler((s, e) => ((UIElement)s).OnTouchDown(e)));
            EventManager.RegisterClassHandler(type, Touch.TouchMoveEvent, new TouchEventHandler((s, e) => ((UIElement)s).OnTouchMove(e)));
            EventManager.RegisterClassHandler(type, Touch.TouchUpEvent, new TouchEventHandler((s, e) => ((UIElement)s).OnTouchUp(e)));
            EventManager.RegisterClassHandler(type, Touch.TouchGestureEvent, new TouchGestureEventHandler((s, e) => ((UIElement)s).OnTouchGesture(e)));
            return true;
        }
    }
}
