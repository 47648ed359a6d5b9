using System;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Renderers;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The part of a scroll viewer's template that shows the content moved by the scroll offsets
    /// and clipped to the viewport.
    /// </summary>
    public class ScrollContentPresenter : ContentPresenter, IScrollInfo
    {
        private Rect clipRectangle;

        /// <summary>
        /// The horizontal offset last asked for, which the next arrange clamps against the extent
        /// its layout measured (text typed just before may ask to scroll past the old extent).
        /// </summary>
        private float requestedHorizontalOffset;

        /// <summary>
        /// The vertical offset last asked for, clamped by the next arrange like the horizontal one.
        /// </summary>
        private float requestedVerticalOffset;

        /// <summary>
        /// Gets the width of the content.
        /// </summary>
        public float ExtentWidth { get; private set; }

        /// <summary>
        /// Gets the height of the content.
        /// </summary>
        public float ExtentHeight { get; private set; }

        /// <summary>
        /// Gets the width of the visible area.
        /// </summary>
        public float ViewportWidth { get; private set; }

        /// <summary>
        /// Gets the height of the visible area.
        /// </summary>
        public float ViewportHeight { get; private set; }

        /// <summary>
        /// Gets the horizontal scroll offset.
        /// </summary>
        public float HorizontalOffset { get; private set; }

        /// <summary>
        /// Gets the vertical scroll offset.
        /// </summary>
        public float VerticalOffset { get; private set; }

        internal bool CanHorizontallyScroll { get; set; }

        internal bool CanVerticallyScroll { get; set; }

        internal ScrollViewer Owner { get; set; }

        /// <inheritdoc />
        public void SetHorizontalOffset(float offset)
        {
            this.requestedHorizontalOffset = offset;
            offset = Clamp(offset, this.ExtentWidth - this.ViewportWidth);
            if (offset != this.requestedHorizontalOffset)
            {
                this.InvalidateArrange();
            }

            if (offset != this.HorizontalOffset)
            {
                this.HorizontalOffset = offset;
                this.OnScrolled();
            }
        }

        /// <inheritdoc />
        public void SetVerticalOffset(float offset)
        {
            this.requestedVerticalOffset = offset;
            offset = Clamp(offset, this.ExtentHeight - this.ViewportHeight);
            if (offset != this.requestedVerticalOffset)
            {
                this.InvalidateArrange();
            }

            if (offset != this.VerticalOffset)
            {
                this.VerticalOffset = offset;
                this.OnScrolled();
            }
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size availableSize)
        {
            // The content may be as large as it likes in a direction that scrolls.
            Size contentAvailable = availableSize;
            if (this.CanHorizontallyScroll)
            {
                contentAvailable.Width = float.PositiveInfinity;
            }

            if (this.CanVerticallyScroll)
            {
                contentAvailable.Height = float.PositiveInfinity;
            }

            // A finite size offered is the viewport already, for those that read it before arrange.
            if (!float.IsPositiveInfinity(availableSize.Width))
            {
                this.ViewportWidth = availableSize.Width;
            }

            if (!float.IsPositiveInfinity(availableSize.Height))
            {
                this.ViewportHeight = availableSize.Height;
            }

            Size desired = base.MeasureOverride(contentAvailable);
            this.ExtentWidth = desired.Width;
            this.ExtentHeight = desired.Height;
            return new Size(Math.Min(desired.Width, availableSize.Width), Math.Min(desired.Height, availableSize.Height));
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size finalSize)
        {
            this.ViewportWidth = finalSize.Width;
            this.ViewportHeight = finalSize.Height;
            this.HorizontalOffset = Clamp(this.requestedHorizontalOffset, this.ExtentWidth - this.ViewportWidth);
            this.VerticalOffset = Clamp(this.requestedVerticalOffset, this.ExtentHeight - this.ViewportHeight);
            this.requestedHorizontalOffset = this.HorizontalOffset;
            this.requestedVerticalOffset = this.VerticalOffset;

            UIElement visual = this.Content as UIElement ?? this.ContentVisualTree;
            if (visual != null)
            {
                Rect rect = this.visualOffset;
                rect.X -= this.HorizontalOffset;
                rect.Y -= this.VerticalOffset;
                rect.Width = Math.Max(this.ExtentWidth, finalSize.Width);
                rect.Height = Math.Max(this.ExtentHeight, finalSize.Height);
                visual.Arrange(rect);
            }

            if (this.Owner != null)
            {
                this.Owner.OnScrollInfoChanged();
            }

            return finalSize;
        }

        /// <inheritdoc />
        protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
        {
            spriterenderer.End(false);
            this.clipRectangle.X = this.RenderPosition.X;
            this.clipRectangle.Y = this.RenderPosition.Y;
            this.clipRectangle.Size = this.DeviceRenderSize;
            spriterenderer.BeginClipped(this.clipRectangle, null);
            base.OnDraw(spriterenderer, elapsedGameTime, opacity);
            spriterenderer.EndClipped(false);
            spriterenderer.Begin();
        }

        private static float Clamp(float offset, float max)
        {
            return Math.Max(0, Math.Min(offset, max));
        }

        private void OnScrolled()
        {
            this.InvalidateArrange();
            if (this.Owner != null)
            {
                this.Owner.OnScrollInfoChanged();
            }
        }
    }
}
