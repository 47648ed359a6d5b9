namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A rectangle: position and size, in float.
    /// </summary>
    public struct Rect
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Rect"/> struct.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets or sets the x of the left edge.
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// Gets or sets the y of the top edge.
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Gets the top left corner.
        /// </summary>
        public PointF Location
        {
            get { return new PointF(this.X, this.Y); }
        }

        /// <summary>
        /// Gets or sets the width and height.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(this.Width, this.Height);
            }

            set
            {
                this.Width = value.Width;
                this.Height = value.Height;
            }
        }

        /// <summary>
        /// Returns the rectangle as text.
        /// </summary>
        public override string ToString()
        {
            return "{X:" + this.X + " Y:" + this.Y + " Width:" + this.Width + " Height:" + this.Height + "}";
        }
    }
}
