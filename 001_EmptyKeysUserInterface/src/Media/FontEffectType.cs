namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// How a font is drawn.
    /// </summary>
    public enum FontEffectType
    {
        /// <summary>
        /// A plain bitmap font.
        /// </summary>
        None,

        /// <summary>
        /// A signed distance field font, drawn with the renderer's SDF effect.
        /// </summary>
        SDF,
    }
}
