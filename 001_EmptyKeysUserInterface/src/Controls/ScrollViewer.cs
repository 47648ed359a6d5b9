using System;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Shows its content in a scrollable viewport (the template's PART_ScrollContentPresenter),
    /// with scroll bars (PART_VerticalScrollBar, PART_HorizontalScrollBar) and the mouse wheel.
    /// </summary>
    public class ScrollViewer : ContentControl
    {
        private static readonly Type typeOfThis = typeof(ScrollViewer);

        /// <summary>
        /// Identifies the attached HorizontalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;

        /// <summary>
        /// Identifies the attached VerticalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty;

        /// <summary>
        /// Identifies the ScrollChanged routed event.
        /// </summary>
        public static readonly RoutedEvent ScrollChangedEvent;

        /// <summary>
        /// The distance of one line step (a scroll bar arrow, a wheel notch, full stick deflection).
        /// </summary>
        internal static float scrollLineDelta = 16f;

        private ScrollBar verticalScrollBar;
        private ScrollBar horizontalScrollBar;
        private bool updatingScrollBars;
        private PointF lastOffset;
        private Size lastExtent;
        private Size lastViewport;

        static ScrollViewer()
        {
            HorizontalScrollBarVisibilityProperty = DependencyProperty.RegisterAttached("HorizontalScrollBarVisibility",
                typeof(ScrollBarVisibility), typeOfThis,
                new FrameworkPropertyMetadata(ScrollBarVisibility.Disabled, FrameworkPropertyMetadataOptions.AffectsMeasure));
            VerticalScrollBarVisibilityProperty = DependencyProperty.RegisterAttached("VerticalScrollBarVisibility",
                typeof(ScrollBarVisibility), typeOfThis,
                new FrameworkPropertyMetadata(ScrollBarVisibility.Auto, FrameworkPropertyMetadataOptions.AffectsMeasure));
            ScrollChangedEvent = EventManager.RegisterRoutedEvent("ScrollChanged", RoutingStrategy.Bubble,
                typeof(ScrollChangedEventHandler), typeOfThis);
            EventManager.RegisterClassHandler(typeOfThis, MouseWheelEvent, new MouseWheelEventHandler((s, e) => ((ScrollViewer)s).OnMouseWheel(e)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollViewer"/> class.
        /// </summary>
        public ScrollViewer()
        {
            this.IsTabStop = false;
        }

        /// <summary>
        /// Occurs when the offsets, the extent or the viewport changed.
        /// </summary>
        public event ScrollChangedEventHandler ScrollChanged
        {
            add { this.AddHandler(ScrollChangedEvent, value); }
            remove { this.RemoveHandler(ScrollChangedEvent, value); }
        }

        /// <summary>
        /// Occurs on each use of a scroll bar's line or page buttons or thumb, also when the bar is already at its end.
        /// </summary>
        public event EventHandler ScrollCommandInvoked;

        /// <summary>
        /// Gets or sets when the horizontal scroll bar shows.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)this.GetValue(HorizontalScrollBarVisibilityProperty); }
            set { this.SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets when the vertical scroll bar shows.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)this.GetValue(VerticalScrollBarVisibilityProperty); }
            set { this.SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the scrolling part of the template.
        /// </summary>
        public IScrollInfo ScrollInfo
        {
            get { return this.Presenter; }
        }

        /// <summary>
        /// Gets the width of the content.
        /// </summary>
        public float ExtentWidth
        {
            get { return this.Presenter == null ? 0 : this.Presenter.ExtentWidth; }
        }

        /// <summary>
        /// Gets the height of the content.
        /// </summary>
        public float ExtentHeight
        {
            get { return this.Presenter == null ? 0 : this.Presenter.ExtentHeight; }
        }

        /// <summary>
        /// Gets the width of the visible area.
        /// </summary>
        public float ViewportWidth
        {
            get { return this.Presenter == null ? 0 : this.Presenter.ViewportWidth; }
        }

        /// <summary>
        /// Gets the height of the visible area.
        /// </summary>
        public float ViewportHeight
        {
            get { return this.Presenter == null ? 0 : this.Presenter.ViewportHeight; }
        }

        /// <summary>
        /// Gets the horizontal scroll offset.
        /// </summary>
        public float HorizontalOffset
        {
            get { return this.Presenter == null ? 0 : this.Presenter.HorizontalOffset; }
        }

        /// <summary>
        /// Gets the vertical scroll offset.
        /// </summary>
        public float VerticalOffset
        {
            get { return this.Presenter == null ? 0 : this.Presenter.VerticalOffset; }
        }

        internal ScrollContentPresenter Presenter { get; private set; }

        /// <summary>
        /// Scrolls horizontally to the offset, clamped to the extent.
        /// </summary>
        public void ScrollToHorizontalOffset(float offset)
        {
            if (this.Presenter != null)
            {
                this.Presenter.SetHorizontalOffset(offset);
            }
        }

        /// <summary>
        /// Scrolls vertically to the offset, clamped to the extent.
        /// </summary>
        public void ScrollToVerticalOffset(float offset)
        {
            if (this.Presenter != null)
            {
                this.Presenter.SetVerticalOffset(offset);
            }
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.Presenter != null)
            {
                this.Presenter.Owner = null;
            }

            this.Presenter = StyleHelper.FindNameInTemplateContent(this, "PART_ScrollContentPresenter", this.Template) as ScrollContentPresenter;
            if (this.Presenter != null)
            {
                this.Presenter.Owner = this;
                this.Presenter.Content = this.Content;
                this.UpdateScrollDirections();
            }

            this.verticalScrollBar = this.FindScrollBar("PART_VerticalScrollBar", this.verticalScrollBar);
            this.horizontalScrollBar = this.FindScrollBar("PART_HorizontalScrollBar", this.horizontalScrollBar);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyProperty property)
        {
            base.OnPropertyChanged(property);
            if (this.Presenter == null)
            {
                return;
            }

            if (property == ContentProperty)
            {
                this.Presenter.Content = this.Content;
            }
            else if (property == HorizontalScrollBarVisibilityProperty || property == VerticalScrollBarVisibilityProperty)
            {
                this.UpdateScrollDirections();
            }
        }

        /// <summary>
        /// Scrolls by an unhandled wheel turn that bubbles up from the content, so the innermost
        /// viewer that can scroll takes it and content that fits lets it bubble on.
        /// </summary>
        private void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (this.Presenter != null && this.Presenter.CanVerticallyScroll && this.ExtentHeight > this.ViewportHeight)
            {
                // One notch (120) scrolls three lines.
                this.ScrollToVerticalOffset(this.VerticalOffset - (e.Delta / 120f * 3 * scrollLineDelta));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called by the presenter after its offsets, extent or viewport may have changed.
        /// </summary>
        internal void OnScrollInfoChanged()
        {
            var offset = new PointF(this.HorizontalOffset, this.VerticalOffset);
            var extent = new Size(this.ExtentWidth, this.ExtentHeight);
            var viewport = new Size(this.ViewportWidth, this.ViewportHeight);
            if (offset.X == this.lastOffset.X && offset.Y == this.lastOffset.Y
                && extent.Width == this.lastExtent.Width && extent.Height == this.lastExtent.Height
                && viewport.Width == this.lastViewport.Width && viewport.Height == this.lastViewport.Height)
            {
                return;
            }

            var args = new ScrollChangedEventArgs(ScrollChangedEvent, this, offset,
                new PointF(offset.X - this.lastOffset.X, offset.Y - this.lastOffset.Y), extent,
                new PointF(extent.Width - this.lastExtent.Width, extent.Height - this.lastExtent.Height), viewport,
                new PointF(viewport.Width - this.lastViewport.Width, viewport.Height - this.lastViewport.Height));
            this.lastOffset = offset;
            this.lastExtent = extent;
            this.lastViewport = viewport;
            this.UpdateScrollBar(this.verticalScrollBar, this.VerticalScrollBarVisibility, extent.Height, viewport.Height, offset.Y);
            this.UpdateScrollBar(this.horizontalScrollBar, this.HorizontalScrollBarVisibility, extent.Width, viewport.Width, offset.X);
            this.RaiseEvent(args);
        }

        private void OnScrollCommandInvoked()
        {
            if (this.ScrollCommandInvoked != null)
            {
                this.ScrollCommandInvoked(this, EventArgs.Empty);
            }
        }

        private void UpdateScrollDirections()
        {
            this.Presenter.CanHorizontallyScroll = this.HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled;
            this.Presenter.CanVerticallyScroll = this.VerticalScrollBarVisibility != ScrollBarVisibility.Disabled;
            this.Presenter.InvalidateMeasure();
        }

        private ScrollBar FindScrollBar(string name, ScrollBar old)
        {
            if (old != null)
            {
                old.ValueChanged -= this.OnScrollBarValueChanged;
                old.RemoveHandler(Button.ClickEvent, new RoutedEventHandler(this.OnScrollBarUsed));
                old.RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.OnScrollBarUsed));
            }

            var scrollBar = StyleHelper.FindNameInTemplateContent(this, name, this.Template) as ScrollBar;
            if (scrollBar != null)
            {
                scrollBar.ValueChanged += this.OnScrollBarValueChanged;
                scrollBar.AddHandler(Button.ClickEvent, new RoutedEventHandler(this.OnScrollBarUsed));
                scrollBar.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.OnScrollBarUsed));
                scrollBar.SmallChange = scrollLineDelta;
                scrollBar.Visibility = Visibility.Collapsed;
            }

            return scrollBar;
        }

        private void UpdateScrollBar(ScrollBar scrollBar, ScrollBarVisibility visibility, float extent, float viewport, float offset)
        {
            if (scrollBar == null)
            {
                return;
            }

            this.updatingScrollBars = true;
            scrollBar.Minimum = 0;
            scrollBar.Maximum = Math.Max(0, extent - viewport);
            scrollBar.ViewportSize = viewport;
            scrollBar.LargeChange = viewport;
            scrollBar.Value = offset;
            bool visible = visibility == ScrollBarVisibility.Visible
                || (visibility == ScrollBarVisibility.Auto && extent > viewport);
            scrollBar.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            this.updatingScrollBars = false;
        }

        private void OnScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<float> e)
        {
            e.Handled = true;
            if (this.updatingScrollBars)
            {
                return;
            }

            if (sender == this.verticalScrollBar)
            {
                this.ScrollToVerticalOffset(e.NewValue);
            }
            else
            {
                this.ScrollToHorizontalOffset(e.NewValue);
            }
        }

        /// <summary>
        /// Runs after the bar has moved its value (its own class handler comes first), whether or not the value changed.
        /// </summary>
        private void OnScrollBarUsed(object sender, RoutedEventArgs e)
        {
            this.OnScrollCommandInvoked();
        }
    }
}
