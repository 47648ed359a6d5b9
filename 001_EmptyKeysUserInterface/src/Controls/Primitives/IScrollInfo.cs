namespace EmptyKeys.UserInterface.Controls.Primitives
{
    /// <summary>
    /// The scrolling part of a scroll viewer: its viewport and offsets.
    /// </summary>
    public interface IScrollInfo
    {
        /// <summary>
        /// Gets the width of the visible area.
        /// </summary>
        float ViewportWidth { get; }

        /// <summary>
        /// Gets the horizontal scroll offset.
        /// </summary>
        float HorizontalOffset { get; }

        /// <summary>
        /// Gets the vertical scroll offset.
        /// </summary>
        float VerticalOffset { get; }

        /// <summary>
        /// Scrolls horizontally to the offset, clamped to the extent.
        /// </summary>
        void SetHorizontalOffset(float offset);

        /// <summary>
        /// Scrolls vertically to the offset, clamped to the extent.
        /// </summary>
        void SetVerticalOffset(float offset);
    }
}
