using System.Collections.Generic;
using System.Linq;
using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Runs the input of a frame (mouse, keyboard, gamepad, touch), keeps the focused element and
    /// moves focus between tab stops. There is one per engine.
    /// </summary>
    public class InputManager
    {
        private static InputManager current;

        private readonly Engine engine;
        private readonly List<ButtonInputListener> gamepadListeners = new List<ButtonInputListener>();
        private PointF lastLeftStick;
        private PointF lastRightStick;
        private double totalTime;
        private double timestamp;

        private InputManager()
        {
            this.engine = Engine.Instance;
            this.MouseDevice = new Mouse();
            this.KeyboardDevice = new Keyboard(this);
            this.TouchDevice = new Touch();
            this.AddGamepadListener(GamepadInput.AButton, s => s.IsAButtonPressed);
            this.AddGamepadListener(GamepadInput.BButton, s => s.IsBButtonPressed);
            this.AddGamepadListener(GamepadInput.XButton, s => s.IsXButtonPressed);
            this.AddGamepadListener(GamepadInput.YButton, s => s.IsYButtonPressed);
            this.AddGamepadListener(GamepadInput.DPad, s => s.DPad.X != 0 || s.DPad.Y != 0);
        }

        /// <summary>
        /// Gets the input manager of the current engine (a new engine gets a new manager).
        /// </summary>
        public static InputManager Current
        {
            get
            {
                if (current == null || current.engine != Engine.Instance)
                {
                    current = new InputManager();
                }

                return current;
            }
        }

        /// <summary>
        /// Gets the focused element, or null.
        /// </summary>
        public UIElement FocusedElement { get; private set; }

        /// <summary>
        /// Gets the mouse device.
        /// </summary>
        public Mouse MouseDevice { get; private set; }

        /// <summary>
        /// Gets the keyboard device.
        /// </summary>
        public Keyboard KeyboardDevice { get; private set; }

        /// <summary>
        /// Gets the touch device.
        /// </summary>
        public Touch TouchDevice { get; private set; }

        /// <summary>
        /// Gets the root of the last update.
        /// </summary>
        internal UIRoot Root { get; private set; }

        /// <summary>
        /// Reads the input device and raises the input events of this frame.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="elapsedGameTime">The time since the last frame, in milliseconds.</param>
        public void Update(UIRoot root, double elapsedGameTime)
        {
            this.Root = root;
            this.totalTime += elapsedGameTime;

            // Event timestamps are in seconds.
            double timestamp = this.totalTime / 1000;
            this.MouseDevice.Update(root, elapsedGameTime, timestamp);
            this.KeyboardDevice.Update(elapsedGameTime, timestamp);
            this.UpdateGamepad(elapsedGameTime, timestamp);
            this.TouchDevice.Update(root, elapsedGameTime, timestamp);
        }

        /// <summary>
        /// Takes focus from the focused element.
        /// </summary>
        public void ClearFocus()
        {
            this.SetFocus(null);
        }

        /// <summary>
        /// Focuses the next tab stop after the focused one (the first when none is focused).
        /// </summary>
        /// <param name="isMessageBoxActive">Whether only the message box's tab stops count.</param>
        public void NavigateTabNext(bool isMessageBoxActive)
        {
            List<Control> stops = this.GetTabStops(isMessageBoxActive);
            if (stops.Count > 0)
            {
                int index = stops.IndexOf(this.FocusedElement as Control);
                stops[(index + 1) % stops.Count].Focus();
            }
        }

        /// <summary>
        /// Focuses the tab stop before the focused one (the last when none is focused).
        /// </summary>
        /// <param name="isMessageBoxActive">Whether only the message box's tab stops count.</param>
        public void NavigateTabPrevious(bool isMessageBoxActive)
        {
            List<Control> stops = this.GetTabStops(isMessageBoxActive);
            if (stops.Count > 0)
            {
                int index = stops.IndexOf(this.FocusedElement as Control);
                stops[(index <= 0 ? stops.Count : index) - 1].Focus();
            }
        }

        /// <summary>
        /// Focuses the first tab stop with the given TabIndex; nothing happens when there is none.
        /// </summary>
        /// <param name="tabIndex">The tab index.</param>
        /// <param name="isMessageBoxActive">Whether only the message box's tab stops count.</param>
        public void NavigateTabIndex(int tabIndex, bool isMessageBoxActive)
        {
            Control stop = this.GetTabStops(isMessageBoxActive).FirstOrDefault(c => c.TabIndex == tabIndex);
            if (stop != null)
            {
                stop.Focus();
            }
        }

        /// <summary>
        /// Focuses an element that is focusable, enabled and visible.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>True when the element has focus.</returns>
        internal bool Focus(UIElement element)
        {
            if (!element.Focusable || !element.IsEnabled || element.Visibility != Visibility.Visible)
            {
                return false;
            }

            this.SetFocus(element);
            return true;
        }

        /// <summary>
        /// Raises PreviewGamepadDown and, when that is not handled, GamepadDown on an element.
        /// </summary>
        /// <param name="target">The element.</param>
        /// <param name="button">The button.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="listener">The button's listener.</param>
        /// <returns>True when either event was handled.</returns>
        internal static bool RaiseGamepadDown(UIElement target, GamepadInput button, double timestamp, RepeatInputListener listener)
        {
            GamepadButtonEventArgs preview = new GamepadButtonEventArgs(button, timestamp, UIElement.PreviewGamepadDownEvent, target);
            preview.InputListener = listener;
            target.RaiseEvent(preview);
            if (preview.Handled)
            {
                return true;
            }

            GamepadButtonEventArgs args = new GamepadButtonEventArgs(button, timestamp, UIElement.GamepadDownEvent, target);
            args.InputListener = listener;
            target.RaiseEvent(args);
            return args.Handled;
        }

        private static void CollectTabStops(UIElement element, List<Control> stops)
        {
            if (element.Visibility != Visibility.Visible || !element.IsEnabled)
            {
                return;
            }

            Control control = element as Control;
            if (control != null && control.IsTabStop && control.Focusable)
            {
                stops.Add(control);
            }

            foreach (UIElement child in element.TreeChildren)
            {
                CollectTabStops(child, stops);
            }
        }

        private void SetFocus(UIElement element)
        {
            UIElement old = this.FocusedElement;
            if (old == element)
            {
                return;
            }

            this.FocusedElement = element;

            // LostFocus carries the element that took focus as its source (the old element
            // itself when focus is only cleared).
            if (old != null)
            {
                old.IsFocused = false;
                old.RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent, element));
            }

            if (element != null)
            {
                element.IsFocused = true;
                element.RaiseEvent(new RoutedEventArgs(UIElement.GotFocusEvent, element));
            }
        }

        private List<Control> GetTabStops(bool isMessageBoxActive)
        {
            List<Control> stops = new List<Control>();
            if (this.Root != null)
            {
                UIElement start = isMessageBoxActive ? MessageBox.Instance.GetWindow(this.Root) : this.Root;
                CollectTabStops(start, stops);
            }

            // OrderBy is stable, so equal tab indexes keep tree order.
            return stops.OrderBy(c => c.TabIndex).ToList();
        }

        private void AddGamepadListener(GamepadInput input, System.Func<GamepadStateBase, bool> isPressed)
        {
            ButtonInputListener listener = new ButtonInputListener(() => isPressed(Engine.Instance.InputDevice.GamepadState));
            listener.Pressed += () => this.OnGamepadPressed(input, listener);
            this.gamepadListeners.Add(listener);
        }

        private void UpdateGamepad(double elapsedGameTime, double timestamp)
        {
            GamepadStateBase state = Engine.Instance.InputDevice.GamepadState;
            state.Update();
            this.timestamp = timestamp;
            foreach (ButtonInputListener listener in this.gamepadListeners)
            {
                listener.Update(elapsedGameTime);
            }

            // Sticks report every frame they are off centre, and once more when they return.
            if (state.LeftThumbStick != this.lastLeftStick || state.LeftThumbStick != default(PointF))
            {
                this.RaiseGamepadMove(GamepadInput.LeftThumbStick, state.LeftThumbStick, null);
            }

            if (state.RightThumbStick != this.lastRightStick || state.RightThumbStick != default(PointF))
            {
                this.RaiseGamepadMove(GamepadInput.RightThumbStick, state.RightThumbStick, null);
            }

            this.lastLeftStick = state.LeftThumbStick;
            this.lastRightStick = state.RightThumbStick;
        }

        private void OnGamepadPressed(GamepadInput input, ButtonInputListener listener)
        {
            if (input == GamepadInput.DPad)
            {
                this.RaiseGamepadMove(input, Engine.Instance.InputDevice.GamepadState.DPad, listener);
                return;
            }

            UIElement target = this.FocusedElement ?? this.Root;
            if (target != null)
            {
                RaiseGamepadDown(target, input, this.timestamp, listener);
            }
        }

        private void RaiseGamepadMove(GamepadInput input, PointF vector, RepeatInputListener listener)
        {
            UIElement target = this.FocusedElement ?? this.Root;
            if (target == null)
            {
                return;
            }

            GamepadStateBase state = Engine.Instance.InputDevice.GamepadState;
            GamepadMoveEventArgs preview = new GamepadMoveEventArgs(input, vector, state, this.timestamp, UIElement.PreviewGamepadMoveEvent, target);
            preview.InputListener = listener;
            target.RaiseEvent(preview);
            if (!preview.Handled)
            {
                GamepadMoveEventArgs args = new GamepadMoveEventArgs(input, vector, state, this.timestamp, UIElement.GamepadMoveEvent, target);
                args.InputListener = listener;
                target.RaiseEvent(args);
            }
        }
    }
}
