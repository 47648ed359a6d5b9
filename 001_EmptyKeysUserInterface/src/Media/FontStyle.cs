namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// The style of a font.
    /// </summary>
    public enum FontStyle
    {
        /// <summary>
        /// Regular.
        /// </summary>
        Regular,

        /// <summary>
        /// Bold.
        /// </summary>
        Bold,

        /// <summary>
        /// Italic.
        /// </summary>
        Italic,
    }
}
