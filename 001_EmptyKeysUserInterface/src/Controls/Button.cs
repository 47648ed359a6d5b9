using System;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Represents a button that raises Click and runs its Command when the user presses and releases it.
    /// </summary>
    public class Button : ContentControl, ICommandSource
    {
        private static readonly Type typeOfThis = typeof(Button);
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// Identifies the Click routed event.
        /// </summary>
        public static readonly RoutedEvent ClickEvent;

        /// <summary>
        /// Identifies the Command dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty;

        /// <summary>
        /// Identifies the CommandParameter dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty;

        /// <summary>
        /// Identifies the IsPressed dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty;

        static Button()
        {
            ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeOfThis);
            CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeOfThis, new FrameworkPropertyMetadata(null));
            CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeOfThis, new FrameworkPropertyMetadata(null));
            IsPressedProperty = DependencyProperty.Register("IsPressed", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false));
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Button"/> class.
        /// </summary>
        public Button()
        {
        }

        /// <summary>
        /// Occurs when the button is clicked.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { this.AddHandler(ClickEvent, value); }
            remove { this.RemoveHandler(ClickEvent, value); }
        }

        /// <summary>
        /// Gets or sets the command run on a click.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the parameter passed to the command.
        /// </summary>
        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the button is held down.
        /// </summary>
        public bool IsPressed
        {
            get { return (bool)this.GetValue(IsPressedProperty); }
            protected set { this.SetValue(IsPressedProperty, value); }
        }

        /// <summary>
        /// Raises Click, then runs the command when it can execute.
        /// </summary>
        protected virtual void OnClick()
        {
            this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            CommandHelpers.ExecuteCommandSource(this);
        }

        /// <summary>
        /// Plays the hover sound; the base button has none.
        /// </summary>
        internal virtual void PlaySoundOnMouseEnter()
        {
        }

        /// <summary>
        /// A left press holds the button down and captures the mouse. A press repeated while the
        /// button is held (input repeat, enabled by RepeatButton) clicks.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ChangedButton == MouseButton.Left && this.IsEnabled)
            {
                if (this.IsPressed && this.IsMouseCaptured)
                {
                    this.OnClick();
                }
                else
                {
                    this.IsPressed = true;
                    this.CaptureMouse();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// A left release clicks when the pointer is still over the button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseUp(sender, e);
            if (e.ChangedButton == MouseButton.Left && this.IsMouseCaptured)
            {
                this.IsPressed = false;
                this.ReleaseMouseCapture();
                e.Handled = true;
                if (this.IsMouseOver)
                {
                    this.OnClick();
                }
            }
        }

        /// <summary>
        /// Enter or Space clicks the focused button.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if ((e.Key == KeyCode.Enter || e.Key == KeyCode.Space) && this.IsEnabled)
            {
                e.Handled = true;
                this.OnClick();
            }
        }

        /// <summary>
        /// The gamepad A button presses and clicks the focused button; it stays pressed until
        /// focus leaves, since the gamepad reports no release here.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnGamepadDown(GamepadButtonEventArgs e)
        {
            base.OnGamepadDown(e);
            if (e.ChangeButton == GamepadInput.AButton && this.IsEnabled)
            {
                this.IsPressed = true;
                e.Handled = true;
                this.OnClick();
            }
        }

        /// <summary>
        /// A touch holds the button down and captures the touch; a repeated touch down clicks.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnTouchDown(TouchEventArgs e)
        {
            base.OnTouchDown(e);
            if (this.IsEnabled)
            {
                if (this.IsPressed && this.IsTouchCaptured)
                {
                    this.OnClick();
                }
                else
                {
                    this.IsPressed = true;
                    this.CaptureTouch();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Lifting the touch clicks a pressed button.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);
            if (this.IsTouchCaptured)
            {
                this.IsPressed = false;
                this.ReleaseTouchCapture();
                e.Handled = true;
                this.OnClick();
            }
        }

        /// <summary>
        /// Clears a gamepad press when focus leaves.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        protected override void OnLostFocus(object sender, RoutedEventArgs e)
        {
            base.OnLostFocus(sender, e);
            this.IsPressed = false;
        }

        /// <summary>
        /// Plays the hover sound when hit testing finds the pointer newly over the button.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="isParentMouseOver">Whether the pointer is over the parent.</param>
        /// <returns>The element hit.</returns>
        internal override UIElement HitTest(PointF point, bool isParentMouseOver)
        {
            bool wasMouseOver = this.IsMouseOver;
            UIElement result = base.HitTest(point, isParentMouseOver);
            if (this.IsMouseOver && !wasMouseOver)
            {
                this.PlaySoundOnMouseEnter();
            }

            return result;
        }
    }
}
