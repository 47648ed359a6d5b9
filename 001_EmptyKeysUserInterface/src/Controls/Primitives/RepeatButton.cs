using EmptyKeys.UserInterface.Input;
using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// Represents a button control that raises the Click event repeatedly from the time
	/// it's pressed until it's released. RepeatButton is useful when you need your application to repeatedly perform a single action based on a single user action.
	/// </summary>
	public class RepeatButton : Button
	{
		#region Fields

		private static readonly Type typeOfThis = typeof(RepeatButton);
		private static DependencyObjectType dependencyType;

		/// <summary>
		/// Gets or sets the delay.
		/// </summary>
		/// <value>The delay.</value>
		public int Delay
		{
			get
			{
				return (int)GetValue(DelayProperty);
			}
			set
			{
				SetValue(DelayProperty, value);
			}
		}

		/// <summary>Identifies the RepeatButton.Delay dependency property.</summary>
		public static readonly DependencyProperty DelayProperty = DependencyProperty.Register("Delay",
			typeof(int), typeOfThis, new FrameworkPropertyMetadata(60));

		/// <summary>
		/// Gets or sets the interval.
		/// </summary>
		/// <value>The interval.</value>
		public int Interval
		{
			get
			{
				return (int)GetValue(IntervalProperty);
			}
			set
			{
				SetValue(IntervalProperty, value);
			}
		}

		/// <summary>Identifies the RepeatButton.Interval dependency property.</summary>
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval",
			typeof(int), typeOfThis, new FrameworkPropertyMetadata(10));

		#endregion Fields

		static RepeatButton()
		{
			dependencyType = EmptyKeys.UserInterface.DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RepeatButton" /> class.
		/// </summary>
		public RepeatButton()
			: base()
		{
		}

		/// <summary>
		/// Raises the <see cref="E:MouseDown" /> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// The base handler runs first because it is the one that sets IsPressed, which is
			// checked next.
			base.OnMouseDown(e);

			// Repeat starts only when the press was accepted and the button is enabled.
			if (this.IsPressed && this.IsEnabled)
			{
				// Focus is taken so that later repeated input goes to this button.
				this.Focus();

				// When the event has no input listener, no repeat is set up, and the button acts
				// as a single press.
				if (e.InputListener != null)
				{
					// Delay is the wait before the first repeat and Interval the time between
					// repeats, both read at the moment of the press, so changes during a hold have
					// no effect until the next press.
					e.InputListener.EnableRepeat(Delay, Interval);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:TouchDown" /> event.
		/// </summary>
		/// <param name="e">The <see cref="EmptyKeys.UserInterface.Input.TouchEventArgs"/> instance containing the event data.</param>
		protected override void OnTouchDown(TouchEventArgs e)
		{
			// Same order and rules as the mouse path: base first, then focus and repeat.
			base.OnTouchDown(e);

			if (this.IsPressed && this.IsEnabled)
			{
				this.Focus();

				if (e.InputListener != null)
				{
					e.InputListener.EnableRepeat(Delay, Interval);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:GamepadDown" /> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnGamepadDown(GamepadButtonEventArgs e)
		{
			// Same order and rules as the mouse path, applied to gamepad presses.
			base.OnGamepadDown(e);

			if (this.IsPressed && this.IsEnabled)
			{
				this.Focus();

				if (e.InputListener != null)
				{
					e.InputListener.EnableRepeat(Delay, Interval);
				}
			}
		}
	}
}
