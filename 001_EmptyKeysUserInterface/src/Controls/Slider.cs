using System;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Represents a control that lets the user select from a range of values by moving a thumb control along a track.
    /// </summary>
    public class Slider : RangeBase
    {
        private static DependencyObjectType dependencyType;
        private static readonly Type typeOfThis;
        private static readonly string trackName;
        /// <summary>
        /// A drag whose movement across the track exceeds this many units drops the delta and falls
        /// back to previousValue.
        /// </summary>
        private static readonly double MaxPerpendicularDelta = 150;
        /// <summary>
        /// Value the thumb falls back to when a drag strays too far across the track. It is set at
        /// drag start and after each repeat-button click or touch.
        /// </summary>
        private float previousValue;
        private int consecutiveSliderMoves;
        private bool lastMoveDirection;
        private double lastTimeStamp;
        /// <summary>
        /// D-pad presses further apart than this, in the same units as
        /// GamepadMoveEventArgs.Timestamp, restart the acceleration count.
        /// </summary>
        private readonly float gamepadConsecutiveResetTime = 0.15f;

        /// <summary> 
        /// Identifies the Orientation dependency property. 
        /// </summary> 
        public static readonly DependencyProperty OrientationProperty;

        /// <summary> 
        /// Identifies the IsSnapToTickEnabled dependency property. 
        /// </summary> 
        public static readonly DependencyProperty IsSnapToTickEnabledProperty;

        /// <summary> 
        /// Identifies the TickFrequency dependency property. 
        /// </summary> 
        public static readonly DependencyProperty TickFrequencyProperty;

        /// <summary>
        ///  Gets or sets a value that indicates the direction of the slider. 
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of slider will be automatically adjusted to the nearest tick.
        /// </summary>
        public bool IsSnapToTickEnabled
        {
            get { return (bool)GetValue(IsSnapToTickEnabledProperty); }
            set { SetValue(IsSnapToTickEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the interval between tick values.
        /// </summary>
        public float TickFrequency
        {
            get { return (float)GetValue(TickFrequencyProperty); }
            set { SetValue(TickFrequencyProperty, value); }
        }

        static Slider()
        {
            typeOfThis = typeof(Slider);
            OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeOfThis, new FrameworkPropertyMetadata(Orientation.Horizontal));
            IsSnapToTickEnabledProperty = DependencyProperty.Register("IsSnapToTickEnabled", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false));
            TickFrequencyProperty = DependencyProperty.Register("TickFrequency", typeof(float), typeOfThis, new FrameworkPropertyMetadata(1f));

            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
            trackName = "PART_Track";

            // Class handlers receive the Slider itself as sender, which the static handlers below
            // need for their cast.
            EventManager.RegisterClassHandler(typeOfThis, Thumb.DragCompletedEvent, new DragCompletedEventHandler((s, e) => OnThumbDragCompleted(s, e)));
            EventManager.RegisterClassHandler(typeOfThis, Thumb.DragStartedEvent, new DragStartedEventHandler((s, e) => OnThumbDragStarted(s, e)));
            EventManager.RegisterClassHandler(typeOfThis, Thumb.DragDeltaEvent, new DragDeltaEventHandler((s, e) => OnThumbDragDelta(s, e)));
        }

        /// <summary>
        /// Gets the track of slider.
        /// </summary>
        public Track Track
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Slider"/> class.
        /// </summary>
        public Slider()
        {
        }

        /// <see cref="IFrameworkElement.OnApplyTemplate"/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (Track != null && Track.Thumb != null)
            {
                // Detach from the old thumb before the template lookup, so a replaced template's
                // thumb stops driving this slider.
                Track.Thumb.DragStarted -= OnThumbDragStarted;
                Track.Thumb.DragDelta -= OnThumbDragDelta;
                Track.Thumb.DragCompleted -= OnThumbDragCompleted;
            }

            Track = StyleHelper.FindNameInTemplateContent(this, trackName, Template) as Track;
            if (Track != null && Track.Thumb != null)
            {
                Track.Thumb.DragStarted += OnThumbDragStarted;
                Track.Thumb.DragDelta += OnThumbDragDelta;
                Track.Thumb.DragCompleted += OnThumbDragCompleted;
            }
        }

        private static void OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
        }

        private static void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Any call whose sender is not a Slider returns here without changing the value.
            Slider slider = sender as Slider;
            if (slider == null)
            {
                return;
            }

            Track track = slider.Track;
            if (track != null)
            {
                float horizontalChange = e.HorizontalChange;
                float verticalChange = e.VerticalChange;
                float valueChange = track.ValueFromDistance(horizontalChange, verticalChange);
                // Zero, NaN and infinite deltas are ignored, so the value and tooltip position
                // stay unchanged.
                if (!float.IsInfinity(valueChange) && !float.IsNaN(valueChange) && valueChange != 0f)
                {
                    float newValue = slider.Value + valueChange;

                    // Check if the movement is mostly in the correct direction
                    if (slider.Orientation == Orientation.Horizontal)
                    {
                        // Vertical movement beyond MaxPerpendicularDelta restores the value from
                        // drag start. For example, dragging 200 units downward on a horizontal
                        // slider snaps it back.
                        newValue = Math.Abs(verticalChange) <= MaxPerpendicularDelta ? newValue : slider.previousValue;
                    }
                    else
                    {
                        newValue = Math.Abs(horizontalChange) <= MaxPerpendicularDelta ? newValue : slider.previousValue;
                    }

                    slider.UpdateValue(newValue);
                    ToolTipService.Instance.UpdateCurrentToolTipPosition();
                }
            }
        }

        private static void OnThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            Slider slider = sender as Slider;
            if (slider == null)
            {
                return;
            }

            slider.previousValue = slider.Value;
        }

        /// <see cref="FrameworkElement.OnPreviewMouseDown"/>
        protected override void OnPreviewMouseDown(object sender, EmptyKeys.UserInterface.Input.MouseButtonEventArgs e)
        {
            if (Track != null && e.ChangedButton == MouseButton.Left)
            {
                // Only a press over a repeat button jumps the value to the pointer. A press on the
                // thumb is left for dragging.
                if ((Track.IncreaseRepeatButton != null && Track.IncreaseRepeatButton.IsMouseOver) ||
                    (Track.DecreaseRepeatButton != null && Track.DecreaseRepeatButton.IsMouseOver))
                {
                    PointF position = e.MouseDevice.GetPosition(Track);
                    var pointValue = Track.ValueFromPoint(position);

                    // Things are fine -> update value
                    if (!float.IsInfinity(pointValue) && !float.IsNaN(pointValue))
                    {
                        UpdateValue(pointValue);
                        // A later drag that strays too far across the track then falls back to the
                        // clicked value, not an older one.
                        previousValue = pointValue;
                    }

                    // The event stays unhandled while the thumb is under the pointer, so the thumb
                    // still gets the press and can start a drag.
                    if (Track.Thumb == null || !Track.Thumb.IsMouseOver)
                    {
                        e.Handled = true;
                    }
                }
            }
            base.OnPreviewMouseDown(sender, e);
        }

        /// <see cref="IGamepadControl.OnPreviewGamepadMove"/>
        protected override void OnPreviewGamepadMove(object sender, GamepadMoveEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }

            // Handle Dpad movement (consecutive presses)
            if (e.MoveInput == GamepadInput.DPad)
            {
                // A press arriving after the reset time restarts acceleration from the base step.
                if (e.Timestamp > lastTimeStamp + gamepadConsecutiveResetTime)
                {
                    consecutiveSliderMoves = 0;
                }

                var startValue = Value;
                float increment = TickFrequency;
                float multiplier = 1.0f;
                // A NaN or infinite tick frequency gives a zero base step.
                if (float.IsNaN(increment) || float.IsInfinity(increment))
                {
                    increment = 0;
                }

                if (e.State.IsLeftShoulderButtonPressed && e.State.IsRightShoulderButtonPressed && TickFrequency != 0)
                {
                    // Both shoulder buttons pressed -> jump by half of the range, measured from
                    // Minimum, so a move toward the middle of Minimum..Maximum lands on it
                    increment = (Maximum - Minimum) / 2.0f / TickFrequency * TickFrequency;
                    if (Minimum + increment <= startValue)
                    {
                        if (e.MoveVector.X < 0 && startValue > Minimum + increment)
                        {
                            startValue = Minimum + increment;
                            increment = 0;
                        }
                    }
                    else
                    {
                        startValue = Minimum;
                    }

                    // A zero multiplier keeps CalculaceFasterIncrement from adding acceleration to
                    // the half-range jump.
                    multiplier = 0;
                }
                else if (e.State.IsRightShoulderButtonPressed)
                {
                    // The right shoulder steps 100 ticks and the left shoulder 10. Both use the
                    // same multiplier for acceleration.
                    increment *= 100.0f;
                    multiplier = 100.0f;
                }
                else if (e.State.IsLeftShoulderButtonPressed)
                {
                    increment *= 10.0f;
                    multiplier = 10.0f;
                }

                if (e.MoveVector.X > 0)
                {
                    // Reset increment when reversing direction
                    if (!lastMoveDirection)
                    {
                        consecutiveSliderMoves = 0;
                    }

                    // With TickFrequency 1 and no shoulder button, the first press moves 1, the
                    // second 2.24 and the third 2.96.
                    increment = CalculaceFasterIncrement(increment, multiplier);
                    startValue += increment;
                    lastMoveDirection = true;
                    e.Handled = true;
                }
                else if (e.MoveVector.X < 0)
                {
                    // Reset increment when reversing direction
                    if (lastMoveDirection)
                    {
                        consecutiveSliderMoves = 0;
                    }

                    increment = CalculaceFasterIncrement(increment, multiplier);
                    startValue -= increment;
                    lastMoveDirection = false;
                    e.Handled = true;
                }

                // Handled is set above only for horizontal D-pad input, so vertical input does not
                // move the value or count a press.
                if (e.Handled)
                {
                    consecutiveSliderMoves++;
                    lastTimeStamp = e.Timestamp;
                    UpdateValue(startValue);
                    if (e.InputListener != null)
                    {
                        e.InputListener.EnableRepeat(400, 25);
                    }
                }
            }
        }

        /// <see cref="FrameworkElement.OnPreviewTouchDown"/>
        protected override void OnPreviewTouchDown(EmptyKeys.UserInterface.Input.TouchEventArgs e)
        {
            // The hit is a repeat button or, with a templated button, an element of its template.
            UIElement source = e.Source as UIElement;
            if ((Track != null) && // If track isn't null
                (source is RepeatButton || source?.TemplatedParent is RepeatButton) && // then check if we are hitting a repeat button
                ((Track.DecreaseRepeatButton != null) || // if one of these is assigned
                (Track.IncreaseRepeatButton != null)))
            {
                // A touch on a repeat button is always handled, even where the thumb is involved,
                // unlike the mouse path.
                e.Handled = true;
                PointF position = e.GetPosition(Track);
                var pointValue = Track.ValueFromPoint(position);
                if (!float.IsInfinity(pointValue) && !float.IsNaN(pointValue))
                {
                    UpdateValue(pointValue);
                    previousValue = pointValue; // Finger doesn't move mouse; no nice dragging support
                }
            }

            base.OnPreviewTouchDown(e);
        }

        /// <summary>
        /// Updates the slider's value
        /// </summary>
        /// <param name="value">The new value to set to the slider (without SnapToTick logic enabled)</param>
        private void UpdateValue(float value)
        {
            // Perform snapping
            float newValue = SnapToTick(value);

            // Change value only if its different from the old one
            if (newValue != Value)
            {
                // Clamping after snapping keeps a tick computed beyond the range at Minimum or
                // Maximum.
                SetValue(ValueProperty,  Math.Max(Minimum, Math.Min(Maximum, newValue)));
            }
        }

        /// <summary>
        /// Adjusts the specified value to align with the closest tick if SnapToTick is enabled and TickFrequency is greater then zero.
        /// </summary>
        /// <returns> The adjusted value. </returns>
        ///<param name="value">The value to adjust.</param>        
        private float SnapToTick(float value)
        {
            if (IsSnapToTickEnabled)
            {
                // Find remainder
                float min = Minimum;
                float max = Maximum;
                if (TickFrequency > 0.0)
                {
                    // Nearest tick from Minimum. With Minimum 0 and TickFrequency 10, a value of
                    // 14 rounds to 10 and 16 rounds to 20. A value of 15 rounds to even, giving
                    // 20.
                    min = Minimum + (float)Math.Round((value - Minimum) / TickFrequency) * TickFrequency;
                    // The next tick, capped at Maximum, so the last partial step can snap to
                    // Maximum.
                    max = Math.Min(Maximum, min + TickFrequency);
                }

                // Make sure the correct value is returned:
                return (value >= (min + max) * 0.5) ? max : min;
            }
            return value;
        }

        /// <summary>
        /// Calculates a faster increment for consecutive gamepad moves.
        /// </summary>
        /// <param name="increment">The base increment.</param>
        /// <param name="multiplier">The multiplier of the acceleration.</param>
        /// <returns>The increased increment.</returns>
        private float CalculaceFasterIncrement(float increment, float multiplier)
        {
            // log base 1.75 of the press count, scaled to ticks. It is zero on the first press and
            // only counts once it exceeds one tick.
            var newMove = ((Math.Log(consecutiveSliderMoves + 1, 1.75)) * TickFrequency * multiplier);
            if (newMove > TickFrequency)
            {
                increment += (float)newMove;
            }

            return increment;
        }
    }
}
