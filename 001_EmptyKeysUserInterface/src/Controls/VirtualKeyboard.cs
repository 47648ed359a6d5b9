using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// On-screen keyboard: lays out a key button for each item of its map in the template's key grid
    /// and types a pressed key into the focused element, as that key on a keyboard would.
    /// </summary>
    public class VirtualKeyboard : Control
    {
        /// <summary>
        /// The name of the template's Grid that holds the keys.
        /// </summary>
        public const string KeyGridName = "PART_KeyGrid";

        private static readonly Type typeOfThis = typeof(VirtualKeyboard);
        private static DependencyObjectType dependencyType;

        private readonly List<Button> keys = new List<Button>();
        private VirtualKeyboardMode mode;
        private bool isShiftOn;

        static VirtualKeyboard()
        {
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualKeyboard"/> class with the default map.
        /// It starts collapsed; the keyboard device shows it.
        /// </summary>
        public VirtualKeyboard()
        {
            this.KeyMap = CreateDefaultMap();
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Gets or sets the keys; set it before the template is applied.
        /// </summary>
        public List<VirtualKeyboardMapItem> KeyMap { get; set; }

        /// <summary>
        /// Gets or sets the mode; only the keys of this mode are shown.
        /// </summary>
        public VirtualKeyboardMode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                this.mode = value;
                this.UpdateKeys();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether shift is on: keys are shown and typed shifted
        /// until the next key is typed.
        /// </summary>
        public bool IsShiftOn
        {
            get
            {
                return this.isShiftOn;
            }

            set
            {
                this.isShiftOn = value;
                this.UpdateKeys();
            }
        }

        /// <summary>
        /// Builds a key button for each map item in the template's key grid.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.keys.Clear();
            Grid grid = StyleHelper.FindNameInTemplateContent(this, KeyGridName, this.Template) as Grid;
            if (grid == null)
            {
                return;
            }

            int rows = 0;
            int columns = 0;
            foreach (VirtualKeyboardMapItem item in this.KeyMap)
            {
                rows = Math.Max(rows, item.Row + 1);
                columns = Math.Max(columns, item.Column + 1);
            }

            for (int i = 0; i < rows; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }

            for (int i = 0; i < columns; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }

            foreach (VirtualKeyboardMapItem item in this.KeyMap)
            {
                Button key = new Button();
                key.Tag = item;
                key.Focusable = false;
                key.IsTabStop = false;
                key.Click += this.OnKeyClick;
                Grid.SetRow(key, item.Row);
                Grid.SetColumn(key, item.Column);
                grid.Children.Add(key);
                this.keys.Add(key);
            }

            this.UpdateKeys();
        }

        /// <summary>
        /// Shows the keys of the current mode, labelled for the current shift state.
        /// </summary>
        private void UpdateKeys()
        {
            KeyboardLayout layout = InputLanguageManager.Current.GetCurrentKeyboardLayout();
            foreach (Button key in this.keys)
            {
                VirtualKeyboardMapItem item = (VirtualKeyboardMapItem)key.Tag;
                key.Visibility = item.KeyboardMode == this.mode ? Visibility.Visible : Visibility.Collapsed;
                char character;
                layout.GetInputCharacter(item.KeyCode, item.Shift || this.isShiftOn, out character);
                key.Content = item.SpecialKeyName ?? character.ToString();
            }
        }

        private void OnKeyClick(object sender, RoutedEventArgs e)
        {
            VirtualKeyboardMapItem item = (VirtualKeyboardMapItem)((Button)sender).Tag;
            switch (item.ItemType)
            {
                case MapItemType.Shift:
                    this.IsShiftOn = !this.isShiftOn;
                    break;
                case MapItemType.ModeSwitch:
                    this.Mode = this.mode == VirtualKeyboardMode.Letters ? VirtualKeyboardMode.Numbers : VirtualKeyboardMode.Letters;
                    break;
                default:
                    UIElement target = InputManager.Current.FocusedElement;
                    if (target != null)
                    {
                        Keyboard.RaiseKeyDown(target, item.KeyCode, item.Shift || this.isShiftOn);
                    }

                    // Shift holds for one key only.
                    if (this.isShiftOn)
                    {
                        this.IsShiftOn = false;
                    }

                    break;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Creates the default map: letters (with shift, backspace, enter, space and a switch to
        /// numbers) and numbers (digits, their shifted symbols and a switch back to letters).
        /// </summary>
        /// <returns>The map.</returns>
        private static List<VirtualKeyboardMapItem> CreateDefaultMap()
        {
            List<VirtualKeyboardMapItem> map = new List<VirtualKeyboardMapItem>();
            string[] letterRows = { "QWERTYUIOP", "ASDFGHJKL", "ZXCVBNM" };
            for (int row = 0; row < letterRows.Length; row++)
            {
                for (int column = 0; column < letterRows[row].Length; column++)
                {
                    // Key codes follow the Windows virtual-key numbers: a letter's code is its
                    // upper-case character, a digit's code its character.
                    map.Add(new VirtualKeyboardMapItem() { Row = row, Column = column + (row == 2 ? 1 : 0), KeyCode = (KeyCode)letterRows[row][column] });
                }
            }

            string digits = "1234567890";
            for (int column = 0; column < digits.Length; column++)
            {
                KeyCode digit = (KeyCode)digits[column];
                map.Add(new VirtualKeyboardMapItem() { Row = 0, Column = column, KeyCode = digit, KeyboardMode = VirtualKeyboardMode.Numbers });
                map.Add(new VirtualKeyboardMapItem() { Row = 1, Column = column, KeyCode = digit, KeyboardMode = VirtualKeyboardMode.Numbers, Shift = true });
            }

            foreach (VirtualKeyboardMode mode in new[] { VirtualKeyboardMode.Letters, VirtualKeyboardMode.Numbers })
            {
                bool letters = mode == VirtualKeyboardMode.Letters;
                map.Add(new VirtualKeyboardMapItem() { Row = letters ? 1 : 2, Column = 9, KeyCode = KeyCode.Backspace, SpecialKeyName = "Back", KeyboardMode = mode });
                map.Add(new VirtualKeyboardMapItem() { Row = 2, Column = 8, KeyCode = KeyCode.Enter, SpecialKeyName = "Enter", KeyboardMode = mode });
                map.Add(new VirtualKeyboardMapItem() { Row = 3, Column = 0, ItemType = MapItemType.ModeSwitch, SpecialKeyName = letters ? "123" : "ABC", KeyboardMode = mode });
                map.Add(new VirtualKeyboardMapItem() { Row = 3, Column = 1, KeyCode = KeyCode.Space, SpecialKeyName = "Space", KeyboardMode = mode });
            }

            map.Add(new VirtualKeyboardMapItem() { Row = 2, Column = 0, ItemType = MapItemType.Shift, SpecialKeyName = "Shift" });
            return map;
        }
    }
}
