namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A width and a height; infinity means unbounded, NaN means unset.
    /// </summary>
    public struct Size
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Size"/> struct.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public Size(float width, float height)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Returns the size as text.
        /// </summary>
        public override string ToString()
        {
            return "{Width:" + this.Width + " Height:" + this.Height + "}";
        }
    }
}
