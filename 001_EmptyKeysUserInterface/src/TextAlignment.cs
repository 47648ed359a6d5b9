namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The horizontal alignment of text within its box.
    /// </summary>
    public enum TextAlignment
    {
        /// <summary>Text starts at the left edge.</summary>
        Left,

        /// <summary>Text ends at the right edge.</summary>
        Right,

        /// <summary>Text is centred.</summary>
        Center,

        /// <summary>Text is justified.</summary>
        Justify,
    }
}
