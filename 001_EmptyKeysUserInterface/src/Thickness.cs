namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The thickness of a frame around a rectangle: left, top, right and bottom.
    /// </summary>
    public struct Thickness
    {
        /// <summary>
        /// No thickness on any side.
        /// </summary>
        public static readonly Thickness Zero = new Thickness(0);

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> struct with the same value on each side.
        /// </summary>
        /// <param name="uniform">The value of every side.</param>
        public Thickness(float uniform)
            : this(uniform, uniform, uniform, uniform)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> struct.
        /// </summary>
        public Thickness(float left, float top, float right, float bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        /// <summary>
        /// Gets or sets the left side.
        /// </summary>
        public float Left { get; set; }

        /// <summary>
        /// Gets or sets the top side.
        /// </summary>
        public float Top { get; set; }

        /// <summary>
        /// Gets or sets the right side.
        /// </summary>
        public float Right { get; set; }

        /// <summary>
        /// Gets or sets the bottom side.
        /// </summary>
        public float Bottom { get; set; }
    }
}
