// Stand-in for the game engine's fonts: fixed metrics instead of glyphs.
using System;
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Media;

namespace EngineStandIn
{
    /// <summary>
    /// A font whose every character is 0.5 × Size pixels wide and whose lines are Size pixels apart.
    /// </summary>
    public class StandInFont : FontBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandInFont"/> class.
        /// </summary>
        /// <param name="familyName">The family name.</param>
        /// <param name="size">The size in pixels.</param>
        /// <param name="style">The style.</param>
        public StandInFont(string familyName, float size, FontStyle style)
        {
            this.FamilyName = familyName;
            this.Size = size;
            this.Style = style;
        }

        /// <summary>
        /// Gets the family name.
        /// </summary>
        public string FamilyName { get; private set; }

        /// <summary>
        /// Gets the size in pixels.
        /// </summary>
        public float Size { get; private set; }

        /// <summary>
        /// Gets the style.
        /// </summary>
        public FontStyle Style { get; private set; }

        /// <summary>
        /// Gets None: the stand-in font is a plain font.
        /// </summary>
        public override FontEffectType EffectType
        {
            get { return FontEffectType.None; }
        }

        /// <summary>
        /// Gets the line spacing, equal to Size.
        /// </summary>
        public override float LineSpacing
        {
            get { return this.Size; }
        }

        /// <summary>
        /// Measures text: the longest line's characters × 0.5 × Size wide, lines × Size high, each
        /// divided by its DPI scale.
        /// </summary>
        /// <param name="text">The text, lines separated by '\n'.</param>
        /// <param name="dpiScaleX">The horizontal DPI scale.</param>
        /// <param name="dpiScaleY">The vertical DPI scale.</param>
        /// <returns>The size in layout units.</returns>
        public override Size MeasureString(string text, float dpiScaleX, float dpiScaleY)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.TrimEnd('\r').Length);
            }

            return new Size(longest * 0.5f * this.Size / dpiScaleX, lines.Length * this.Size / dpiScaleY);
        }

        /// <summary>
        /// Returns "family size style".
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return this.FamilyName + " " + this.Size + " " + this.Style;
        }
    }
}
