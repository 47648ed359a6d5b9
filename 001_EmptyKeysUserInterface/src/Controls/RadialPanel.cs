using EmptyKeys.UserInterface.Controls;
using System;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Panel that arranges its children on a circle.
    /// </summary>
    public class RadialPanel : Panel
    {
        private static readonly Type typeOfThis; private static DependencyObjectType dependencyType; static RadialPanel() {
            typeOfThis = typeof (RadialPanel);
        dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }
        private float radius;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadialPanel"/> class.
        /// </summary>
        public RadialPanel()
        {
        }

        /// <summary>
        /// Measures the size in layout required for child elements and determines a size for the Panel.
        /// </summary>
        /// <param name="availableSize">The available size.</param>
        /// <returns>The size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // With no children there is nothing to lay out and the panel asks for no space; this
            // also keeps the division below away from zero.
            if (this.Children.Count == 0)
            {
                return new Size();
            }
            Size constrainedSize = new Size();

            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                if (child != null)
                {
                    child.Measure(availableSize);
                    constrainedSize.Width = Math.Max(constrainedSize.Width, child.DesiredSize.Width);
                    constrainedSize.Height = Math.Max(constrainedSize.Height, child.DesiredSize.Height);
                }
            }

            float theta;
            float r;
            // This is the full sector angle in degrees, 360 divided by the child count; the
            // halving happens in the conversion below.
            float sectorAngle = 360.0f / this.Children.Count;
            if (availableSize.Height > availableSize.Width)
            {
                r = constrainedSize.Width / 2;
                theta = constrainedSize.Height;
            }
            else
            {
                r = constrainedSize.Height / 2;
                theta = constrainedSize.Width;
            }

            // The constant is pi/360, turning degrees into radians and halving them, so the
            // tangent is taken of half of 360 divided by the child count. With 4 children it is
            // tan(45°) = 1, so arc = r + theta.
            float arc = (float)(r / Math.Tan(sectorAngle * 0.008726646259971648)) + theta;

            radius = (float)Math.Sqrt(r * r + arc * arc);

            // The circle is capped so that a child centred on its edge still fits: the available
            // size less the largest child, in each direction.
            float widthDiameter = Math.Min(radius * 2, availableSize.Width - constrainedSize.Width);
            float heightDiameter = Math.Min(radius * 2, availableSize.Height - constrainedSize.Height);

            // The stored radius is reused by ArrangeOverride, so arrange depends on measure having
            // run first.
            radius = Math.Min(widthDiameter, heightDiameter) / 2;
            return new Size(radius * 2, radius * 2);
        }

        /// <summary>
        /// Arranges the content of element.
        /// </summary>
        /// <param name="finalSize">The final size.</param>
        /// <returns>The arranged size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Children.Count == 0)
            {
                return finalSize;
            }
            float sectorAngle = (float)(2 * Math.PI / this.Children.Count);
            PointF ptZeroOffset = new PointF();
            float offsetAngle = 0;

            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                if (child != null)
                {
                    // The slot is the child's desired size, centred on its point of the circle.
                    Size si = child.DesiredSize;
                    // Children start at angle 0, on the right, and go counter-clockwise, because
                    // screen Y grows downwards and the sine is negated.
                    ptZeroOffset = new PointF((float)(Math.Cos(offsetAngle) * radius), (float)(-Math.Sin(offsetAngle) * radius));
                    Rect r = new Rect(finalSize.Width / 2 + ptZeroOffset.X - child.DesiredSize.Width / 2,
                        finalSize.Height / 2 + ptZeroOffset.Y - child.DesiredSize.Height / 2, si.Width, si.Height);
                    child.Arrange(r);
                    // Null children take no angle, so the remaining children are spaced as if the
                    // null ones were absent.
                    offsetAngle += sectorAngle;
                }
            }

            return finalSize;
        }
    }
}
