namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// How a <see cref="DataGridLength"/> value is meant.
    /// </summary>
    public enum DataGridLengthUnitType
    {
        /// <summary>
        /// The column sizes to its cells and header.
        /// </summary>
        Auto,

        /// <summary>
        /// The value is in pixels.
        /// </summary>
        Pixel,

        /// <summary>
        /// The column sizes to its cells.
        /// </summary>
        SizeToCells,

        /// <summary>
        /// The column sizes to its header.
        /// </summary>
        SizeToHeader,

        /// <summary>
        /// The value is a weight of the width the other columns leave.
        /// </summary>
        Star,
    }
}
