namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Gives the keyboard layout that turns keys into characters.
    /// </summary>
    public class InputLanguageManager
    {
        private readonly KeyboardLayout layout = new KeyboardLayout();

        /// <summary>
        /// Gets the input language manager.
        /// </summary>
        public static InputLanguageManager Current { get; } = new InputLanguageManager();

        /// <summary>
        /// Gets the current keyboard layout.
        /// </summary>
        /// <returns>The layout.</returns>
        public KeyboardLayout GetCurrentKeyboardLayout()
        {
            return this.layout;
        }
    }
}
