namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Shared, frozen brushes.
    /// </summary>
    public static class Brushes
    {
        static Brushes()
        {
            Transparent = new SolidColorBrush(new ColorW(0f, 0f, 0f, 0f)) { IsFrozen = true };
            White = new SolidColorBrush(new ColorW(1f, 1f, 1f, 1f)) { IsFrozen = true };
        }

        /// <summary>
        /// Gets the transparent brush (Control's default Background).
        /// </summary>
        public static SolidColorBrush Transparent { get; private set; }

        /// <summary>
        /// Gets the white brush (Control's default Foreground).
        /// </summary>
        public static SolidColorBrush White { get; private set; }
    }
}
