// Stand-in for the host's clipboard: it keeps the text in memory.
using EmptyKeys.UserInterface.Mvvm;

namespace EngineStandIn
{
    /// <summary>
    /// A clipboard that keeps its text in memory.
    /// </summary>
    public class StandInClipboard : IClipboardService
    {
        private string text = string.Empty;

        /// <summary>
        /// Gets the stored text.
        /// </summary>
        /// <returns>The text.</returns>
        public string GetText()
        {
            return this.text;
        }

        /// <summary>
        /// Stores the text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetText(string text)
        {
            this.text = text;
        }
    }
}
