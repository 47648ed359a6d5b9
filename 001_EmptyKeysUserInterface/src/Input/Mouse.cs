using System;
using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// The mouse device: raises the mouse events on the element under the pointer (or on the
    /// element that captured the mouse), counts clicks and holds capture.
    /// </summary>
    public class Mouse
    {
        /// <summary>
        /// Presses of one button closer than this (seconds) and <see cref="DoubleClickDistance"/> add to the click count.
        /// </summary>
        public const double DoubleClickTime = 0.5;

        /// <summary>
        /// Presses of one button closer than this (pixels per axis) and <see cref="DoubleClickTime"/> add to the click count.
        /// </summary>
        public const float DoubleClickDistance = 4;

        private readonly ButtonInputListener[] buttonListeners = new ButtonInputListener[3];
        private readonly bool[] held = new bool[3];
        private UIElement captured;
        private double timestamp;
        private PointF lastPosition;
        private int lastWheelValue;
        private bool started;
        private MouseButton lastClickButton;
        private double lastClickTime;
        private PointF lastClickPosition;
        private int clickCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="Mouse"/> class.
        /// </summary>
        internal Mouse()
        {
            for (int i = 0; i < 3; i++)
            {
                MouseButton button = (MouseButton)i;
                ButtonInputListener listener = new ButtonInputListener(() => IsPressed(button));
                listener.Pressed += () => this.OnButton(button, listener, true);
                listener.Released += () => this.OnButton(button, listener, false);
                this.buttonListeners[i] = listener;
            }
        }

        /// <summary>
        /// Gets the element that captured the mouse, or null.
        /// </summary>
        public UIElement Captured
        {
            get { return this.captured; }
        }

        /// <summary>
        /// Gets or sets the element under the pointer (set each frame by hit testing, and by
        /// gamepad navigation to the focused element).
        /// </summary>
        public UIElement MouseOverElement { get; set; }

        /// <summary>
        /// Gets or sets the cursor to show instead of the element's own, or null.
        /// </summary>
        public CursorType? OverrideCursorType { get; set; }

        /// <summary>
        /// Sends all mouse events to an element until it is released; null releases capture.
        /// </summary>
        /// <param name="element">The element, or null.</param>
        public void Capture(UIElement element)
        {
            if (this.captured != null && this.captured != element)
            {
                this.captured.IsMouseCaptured = false;
            }

            this.captured = element;
            if (element != null)
            {
                element.IsMouseCaptured = true;
            }
        }

        /// <summary>
        /// Gets the pointer position in viewport pixels.
        /// </summary>
        /// <returns>The position.</returns>
        public PointF GetPosition()
        {
            MouseStateBase state = Engine.Instance.InputDevice.MouseState;
            Rect viewport = Engine.Instance.Renderer.GetViewport();
            return new PointF(state.NormalizedX * viewport.Width, state.NormalizedY * viewport.Height);
        }

        /// <summary>
        /// Gets the pointer position relative to an element's render position.
        /// </summary>
        /// <param name="relativeTo">The element.</param>
        /// <returns>The position.</returns>
        public PointF GetPosition(UIElement relativeTo)
        {
            PointF position = this.GetPosition();
            position.X -= relativeTo.RenderPosition.X;
            position.Y -= relativeTo.RenderPosition.Y;
            return position;
        }

        /// <summary>
        /// Reads the mouse state and raises the events of this frame.
        /// </summary>
        /// <param name="uiRoot">The root.</param>
        /// <param name="elapsedGameTime">The time since the last frame, in milliseconds.</param>
        /// <param name="totalTime">The timestamp of this frame, in seconds.</param>
        internal void Update(UIRoot uiRoot, double elapsedGameTime, double totalTime)
        {
            this.timestamp = totalTime;
            MouseStateBase state = Engine.Instance.InputDevice.MouseState;
            state.Update();
            if (!this.started)
            {
                this.started = true;
                this.lastWheelValue = state.ScrollWheelValue;
            }

            PointF position = new PointF(state.NormalizedX, state.NormalizedY);
            int delta = state.ScrollWheelValue - this.lastWheelValue;
            this.lastWheelValue = state.ScrollWheelValue;
            bool buttonChanged = false;
            for (int i = 0; i < 3; i++)
            {
                buttonChanged |= IsPressed((MouseButton)i) != this.held[i];
            }

            // Hit testing also hides the root's gamepad help, so it runs only in frames where the
            // mouse moved, pressed or released a button, or turned the wheel.
            if (position != this.lastPosition || buttonChanged || delta != 0)
            {
                this.MouseOverElement = uiRoot.InputHitTest(state.NormalizedX, state.NormalizedY);
            }

            if (position != this.lastPosition)
            {
                this.lastPosition = position;
                UIElement target = this.GetTarget();
                if (target != null)
                {
                    MouseEventArgs preview = new MouseEventArgs(state, totalTime, UIElement.PreviewMouseMoveEvent, target);
                    target.RaiseEvent(preview);
                    if (!preview.Handled)
                    {
                        target.RaiseEvent(new MouseEventArgs(state, totalTime, UIElement.MouseMoveEvent, target));
                    }
                }
            }

            foreach (ButtonInputListener listener in this.buttonListeners)
            {
                listener.Update(elapsedGameTime);
            }

            if (delta != 0)
            {
                UIElement target = this.GetTarget();
                if (target != null)
                {
                    MouseWheelEventArgs preview = new MouseWheelEventArgs(delta, state, totalTime, UIElement.PreviewMouseWheelEvent, target);
                    target.RaiseEvent(preview);
                    if (!preview.Handled)
                    {
                        target.RaiseEvent(new MouseWheelEventArgs(delta, state, totalTime, UIElement.MouseWheelEvent, target));
                    }
                }
            }
        }

        private static bool IsPressed(MouseButton button)
        {
            MouseStateBase state = Engine.Instance.InputDevice.MouseState;
            switch (button)
            {
                case MouseButton.Left:
                    return state.IsLeftButtonPressed;
                case MouseButton.Middle:
                    return state.IsMiddleButtonPressed;
                default:
                    return state.IsRightButtonPressed;
            }
        }

        private UIElement GetTarget()
        {
            return this.captured ?? this.MouseOverElement;
        }

        private void OnButton(MouseButton button, ButtonInputListener listener, bool down)
        {
            // A repeat of a held button (through its listener) is no new click.
            int count = 1;
            bool repeat = down && this.held[(int)button];
            this.held[(int)button] = down;
            if (down && !repeat)
            {
                PointF position = this.GetPosition();
                bool close = button == this.lastClickButton && this.clickCount > 0 &&
                    this.timestamp - this.lastClickTime <= DoubleClickTime &&
                    Math.Abs(position.X - this.lastClickPosition.X) <= DoubleClickDistance &&
                    Math.Abs(position.Y - this.lastClickPosition.Y) <= DoubleClickDistance;
                this.clickCount = close ? this.clickCount + 1 : 1;
                this.lastClickButton = button;
                this.lastClickTime = this.timestamp;
                this.lastClickPosition = position;
                count = this.clickCount;
            }

            UIElement target = this.GetTarget();
            if (target == null)
            {
                return;
            }

            MouseStateBase state = Engine.Instance.InputDevice.MouseState;
            MouseButtonEventArgs preview = new MouseButtonEventArgs(button, state, this.timestamp, down ? UIElement.PreviewMouseDownEvent : UIElement.PreviewMouseUpEvent, target);
            preview.ClickCount = count;
            preview.InputListener = listener;
            target.RaiseEvent(preview);
            if (!preview.Handled)
            {
                MouseButtonEventArgs args = new MouseButtonEventArgs(button, state, this.timestamp, down ? UIElement.MouseDownEvent : UIElement.MouseUpEvent, target);
                args.ClickCount = count;
                args.InputListener = listener;
                target.RaiseEvent(args);
            }
        }
    }
}
