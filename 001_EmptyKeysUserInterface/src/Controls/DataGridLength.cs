namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The width of a data grid column: pixels, a star weight, or sized to cells and/or header.
    /// The default value is <see cref="DataGridLengthUnitType.Auto"/>.
    /// </summary>
    public struct DataGridLength
    {
        private readonly float value;
        private readonly DataGridLengthUnitType unitType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridLength"/> struct in pixels.
        /// </summary>
        /// <param name="pixels">The width in pixels.</param>
        public DataGridLength(float pixels)
            : this(pixels, DataGridLengthUnitType.Pixel)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridLength"/> struct.
        /// </summary>
        /// <param name="value">The value (pixels or star weight).</param>
        /// <param name="type">The unit of the value.</param>
        public DataGridLength(float value, DataGridLengthUnitType type)
        {
            this.value = value;
            this.unitType = type;
        }

        /// <summary>
        /// Gets the value (pixels or star weight).
        /// </summary>
        public float Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Gets a value indicating whether the column sizes to cells and header.
        /// </summary>
        public bool IsAuto
        {
            get { return this.unitType == DataGridLengthUnitType.Auto; }
        }

        /// <summary>
        /// Gets a value indicating whether the value is a star weight.
        /// </summary>
        public bool IsStar
        {
            get { return this.unitType == DataGridLengthUnitType.Star; }
        }

        /// <summary>
        /// Gets a value indicating whether the column sizes to its cells.
        /// </summary>
        public bool IsSizeToCells
        {
            get { return this.unitType == DataGridLengthUnitType.SizeToCells; }
        }

        /// <summary>
        /// Gets a value indicating whether the column sizes to its header.
        /// </summary>
        public bool IsSizeToHeader
        {
            get { return this.unitType == DataGridLengthUnitType.SizeToHeader; }
        }
    }
}
