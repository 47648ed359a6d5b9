using System.Text;

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// A font of the engine back end.
    /// </summary>
    public abstract class FontBase
    {
        /// <summary>
        /// Gets how the font is drawn.
        /// </summary>
        public abstract FontEffectType EffectType { get; }

        /// <summary>
        /// Gets the height of a line in pixels.
        /// </summary>
        public abstract float LineSpacing { get; }

        /// <summary>
        /// Measures text in layout units: its size in pixels divided by the DPI scales.
        /// </summary>
        /// <param name="text">The text, lines separated by '\n'.</param>
        /// <param name="dpiScaleX">The horizontal DPI scale.</param>
        /// <param name="dpiScaleY">The vertical DPI scale.</param>
        /// <returns>The size of the text.</returns>
        public abstract Size MeasureString(string text, float dpiScaleX, float dpiScaleY);

        /// <summary>
        /// Measures text in layout units: its size in pixels divided by the DPI scales.
        /// </summary>
        /// <param name="text">The text, lines separated by '\n'.</param>
        /// <param name="dpiScaleX">The horizontal DPI scale.</param>
        /// <param name="dpiScaleY">The vertical DPI scale.</param>
        /// <returns>The size of the text.</returns>
        public Size MeasureString(StringBuilder text, float dpiScaleX, float dpiScaleY)
        {
            return this.MeasureString(text.ToString(), dpiScaleX, dpiScaleY);
        }
    }
}
