namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// A font family, known by the name the engine loads it by.
    /// </summary>
    public class FontFamily
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FontFamily"/> class.
        /// </summary>
        /// <param name="source">The family name.</param>
        public FontFamily(string source)
        {
            this.Source = source;
        }

        /// <summary>
        /// Gets the family name.
        /// </summary>
        public string Source { get; private set; }
    }
}
