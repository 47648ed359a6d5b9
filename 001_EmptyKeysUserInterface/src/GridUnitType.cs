namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The unit of a <see cref="GridLength"/>.
    /// </summary>
    public enum GridUnitType
    {
        /// <summary>The size is taken from the content.</summary>
        Auto,

        /// <summary>The size is a fixed number of layout units.</summary>
        Pixel,

        /// <summary>The size is a weighted share of the space left over.</summary>
        Star,
    }
}
