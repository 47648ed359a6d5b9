using System;

namespace EmptyKeys.UserInterface.Controls
{

    /// <summary>
    /// Represents a control that indicates the progress of an operation.
    /// </summary>
    public class ProgressBar : Primitives.RangeBase
    {
        static readonly Type typeOfThis; private static DependencyObjectType dependencyType; static ProgressBar() {
            typeOfThis = typeof (ProgressBar);
            // Orientation changes re-run measure; the indicator is resized on value, range or
            // track size changes, not here.
            OrientationProperty = DependencyProperty.Register(nameof (Orientation), typeof (Orientation), typeOfThis, new FrameworkPropertyMetadata( Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
        dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        private readonly string trackTemplateName = @"PART_Track";
		private readonly string indicatorTemplateName = @"PART_Indicator";
		private UIElement track;
		private UIElement indicator;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressBar"/> class.
		/// </summary>
		public ProgressBar()
		{
			// A new bar runs from the inherited Minimum to 100, so Value reads as a percentage by
			// default.
			Maximum = 100;
			IsTabStop = false;
		}

		/// <summary>
		/// Called when value changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected override void OnValueChanged(float oldValue, float newValue)
		{
			base.OnValueChanged(oldValue, newValue);
			SetProgressBarIndicator();
		}

		/// <summary>
		/// Called when maximum changed.
		/// </summary>
		/// <param name="oldMaximum">The old maximum.</param>
		/// <param name="newMaximum">The new maximum.</param>
		protected override void OnMaximumChanged(float oldMaximum, float newMaximum)
		{
			base.OnMaximumChanged(oldMaximum, newMaximum);
			SetProgressBarIndicator();
		}

		/// <summary>
		/// Called when minimum changed.
		/// </summary>
		/// <param name="oldMinimum">The old minimum.</param>
		/// <param name="newMinimum">The new minimum.</param>
		protected override void OnMinimumChanged(float oldMinimum, float newMinimum)
		{
			base.OnMinimumChanged(oldMinimum, newMinimum);
			SetProgressBarIndicator();
		}

		/// <summary>
		/// Sizes the indicator according to the current value and the track size.
		/// </summary>
		private void SetProgressBarIndicator()
		{
			// Before the template is applied both parts are null and nothing is sized;
			// OnApplyTemplate wires the track so a later size change catches up.
			if (track != null && indicator != null)
			{
				// Fraction of the range covered, from 0 at Minimum to 1 at Maximum; with Minimum
				// 0, Maximum 100 and Value 25 it is 0.25, so a 200-wide track gives a 50-wide
				// indicator. When Maximum equals Minimum the division is by zero.
				float fraction = (Value - Minimum) / (Maximum - Minimum);

                if (Orientation == Orientation.Horizontal)
                {
                    // Only the length along the orientation follows the value; the cross dimension
                    // always copies the track.
                    indicator.Width = (float)Math.Round(fraction * track.ActualWidth);
                    indicator.Height = track.ActualHeight;
                }
                else
                {
                    indicator.Width = track.ActualWidth;
                    indicator.Height = (float)Math.Round(fraction * track.ActualHeight);
                }
			}
		}

		/// <summary>
		/// Invoked whenever the control template is applied. Looks up the track and indicator parts of the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Unhook the previous track first so a template re-applied twice does not leave the
			// old track calling back into this control.
			if (track != null)
			{
				track.SizeChanged -= track_SizeChanged;
			}
			indicator = StyleHelper.FindNameInTemplateContent(this, indicatorTemplateName, Template);
			track = StyleHelper.FindNameInTemplateContent(this, trackTemplateName, Template);

			if (track != null)
			{
				track.SizeChanged += new RoutedEventHandler(track_SizeChanged);
			}
		}

		/// <summary>
		/// Handles the SizeChanged event of the track control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void track_SizeChanged(object sender, RoutedEventArgs e)
		{
			SetProgressBarIndicator();
		}

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public static readonly DependencyProperty OrientationProperty;
    }
}
