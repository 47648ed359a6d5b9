/*
 * Lays out a decrease button, a thumb and an increase button along one axis so that the thumb's
 * position shows Value within Minimum..Maximum, and maps pointer positions back to values. Arrange
 * picks one of two size calculations, depending on whether ViewportSize is NaN. It then places the
 * children and stores density and thumbCenterOffset. ValueFromPoint and ValueFromDistance read
 * those two fields, so they give meaningful results only after an arrange pass. When the templated
 * parent is a RangeBase, template application binds the range properties to it, and drawing, hit
 * testing and IsEnabled updates visit the three children in the same order.
 */
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Renderers;
using System;
using System.Linq;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
    /// <summary>
    /// object that supports the display and layout of the components of a ScrollBar.
    /// </summary>
    public class Track : UIElement
    {
        #region Private Fields

        private static readonly System.Type typeOfThis;
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// Fixed lengths used only to set the minimum thumb length in scroll-bar mode: half of 30
        /// (15) horizontally and half of 50 (25) vertically.
        /// </summary>
        private static readonly float buttonWidth;
        private static readonly float buttonHeight;

        private Thumb thumb;
        private RepeatButton decreaseRepeatButton;
        private RepeatButton increaseRepeatButton;
        /// <summary>
        /// Value units per layout unit of free track length (range divided by track length minus
        /// thumb), recomputed on every arrange; it is NaN after an arrange that hid the track, and
        /// ValueFromDistance then returns NaN.
        /// </summary>
        private float density;
        /// <summary>
        /// Centre of the thumb along the track axis, in layout units from the track's start,
        /// recorded by the last arrange; ValueFromPoint subtracts it so that a point on the thumb
        /// centre yields a change of zero.
        /// </summary>
        private float thumbCenterOffset;

        #endregion Private Fields

        #region Public Fields

        /// <summary>
        /// The Orientation dependency property
        /// </summary>
        public static readonly DependencyProperty OrientationProperty;

        /// <summary>
        /// The Minimum dependency property
        /// </summary>
        public static readonly DependencyProperty MinimumProperty;

        /// <summary>
        /// The Maximum dependency property
        /// </summary>
        public static readonly DependencyProperty MaximumProperty;

        /// <summary>
        /// The Value dependency property
        /// </summary>
        public static readonly DependencyProperty ValueProperty;

        /// <summary>
        /// The ViewportSize dependency property
        /// </summary>
        public static readonly DependencyProperty ViewportSizeProperty;

        /// <summary>
        /// The IsDirectionReversed dependency property
        /// </summary>
        public static readonly DependencyProperty IsDirectionReversedProperty;

        #endregion Public Fields

        #region Public Properties

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="RepeatButton"/> used to increase value
        /// </summary>
        public RepeatButton IncreaseRepeatButton
        {
            get
            {
                return increaseRepeatButton;
            }
            set
            {
                // The outgoing button is unhooked from both its logical parent and its templated
                // parent before the field is replaced, so a replaced button no longer points at
                // this Track.
                if (increaseRepeatButton != null)
                {
                    increaseRepeatButton.Parent = null;
                    increaseRepeatButton.TemplatedParent = null;
                }

                increaseRepeatButton = value;
                
                if (increaseRepeatButton != null)
                {
                    increaseRepeatButton.Parent = this;
                    // The button takes the Track's TemplatedParent as it is at the moment of this
                    // assignment.
                    increaseRepeatButton.TemplatedParent = this.TemplatedParent;
                }
            }
        }

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="RepeatButton"/> used to decrease value
        /// </summary>
        public RepeatButton DecreaseRepeatButton
        {
            get
            {
                return decreaseRepeatButton;
            }
            set
            {
                if (decreaseRepeatButton != null)
                {
                    decreaseRepeatButton.Parent = null;
                    decreaseRepeatButton.TemplatedParent = null;
                }

                decreaseRepeatButton = value;

                if (decreaseRepeatButton != null)
                {
                    decreaseRepeatButton.Parent = this;
                    decreaseRepeatButton.TemplatedParent = this.TemplatedParent;
                }
            }
        }

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="Thumb"/> used to show scroll position
        /// </summary>
        public Thumb Thumb
        {
            get
            {
                return thumb;
            }
            set
            {
                // Unlike the repeat buttons, the thumb only has its Parent linked and cleared; its
                // TemplatedParent is left untouched.
                if (thumb != null)
                {
                    thumb.Parent = null;
                }

                thumb = value;

                if (thumb != null)
                {
                    thumb.Parent = this;
                }
            }
        }
      
        /// <summary>
        /// get or set <see cref="Track"/> <see cref="Orientation"/>
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="Minimum"/>
        /// </summary>
        public float Minimum
        {
            get
            {
                return (float)GetValue(MinimumProperty);
            }
            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="Maximum"/>
        /// </summary>
        public float Maximum
        {
            get
            {
                return (float)GetValue(MaximumProperty);
            }
            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="Value"/>
        /// </summary>
        public float Value
        {
            get
            {
                return (float)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="ViewportSize"/>
        /// </summary>
        public float ViewportSize
        {
            get
            {
                return (float)GetValue(ViewportSizeProperty);
            }
            set
            {
                SetValue(ViewportSizeProperty, value);
            }
        }

        /// <summary>
        /// get or set <see cref="Track"/> <see cref="IsDirectionReversed"/>
        /// </summary>
        public bool IsDirectionReversed
        {
            get
            {
                return (bool)GetValue(IsDirectionReversedProperty);
            }
            set
            {
                SetValue(IsDirectionReversedProperty, value);
            }
        }
        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// initializes static members of <see cref="Track"/>
        /// </summary>
        static Track()
        {
            typeOfThis = typeof(Track);
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

            buttonWidth = 30f;
            buttonHeight = 50f;
            // Orientation affects measure because MeasureOverride zeroes a different dimension per
            // axis; the range and viewport properties only affect arrange, where the children's
            // lengths are computed.
            OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeOfThis,
                new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(float), typeOfThis,
              new FrameworkPropertyMetadata(0f, FrameworkPropertyMetadataOptions.AffectsArrange));
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(float), typeOfThis,
              new FrameworkPropertyMetadata(1.0f, FrameworkPropertyMetadataOptions.AffectsArrange));
            // Value is registered to bind two-way by default, so the binding to the parent's Value
            // made in OnPreApplyTemplate can carry changes in both directions.
            ValueProperty = DependencyProperty.Register("Value", typeof(float), typeOfThis,
              new FrameworkPropertyMetadata(0f, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // The NaN default keeps the track in slider mode (ComputeSizes); any number switches
            // it to scroll-bar mode, where the thumb length follows the viewport ratio.
            ViewportSizeProperty = DependencyProperty.Register("ViewportSize", typeof(float), typeOfThis,
              new FrameworkPropertyMetadata(float.NaN, FrameworkPropertyMetadataOptions.AffectsArrange));
            // IsDirectionReversed carries no layout flags in its metadata.
            IsDirectionReversedProperty = DependencyProperty.Register("IsDirectionReversed", typeof(bool), typeOfThis,
                new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// initializes new instance of <see cref="Track"/>
        /// </summary>
        public Track()
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// This method is called to measure the element.
        /// </summary>
        /// <param name="availableSize">Size of the available.</param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // With no Thumb the desired size stays zero.
            Size resultSize = new Size();
            if (this.Thumb != null)
            {
                this.Thumb.Measure(availableSize);
                resultSize = this.Thumb.DesiredSize;
            }

            // Slider mode: desire exactly the thumb's size so the thumb keeps its natural length.
            if (float.IsNaN(ViewportSize))
            {
                return resultSize;
            }

            // Scroll-bar mode: ask for no length along the axis, since the thumb length is derived
            // from the arranged length and the viewport ratio; the cross-axis size still follows
            // the thumb.
            if (this.Orientation == Orientation.Vertical)
            {
                resultSize.Height = 0f;
            }
            else
            {
                resultSize.Width = 0f;
            }

            return resultSize;
        }

        /// <summary>
        /// This method is called to arrange and size the content of a <see cref="UIElement"/> object. Deriving classes holding child UI elements should override this method to define their layout.
        /// </summary>
        /// <param name="finalSize">Final arrange size.</param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            bool isVertical = this.Orientation == Orientation.Vertical;
            // Math.Max returns NaN when given NaN, so the check below still sees an unset
            // ViewportSize; a negative viewport is raised to 0.
            float viewport = System.Math.Max(0f, this.ViewportSize);
            float outDecrease, outThumb, outIncrease;

            if (float.IsNaN(viewport))
            {
                this.ComputeSizes(finalSize, isVertical, out outDecrease, out outIncrease, out outThumb);
            }
            else if (!ComputeScrollBarSizes(finalSize, viewport, isVertical, out outDecrease, out outIncrease, out outThumb))
            {
                // False means the range is empty or the track is too short for the minimum thumb;
                // the Track has been hidden and the children keep their previous arrangement.
                return finalSize;
            }

            Rect arrange = new Rect(0f, 0f, finalSize.Width, finalSize.Height);
            bool reversed = this.IsDirectionReversed;

            if (!isVertical)
            {
                // Clamp each length into 0..full width; when nothing is clamped, the three lengths
                // from either calculation sum to the track length.
                CoerceSize(ref outDecrease, finalSize.Width);
                CoerceSize(ref outIncrease, finalSize.Width);
                CoerceSize(ref outThumb, finalSize.Width);

                // Left to right the order is decrease, thumb, increase, and reversed puts increase
                // first. Example: width 200, decrease 40, thumb 30, increase 130 places decrease
                // at 0, thumb at 40 and increase at 70; reversed places increase at 0, thumb at
                // 130 and decrease at 160.
                arrange.X = reversed ? outIncrease + outThumb : 0;
                arrange.Width = outDecrease;
                if (this.DecreaseRepeatButton != null)
                {
                    this.DecreaseRepeatButton.Arrange(arrange);
                }

                arrange.X = reversed ? outIncrease : outDecrease;
                arrange.Width = outThumb;
                if (this.Thumb != null)
                {
                    this.Thumb.Arrange(arrange);
                }

                // With the thumb at 40 and 30 wide, the centre offset is 55.
                thumbCenterOffset = arrange.X + outThumb * .5f;

                arrange.X = reversed ? 0 : outDecrease + outThumb;
                arrange.Width = outIncrease;
                if (this.IncreaseRepeatButton != null)
                {
                    this.IncreaseRepeatButton.Arrange(arrange);
                }
            }
            else
            {
                // Vertically the default order is inverted: increase on top, then thumb, then
                // decrease at the bottom, so a larger Value (a longer decrease length) pushes the
                // thumb upward; reversed puts decrease on top.
                CoerceSize(ref outDecrease, finalSize.Height);
                CoerceSize(ref outIncrease, finalSize.Height);
                CoerceSize(ref outThumb, finalSize.Height);

                arrange.Y = reversed ? outDecrease + outThumb : 0;
                arrange.Height = outIncrease;
                if (this.IncreaseRepeatButton != null)
                {
                    this.IncreaseRepeatButton.Arrange(arrange);
                }

                arrange.Y = reversed ? outDecrease : outIncrease;
                arrange.Height = outThumb;
                if (this.Thumb != null)
                {
                    this.Thumb.Arrange(arrange);
                }

                // Same centre computation as horizontally, measured from the top.
                thumbCenterOffset = arrange.Y + outThumb * .5f;

                arrange.Y = reversed ? 0 : outIncrease + outThumb;
                arrange.Height = outDecrease;
                if (this.DecreaseRepeatButton != null)
                {
                    this.DecreaseRepeatButton.Arrange(arrange);
                }
            }

            return finalSize;
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Scroll-bar mode: the thumb length is track length times viewport over (range +
        /// viewport), but at least half the button size. Example, vertical: Minimum 0, Maximum 100,
        /// Value 25, viewport 20 and height 200 give range 100 and thumb 200*20/120 ≈ 33.3 (above
        /// the 25 minimum). The free length is ≈ 166.7, decrease 166.7*25/100 ≈ 41.7, increase 125
        /// and density 0.6. Returns false and hides the Track when nothing can be scrolled.
        /// </summary>
        private bool ComputeScrollBarSizes
            (Size arrangeSize, float viewportSize, bool isVertical, out float decreaseButtonSize, out float increaseButtonSize, out float thumbSize)
        {
            float offset = this.Minimum;
            float rawExtent = System.Math.Max(0, (this.Maximum - offset));
            // Value is shifted to start at zero and capped at the range; a Value below Minimum
            // gives a negative length that CoerceSize turns into 0.
            float value = System.Math.Min(rawExtent, this.Value - offset);
            float constrainedExtent = System.Math.Max(0, rawExtent) + viewportSize;
            float outterSize;
            float halfThumbSize;
            if (isVertical)
            {
                outterSize = arrangeSize.Height;
                halfThumbSize = (float)System.Math.Floor(buttonHeight * .5f);
            }
            else
            {
                outterSize = arrangeSize.Width;
                halfThumbSize = (float)System.Math.Floor(buttonWidth * .5f);
            }

            thumbSize = outterSize * viewportSize / constrainedExtent;
            CoerceSize(ref thumbSize, outterSize);
            // The minimum is applied after clamping, so on a track shorter than the minimum (for
            // example 20 high against 25) the thumb exceeds the track and the next test hides it.
            thumbSize = System.Math.Max(halfThumbSize, thumbSize);

            bool isThumbHidden = rawExtent <= 0f || thumbSize > outterSize;
            if (isThumbHidden)
            {
                // Visibility is written only when it actually differs from the target state.
                if (this.Visibility != Visibility.Hidden)
                {
                    this.Visibility = Visibility.Hidden;
                }

                // The button lengths must still be assigned as out parameters; density becomes
                // NaN, so value conversion yields NaN until the next successful arrange.
                density = float.NaN;
                decreaseButtonSize = 0f;
                increaseButtonSize = 0f;
                return false;
            }

            // Restores visibility hidden by an earlier arrange once the range and the length allow
            // a thumb again.
            if (this.Visibility != Visibility.Visible)
            {
                this.Visibility = Visibility.Visible;
            }

            // The free length is what the two buttons share; the thumb occupies the rest.
            float availableTrackSize = outterSize - thumbSize;
            decreaseButtonSize = availableTrackSize * value / rawExtent;
            CoerceSize(ref decreaseButtonSize, availableTrackSize);
            increaseButtonSize = availableTrackSize - decreaseButtonSize;
            CoerceSize(ref increaseButtonSize, availableTrackSize);

            density = rawExtent / availableTrackSize;

            return true;
        }

        /// <summary>
        /// Slider mode: the thumb keeps its desired length (0 without a Thumb) and the remaining
        /// length is split by where Value sits in the range. Example, horizontal: width 200, thumb
        /// 20, Minimum 0, Maximum 10 and Value 4 give free length 180, decrease 72, increase 108
        /// and density 10/180. This mode never hides the Track. With Maximum equal to Minimum the
        /// division gives NaN or negative infinity, which CoerceSize turns into the full free
        /// length or into 0.
        /// </summary>
        private void ComputeSizes
            (Size arrangeSize, bool isVertical, out float decreaseButtonSize, out float increaseButtonSize, out float thumbSize)
        {
            float offset = this.Minimum;
            float rawExtent = System.Math.Max(0, (this.Maximum - offset));
            float value = System.Math.Min(rawExtent, this.Value - offset);
            float outterSize, availableTrackSize;
            if (isVertical)
            {
                outterSize = arrangeSize.Height;
            }
            else
            {
                outterSize = arrangeSize.Width;
            }

            thumbSize = (this.Thumb == null) ? 0f : (isVertical) ? this.Thumb.DesiredSize.Height : this.Thumb.DesiredSize.Width;
            CoerceSize(ref thumbSize, outterSize);
            availableTrackSize = outterSize - thumbSize;
            decreaseButtonSize = availableTrackSize * value / rawExtent;
            CoerceSize(ref decreaseButtonSize, availableTrackSize);
            increaseButtonSize = availableTrackSize - decreaseButtonSize;
            CoerceSize(ref increaseButtonSize, availableTrackSize);

            density = rawExtent / availableTrackSize;
        }

        /// <summary>
        /// Clamps into 0..trackSize; NaN fails the first test and is replaced by trackSize, so a
        /// NaN length fills the track rather than collapsing.
        /// </summary>
        private void CoerceSize(ref float size, float trackSize)
        {
            if (size < 0)
            {
                size = 0f;
            }
            else if (float.IsNaN(size) || size > trackSize)
            {
                size = trackSize;
            }
        }

        /// <summary>
        /// Binds Minimum, Maximum and Value to a RangeBase templated parent. A ScrollBar also
        /// supplies ViewportSize and Orientation, and a Slider supplies only Orientation. Any other
        /// templated parent leaves the properties unbound.
        /// </summary>
        internal override void OnPreApplyTemplate()
        {
            base.OnPreApplyTemplate();
            RangeBase parent = this.TemplatedParent as RangeBase;
            if (parent != null)
            {
                this.BindToParent(RangeBase.MinimumProperty, Track.MinimumProperty, parent);
                this.BindToParent(RangeBase.MaximumProperty, Track.MaximumProperty, parent);
                this.BindToParent(RangeBase.ValueProperty, Track.ValueProperty, parent);

                if (parent is EmptyKeys.UserInterface.Controls.ScrollBar)
                {
                    this.BindToParent(ScrollBar.ViewportSizeProperty, Track.ViewportSizeProperty, parent);
                    this.BindToParent(ScrollBar.OrientationProperty, Track.OrientationProperty, parent);
                }
                else if (parent is Slider)
                {
                    this.BindToParent(Slider.OrientationProperty, Track.OrientationProperty, parent);
                }
            }
        }

        private void BindToParent(DependencyProperty source, DependencyProperty target, RangeBase rangeBase)
        {
            // The binding path is the source property's registered name, read from rangeBase and
            // applied to target on this Track.
            Binding binding = new Binding(source.Name);
            binding.Source = rangeBase;
            this.SetBinding(target, binding);
        }

        /// <summary>
        /// get computed value from point
        /// </summary>
        /// <param name="point"><see cref="PointF"/> in pixels relative to the track</param>
        /// <returns>computed value</returns>
        public float ValueFromPoint(PointF point)
        {
            // Example, horizontal: thumbCenterOffset 55, DpiScaleX 1, density 0.5, Value 20 and
            // point.X 75 give a distance of 20*0.5 = 10 and a result of 30.
            float result;
            // The point is in pixels, so the thumb centre offset is scaled to pixels before it is
            // subtracted from both X and Y. Only the component for the current Orientation is used
            // by ValueFromDistance.
            float distance = this.ValueFromDistance(
                point.X - (this.thumbCenterOffset * UIElement.DpiScaleX), point.Y - (this.thumbCenterOffset * UIElement.DpiScaleY));
            result = this.Value + distance;

            // Clamp into Minimum..Maximum; if Maximum is below Minimum, Minimum wins.
            return System.Math.Max(this.Minimum, System.Math.Min(this.Maximum, result));
        }

        /// <summary>
        /// get computed value from distance
        /// </summary>
        /// <param name="horizontal">horizontal distance from Value</param>
        /// <param name="vertical">vertical distance from Value</param>
        /// <returns></returns>
        public float ValueFromDistance(float horizontal, float vertical)
        {
            float result;
            // Reversing negates the change, so moving toward the side where the decrease button
            // now lies still lowers the value.
            float sign = IsDirectionReversed ? -1f : 1f;
            if (this.Orientation == Orientation.Horizontal)
            {
                // Dividing density by the DPI scale converts device pixels back to layout units;
                // for example, density 0.6 at scale 1.5 gives 0.4 value per pixel.
                result = horizontal * (this.density / UIElement.DpiScaleX) * sign;
            }
            else
            {
                // Vertical is negated once more because the default vertical order puts larger
                // values higher, so a downward (positive Y) move lowers Value.
                result = vertical * (this.density / UIElement.DpiScaleY) * sign * -1.0f;
            }

            return result;
        }

        /// <summary>
        /// executes actual drawing function of track
        /// </summary>
        /// <param name="spriterenderer">The UI.Renderer</param>
        /// <param name="elapsedGameTime">A snapshot of the Timing values for elapsed time since the last update.</param>
        /// <param name="opacity">parent opacity</param>
        protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
        {
            // Children draw in the order increase, thumb, decrease, each with the inherited
            // opacity multiplied by this Track's Opacity; the Track draws nothing itself.
            float elementOpacity = this.Opacity;
            if (increaseRepeatButton != null)
            {
                increaseRepeatButton.Draw(spriterenderer, elapsedGameTime, opacity * elementOpacity);
            }

            if (thumb != null)
            {
                thumb.Draw(spriterenderer, elapsedGameTime, opacity * elementOpacity);
            }

            if (decreaseRepeatButton != null)
            {
                decreaseRepeatButton.Draw(spriterenderer, elapsedGameTime, opacity * elementOpacity);
            }
        }

        /// <summary>
        /// updates hit test visibility state
        /// </summary>
        /// <param name="point">point</param>
        /// <param name="isParentMouseOver">flag parent is above visual tree</param>
        /// <returns>UIElement</returns>
        internal override UIElement HitTest(PointF point, bool isParentMouseOver)
        {
            // A hidden or non-hit-testable Track clears its mouse-over state and skips its
            // children entirely.
            if (!IsHitTestVisible || this.Visibility != Visibility.Visible)
            {
                IsMouseOver = false;
                return null;
            }

            if (isParentMouseOver && Contains(point, DeviceRenderSize))
            {
                IsMouseOver = true;
            }
            else
            {
                IsMouseOver = false;
            }

            // Children are tested in draw order and the last non-null hit wins, so where they
            // overlap the decrease button beats the thumb, which beats the increase button; the
            // Track itself is never returned, only a child.
            UIElement top = null;
            // The Track's own mouse-over result is passed to each child as its parent flag.
            bool parentMouseOver = IsMouseOver;
            if (increaseRepeatButton != null)
            {
                UIElement lastTop = increaseRepeatButton.HitTest(point, parentMouseOver);
                if (lastTop != null)
                {
                    top = lastTop;
                }
            }

            if (thumb != null)
            {
                UIElement lastTop = thumb.HitTest(point, parentMouseOver);
                if (lastTop != null)
                {
                    top = lastTop;
                }
            }

            if (decreaseRepeatButton != null)
            {
                UIElement lastTop = decreaseRepeatButton.HitTest(point, parentMouseOver);
                if (lastTop != null)
                {
                    top = lastTop;
                }
            }

            return top;
        }

        /// <summary>
        /// updates value of IsEnabled flag in children
        /// </summary>
        protected override void InvalidateIsEnabledOnChildren()
        {
            // After the base update, each existing child re-evaluates IsEnabled through coercion;
            // a null child is skipped.
            base.InvalidateIsEnabledOnChildren();

            if (this.increaseRepeatButton != null)
            {
                this.increaseRepeatButton.CoerceValue(UIElement.IsEnabledProperty);
            }

            if (this.thumb != null)
            {
                this.thumb.CoerceValue(UIElement.IsEnabledProperty);
            }

            if (this.decreaseRepeatButton != null)
            {
                this.decreaseRepeatButton.CoerceValue(UIElement.IsEnabledProperty);
            }
        }
        #endregion Private Methods
    }
}
