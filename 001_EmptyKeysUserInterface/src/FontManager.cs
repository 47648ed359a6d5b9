using System.Collections.Generic;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Hands out the engine's fonts, one per family, size and style, and holds the defaults that
    /// Control's font properties start from.
    /// </summary>
    public class FontManager
    {
        private static FontBase defaultFont;

        private readonly Dictionary<string, FontBase> fonts = new Dictionary<string, FontBase>();

        static FontManager()
        {
            Instance = new FontManager();
            DefaultFontFamily = new FontFamily("Default");
            DefaultFontSize = 20f;
        }

        /// <summary>
        /// Gets or sets the default font. Unless set, it is the engine's font of the default family
        /// and size, fetched on first use (so an engine must exist by then).
        /// </summary>
        public static FontBase DefaultFont
        {
            get
            {
                if (defaultFont == null)
                {
                    defaultFont = Instance.GetFont(DefaultFontFamily.Source, DefaultFontSize, FontStyle.Regular);
                }

                return defaultFont;
            }

            set
            {
                defaultFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the default font family ("Default").
        /// </summary>
        public static FontFamily DefaultFontFamily { get; set; }

        /// <summary>
        /// Gets or sets the default font size (20).
        /// </summary>
        public static float DefaultFontSize { get; set; }

        /// <summary>
        /// Gets the font manager.
        /// </summary>
        public static FontManager Instance { get; private set; }

        /// <summary>
        /// Gets the font of a family, size and style from the engine, the same object for the same request.
        /// </summary>
        /// <param name="familyName">The family name.</param>
        /// <param name="size">The size.</param>
        /// <param name="style">The style.</param>
        /// <returns>The font.</returns>
        public FontBase GetFont(string familyName, float size, FontStyle style)
        {
            string key = familyName + "|" + size + "|" + style;
            FontBase font;
            if (!this.fonts.TryGetValue(key, out font))
            {
                font = Engine.Instance.Renderer.GetFont(familyName, size, style);
                this.fonts[key] = font;
            }

            return font;
        }
    }
}
