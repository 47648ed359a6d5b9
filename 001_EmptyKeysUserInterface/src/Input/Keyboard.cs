using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// The keyboard device: raises key events on the focused element (or the root when nothing
    /// has focus), tells which modifiers are held and shows the root's virtual keyboard.
    /// </summary>
    public class Keyboard
    {
        private readonly InputManager manager;
        private readonly List<KeyInputListener> listeners = new List<KeyInputListener>();
        private static bool virtualShift;
        private double timestamp;

        /// <summary>
        /// Initializes a new instance of the <see cref="Keyboard"/> class.
        /// </summary>
        /// <param name="manager">The input manager that owns the device.</param>
        internal Keyboard(InputManager manager)
        {
            this.manager = manager;
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (key == KeyCode.None)
                {
                    continue;
                }

                KeyInputListener listener = new KeyInputListener(key);
                listener.Pressed += () => this.OnKey(listener, true);
                listener.Released += () => this.OnKey(listener, false);
                this.listeners.Add(listener);
            }
        }

        /// <summary>
        /// Gets a value indicating whether an Alt key is held.
        /// </summary>
        public static bool IsAltPressed
        {
            get { return IsKeyPressed(KeyCode.LeftAlt) || IsKeyPressed(KeyCode.RightAlt); }
        }

        /// <summary>
        /// Gets a value indicating whether a Control key is held.
        /// </summary>
        public static bool IsControlPressed
        {
            get { return IsKeyPressed(KeyCode.LeftControl) || IsKeyPressed(KeyCode.RightControl); }
        }

        /// <summary>
        /// Gets a value indicating whether a Shift key is held.
        /// </summary>
        public static bool IsShiftPressed
        {
            get { return virtualShift || IsKeyPressed(KeyCode.LeftShift) || IsKeyPressed(KeyCode.RightShift); }
        }

        /// <summary>
        /// Gets the modifier keys held.
        /// </summary>
        public static ModifierKeys Modifiers
        {
            get
            {
                ModifierKeys modifiers = ModifierKeys.None;
                if (IsAltPressed)
                {
                    modifiers |= ModifierKeys.Alt;
                }

                if (IsControlPressed)
                {
                    modifiers |= ModifierKeys.Control;
                }

                if (IsShiftPressed)
                {
                    modifiers |= ModifierKeys.Shift;
                }

                return modifiers;
            }
        }

        private static bool IsKeyPressed(KeyCode key)
        {
            return Engine.Instance.InputDevice.KeyboardState.IsKeyPressed(key);
        }

        /// <summary>
        /// Shows the root's virtual keyboard, if it has one.
        /// </summary>
        public void ShowVirtualKeyboard()
        {
            this.SetVirtualKeyboardVisibility(Visibility.Visible);
        }

        /// <summary>
        /// Hides the root's virtual keyboard, if it has one.
        /// </summary>
        public void HideVirtualKeyboard()
        {
            this.SetVirtualKeyboardVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Raises PreviewKeyDown and KeyDown for a key typed on the virtual keyboard; while they
        /// run, IsShiftPressed is true when <paramref name="shift"/> is.
        /// </summary>
        /// <param name="target">The element that gets the key.</param>
        /// <param name="key">The key.</param>
        /// <param name="shift">Whether the key is typed with Shift.</param>
        internal static void RaiseKeyDown(UIElement target, KeyCode key, bool shift)
        {
            virtualShift = shift;
            RaiseKeyDown(target, key, InputManager.Current.KeyboardDevice.timestamp, null);
            virtualShift = false;
        }

        /// <summary>
        /// Reads the keyboard state and raises the key events of this frame.
        /// </summary>
        /// <param name="elapsedGameTime">The time since the last frame, in milliseconds.</param>
        /// <param name="totalTime">The timestamp of this frame, in seconds.</param>
        internal void Update(double elapsedGameTime, double totalTime)
        {
            this.timestamp = totalTime;
            Engine.Instance.InputDevice.KeyboardState.Update();
            foreach (KeyInputListener listener in this.listeners)
            {
                listener.Update(elapsedGameTime);
            }
        }

        private void SetVirtualKeyboardVisibility(Visibility visibility)
        {
            UIRoot root = this.manager.Root;
            if (root != null && root.VirtualKeyboard != null)
            {
                root.VirtualKeyboard.Visibility = visibility;
            }
        }

        private void OnKey(KeyInputListener listener, bool down)
        {
            // Read at each key, so a key that moved focus sends the next key to the new element.
            UIElement target = this.manager.FocusedElement ?? this.manager.Root;
            if (target == null)
            {
                return;
            }

            if (!down)
            {
                target.RaiseEvent(new KeyEventArgs(listener.Key, this.timestamp, UIElement.KeyUpEvent, listener));
                return;
            }

            RaiseKeyDown(target, listener.Key, this.timestamp, listener);
        }

        private static void RaiseKeyDown(UIElement target, KeyCode key, double timestamp, KeyInputListener listener)
        {
            KeyEventArgs preview = new KeyEventArgs(key, timestamp, UIElement.PreviewKeyDownEvent, listener);
            target.RaiseEvent(preview);
            if (!preview.Handled)
            {
                target.RaiseEvent(new KeyEventArgs(key, timestamp, UIElement.KeyDownEvent, listener));
            }
        }
    }
}
