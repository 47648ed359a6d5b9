namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The size of a grid row or column: a value with its unit.
    /// </summary>
    public struct GridLength
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridLength"/> struct.
        /// </summary>
        /// <param name="value">The value (pixels, or the star weight).</param>
        /// <param name="type">The unit.</param>
        public GridLength(float value, GridUnitType type)
        {
            this.Value = value;
            this.GridUnitType = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLength"/> struct with a size in pixels.
        /// </summary>
        /// <param name="value">The size in pixels.</param>
        public GridLength(float value)
            : this(value, GridUnitType.Pixel)
        {
        }

        /// <summary>
        /// Gets the value: pixels, or the weight of a star size.
        /// </summary>
        public float Value { get; private set; }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        public GridUnitType GridUnitType { get; private set; }
    }
}
