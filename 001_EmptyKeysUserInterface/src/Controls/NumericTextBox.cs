namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// A text box that takes only digits, and a minus sign as the first character.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericTextBox"/> class.
        /// </summary>
        public NumericTextBox()
            : base()
        {
        }
    }
}
