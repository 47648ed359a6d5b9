namespace EmptyKeys.UserInterface.Mvvm
{
    /// <summary>
    /// Clipboard access that the host provides for copy and paste.
    /// </summary>
    public interface IClipboardService
    {
        /// <summary>
        /// Gets the clipboard text.
        /// </summary>
        /// <returns>The text.</returns>
        string GetText();

        /// <summary>
        /// Puts text on the clipboard.
        /// </summary>
        /// <param name="text">The text.</param>
        void SetText(string text);
    }
}
