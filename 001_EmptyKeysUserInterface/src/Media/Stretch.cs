namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// How content is scaled to fill its space.
    /// </summary>
    public enum Stretch
    {
        /// <summary>
        /// Keeps the content's own size.
        /// </summary>
        None,

        /// <summary>
        /// Fills the space, aspect ratio not kept.
        /// </summary>
        Fill,

        /// <summary>
        /// Fits inside the space, aspect ratio kept.
        /// </summary>
        Uniform,

        /// <summary>
        /// Covers the space, aspect ratio kept, the overflow clipped.
        /// </summary>
        UniformToFill,
    }
}
