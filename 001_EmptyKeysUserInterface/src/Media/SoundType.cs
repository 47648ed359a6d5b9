namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// The user interface sounds the audio device plays.
    /// </summary>
    public enum SoundType
    {
        /// <summary>
        /// The mouse enters a check box.
        /// </summary>
        CheckBoxHover,

        /// <summary>
        /// The mouse enters a radio button.
        /// </summary>
        RadioButtonHover,

        /// <summary>
        /// The selection moves in a list.
        /// </summary>
        ListBoxMove,

        /// <summary>
        /// An item of a list is selected.
        /// </summary>
        ListBoxSelect,

        /// <summary>
        /// A key is typed into a text box.
        /// </summary>
        TextBoxKeyPress,

        /// <summary>
        /// The keyboard focus moves.
        /// </summary>
        FocusChanged,
    }
}
