using System;
using EmptyKeys.UserInterface.Controls.Primitives;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Represents a scroll bar: a track with a draggable thumb between two line buttons.
    /// </summary>
    public class ScrollBar : RangeBase
    {
        private static readonly Type typeOfThis = typeof(ScrollBar);
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty;

        /// <summary>
        /// Identifies the ViewportSize dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportSizeProperty;

        private Track track;
        private RepeatButton lineDecreaseButton;
        private RepeatButton lineIncreaseButton;

        static ScrollBar()
        {
            OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeOfThis,
                new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure));
            ViewportSizeProperty = DependencyProperty.Register("ViewportSize", typeof(float), typeOfThis,
                new FrameworkPropertyMetadata(0f, FrameworkPropertyMetadataOptions.AffectsArrange));
            EventManager.RegisterClassHandler(typeOfThis, Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnThumbDragDelta));
            EventManager.RegisterClassHandler(typeOfThis, Button.ClickEvent, new RoutedEventHandler(OnButtonClick));
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollBar"/> class.
        /// </summary>
        public ScrollBar()
        {
            this.IsTabStop = false;
        }

        /// <summary>
        /// Gets or sets the orientation of the scroll bar.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount of content that is visible, in value units.
        /// </summary>
        public float ViewportSize
        {
            get { return (float)this.GetValue(ViewportSizeProperty); }
            set { this.SetValue(ViewportSizeProperty, value); }
        }

        /// <summary>
        /// Looks up the track (PART_Track) and the line buttons (PART_LineDecrease, PART_LineIncrease).
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.track = StyleHelper.FindNameInTemplateContent(this, "PART_Track", this.Template) as Track;
            this.lineDecreaseButton = StyleHelper.FindNameInTemplateContent(this, "PART_LineDecrease", this.Template) as RepeatButton;
            this.lineIncreaseButton = StyleHelper.FindNameInTemplateContent(this, "PART_LineIncrease", this.Template) as RepeatButton;
        }

        private static void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            ScrollBar scrollBar = (ScrollBar)sender;
            if (scrollBar.track != null)
            {
                float change = scrollBar.track.ValueFromDistance(e.HorizontalChange, e.VerticalChange);
                if (!float.IsNaN(change) && !float.IsInfinity(change))
                {
                    scrollBar.Value += change;
                }
            }
        }

        private static void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // Line buttons move by SmallChange, the track's page buttons by LargeChange.
            ScrollBar scrollBar = (ScrollBar)sender;
            if (e.Source == scrollBar.lineDecreaseButton)
            {
                scrollBar.Value -= scrollBar.SmallChange;
            }
            else if (e.Source == scrollBar.lineIncreaseButton)
            {
                scrollBar.Value += scrollBar.SmallChange;
            }
            else if (scrollBar.track != null && e.Source == scrollBar.track.DecreaseRepeatButton)
            {
                scrollBar.Value -= scrollBar.LargeChange;
            }
            else if (scrollBar.track != null && e.Source == scrollBar.track.IncreaseRepeatButton)
            {
                scrollBar.Value += scrollBar.LargeChange;
            }
        }
    }
}
