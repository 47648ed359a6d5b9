namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A point with float coordinates.
    /// </summary>
    public struct PointF
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PointF"/> struct.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public PointF(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Gets or sets the x coordinate.
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// Gets or sets the y coordinate.
        /// </summary>
        public float Y { get; set; }

        public static bool operator ==(PointF a, PointF b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(PointF a, PointF b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Tells whether obj is a point at the same coordinates.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PointF && this == (PointF)obj;
        }

        /// <summary>
        /// Returns a hash code for this point.
        /// </summary>
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ (this.Y.GetHashCode() * 397);
        }

        /// <summary>
        /// Returns the coordinates as text.
        /// </summary>
        public override string ToString()
        {
            return "{X:" + this.X + " Y:" + this.Y + "}";
        }
    }
}
