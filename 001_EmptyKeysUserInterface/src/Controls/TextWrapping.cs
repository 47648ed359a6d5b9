namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Whether text breaks into lines that fit the available width.
    /// </summary>
    public enum TextWrapping
    {
        /// <summary>The text stays on its lines.</summary>
        NoWrap,

        /// <summary>The text breaks at spaces so each line fits.</summary>
        Wrap,
    }
}
