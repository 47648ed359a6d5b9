namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Describes single virtual keyboard key
    /// </summary>
    public class VirtualKeyboardMapItem
    {
        /// <summary>
        /// Gets or sets the row.
        /// </summary>
        /// <value>
        /// The row.
        /// </value>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the key code.
        /// </summary>
        /// <value>
        /// The key code.
        /// </value>
        public KeyCode KeyCode { get; set; }

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>
        /// The type of the item.
        /// </value>
        public MapItemType ItemType { get; set; }

        /// <summary>
        /// Gets or sets the name of the special key.
        /// </summary>
        /// <value>
        /// The name of the special key.
        /// </value>
        public string SpecialKeyName { get; set; }

        /// <summary>
        /// Gets or sets the keyboard mode to which this key belongs.
        /// </summary>
        /// <value>
        /// The keyboard mode.
        /// </value>
        public VirtualKeyboardMode KeyboardMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether shift is pressed.
        /// </summary>
        /// <value>
        /// if set to <c>true</c> [shift].
        /// </value>
        public bool Shift { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualKeyboardMapItem"/> class.
        /// </summary>
        public VirtualKeyboardMapItem()
        {
            // By default a new item is a plain key in letters mode. Row and Column start at zero,
            // and SpecialKeyName starts as null.
            this.ItemType = MapItemType.Key;
            this.KeyboardMode = VirtualKeyboardMode.Letters;
        }
    }
}
