/*
 * Lays its children out one after another along the axis set by Orientation. MeasureOverride
 * measures each non-null child in order against the space earlier siblings left over, sums the
 * sizes along the stacking axis and keeps the largest across it. ArrangeOverride then places the
 * children end to end from the panel's origin, sizing each by the DesiredSize from the last
 * measure pass, so measure has to run before arrange.
 */
using System;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Control that arranges its children horizontally or vertically.
    /// </summary>
    public class StackPanel : Panel
    {
        /// <summary>
        /// Built up again in every MeasureOverride call, which zeroes it first, so nothing from an
        /// earlier pass carries over.
        /// </summary>
        private Size stackDesiredSize;
        private static readonly Type typeOfThis;
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// Identifies the <see cref="OrientationProperty"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty OrientationProperty;

        /// <summary>
        /// Gets or sets a value that indicates the dimension by which child elements are stacked.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        static StackPanel()
        {
            typeOfThis = typeof(StackPanel);
            // Defaults to Vertical; the AffectsArrange and AffectsMeasure flags make an
            // Orientation change run both layout passes again.
            OrientationProperty = 
                DependencyProperty.Register("Orientation", typeof(Orientation), typeOfThis, 
                new FrameworkPropertyMetadata(Orientation.Vertical, 
                    FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure));
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StackPanel"/> class.
        /// </summary>
        public StackPanel()
        {            
        }

        /// <see cref="IFrameworkElement.MeasureOverride(Size)"/>
        protected override Size MeasureOverride(Size availableSize)
        {
            stackDesiredSize.Width = 0;
            stackDesiredSize.Height = 0;
            Size available = availableSize;
            bool isHorizontal = this.Orientation == Orientation.Horizontal;

            // Shrink availableSize in child's layout direction
            // StackPanel will measure children sequentially
            for (int i = 0; i < Children.Count; ++i)
            {
                UIElement child = Children[i];
                if (child != null)
                {
                    child.Measure(available);
                    Size current = child.DesiredSize;

                    // Stack children in desired direction
                    if (isHorizontal)
                    {
                        stackDesiredSize.Width += current.Width;
                        stackDesiredSize.Height = Math.Max(stackDesiredSize.Height, current.Height);
                        // Each child is measured against what earlier siblings left; with 100
                        // available and children 30 and 50 wide, the second child gets 70 and a
                        // third gets 20.
                        available.Width -= current.Width;
                    }
                    else
                    {
                        stackDesiredSize.Width = Math.Max(stackDesiredSize.Width, current.Width);
                        stackDesiredSize.Height += current.Height;
                        available.Height -= current.Height;
                    }
                }
            }

            // Caps the summed size to the space offered; three vertical children 40 high with 100
            // available give 120, reported as 100, while an infinite height passes the 120
            // through.
            stackDesiredSize.Width = Math.Min(stackDesiredSize.Width, availableSize.Width);
            stackDesiredSize.Height = Math.Min(stackDesiredSize.Height, availableSize.Height);

            return stackDesiredSize;
        }

        /// <see cref="IFrameworkElement.ArrangeOverride(Size)"/>
        protected override Size ArrangeOverride(Size finalSize)
        {
            float prevSize = 0;
            bool isHorizontal = this.Orientation == Orientation.Horizontal;
            Rect rcChild = new EmptyKeys.UserInterface.Rect(0, 0, finalSize.Width, finalSize.Height);

            for (int i = 0; i < Children.Count; ++i)
            {
                UIElement child = Children[i];

                if (child != null)
                {
                    // Arrange child according to desired size
                    if (isHorizontal)
                    {
                        // prevSize still holds the previous child's extent here, so the offset
                        // moves past that child before this child's width is read; the first child
                        // stays at 0.
                        rcChild.X += prevSize;
                        prevSize = child.DesiredSize.Width;

                        rcChild.Width = prevSize;
                        // Across the stacking axis a child gets the full panel height, or its own
                        // desired height if that is larger.
                        rcChild.Height = Math.Max(finalSize.Height, child.DesiredSize.Height);
                    }
                    else
                    {
                        rcChild.Y += prevSize;
                        prevSize = child.DesiredSize.Height;

                        rcChild.Height = prevSize;
                        rcChild.Width = Math.Max(finalSize.Width, child.DesiredSize.Width);
                    }

                    child.Arrange(rcChild);
                }
            }

            // Reports finalSize whatever the stacked children's total extent is.
            return finalSize;
        }
    }
}
