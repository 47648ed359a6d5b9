using System.Collections.Generic;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Documents
{
    /// <summary>
    /// Text layout helpers.
    /// </summary>
    internal static class TextHelper
    {
        private const string Ellipsis = "...";

        /// <summary>
        /// Breaks text into lines at spaces so that each line fits maxWidth as the font measures it
        /// (a single word wider than maxWidth keeps a line of its own). Line breaks in the text are
        /// kept. At most maxLines lines are returned (at least one); with ellipsis, a cut text ends
        /// in "...".
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font that measures the lines.</param>
        /// <param name="maxWidth">The widest a line may be, in layout units.</param>
        /// <param name="maxLines">The most lines to return.</param>
        /// <param name="dpiScaleX">The horizontal DPI scale.</param>
        /// <param name="dpiScaleY">The vertical DPI scale.</param>
        /// <param name="ellipsis">Whether a cut text ends in "...".</param>
        /// <returns>The lines joined by '\n'.</returns>
        internal static string Wrap(string text, FontBase font, float maxWidth, int maxLines, float dpiScaleX, float dpiScaleY, bool ellipsis)
        {
            var lines = new List<string>();
            foreach (string paragraph in text.Split('\n'))
            {
                string line = null;
                foreach (string word in paragraph.Split(' '))
                {
                    if (line == null)
                    {
                        line = word;
                    }
                    else if (font.MeasureString(line + " " + word, dpiScaleX, dpiScaleY).Width > maxWidth)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line += " " + word;
                    }
                }

                lines.Add(line);
            }

            int count = System.Math.Max(1, maxLines);
            if (lines.Count > count)
            {
                lines.RemoveRange(count, lines.Count - count);
                if (ellipsis)
                {
                    // Words are dropped from the end of the last line until the dots fit.
                    string last = lines[count - 1];
                    while (last.LastIndexOf(' ') > 0 && font.MeasureString(last + Ellipsis, dpiScaleX, dpiScaleY).Width > maxWidth)
                    {
                        last = last.Substring(0, last.LastIndexOf(' '));
                    }

                    lines[count - 1] = last + Ellipsis;
                }
            }

            return string.Join("\n", lines);
        }
    }
}
