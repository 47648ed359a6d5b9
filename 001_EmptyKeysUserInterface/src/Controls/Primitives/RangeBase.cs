using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// Represents a control that has a value within a specific range.
	/// </summary>
	public abstract class RangeBase : Control
	{
		#region Fields

		private static readonly Type typeOfThis = typeof(RangeBase);

		/// <summary>Identifies the RangeBase.Minimum dependency property.</summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(float),
		   typeOfThis, new FrameworkPropertyMetadata(0.0f, FrameworkPropertyMetadataOptions.None,
		   new PropertyChangedCallback(OnMinimumChanged)));

		/// <summary>
		/// Maximum is coerced before Value, so Value is clamped against a maximum that is already
		/// at least the new minimum.
		/// </summary>
		private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeBase).CoerceValue(MaximumProperty);
			(d as RangeBase).CoerceValue(ValueProperty);
			var baseElement = d as RangeBase;
			// A null argument is passed on as 0.
			float newValue = e.NewValue != null ? (float)e.NewValue : 0.0f;
			float oldValue = e.OldValue != null ? (float)e.OldValue : 0.0f;
			baseElement.OnMinimumChanged(oldValue, newValue);
		}

		/// <summary>
		/// Gets or sets the minimum value.
		/// </summary>
		/// <value>The minimum value.</value>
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

		/// <summary>Identifies the RangeBase.Maximum dependency property.</summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(float),
			typeOfThis, new FrameworkPropertyMetadata(1.0f, FrameworkPropertyMetadataOptions.None,
			new PropertyChangedCallback(OnMaximumChanged),
			new CoerceValueCallback(CoerceMaximum)));

		/// <summary>
		/// Value is coerced again so it stays inside a maximum that has shrunk.
		/// </summary>
		private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeBase).CoerceValue(ValueProperty);
			var baseElement = d as RangeBase;
			float newValue = e.NewValue != null ? (float)e.NewValue : 0.0f;
			float oldValue = e.OldValue != null ? (float)e.OldValue : 0.0f;
			baseElement.OnMaximumChanged(oldValue, newValue);
		}

		/// <summary>
		/// Keeps Maximum at or above Minimum. With Minimum at 5, setting Maximum to 3 gives 5.
		/// </summary>
		private static object CoerceMaximum(DependencyObject d, object baseValue)
		{
			float minimum = (d as RangeBase).Minimum;
			if (baseValue == null || (minimum > (float)baseValue))
			{
				return minimum;
			}
			return baseValue;
		}

		/// <summary>
		/// Gets or sets the maximum value.
		/// </summary>
		/// <value>The maximum value.</value>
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

		/// <summary>Identifies the RangeBase.Value dependency property.</summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(float),
			typeOfThis, new FrameworkPropertyMetadata(0.0f, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			new PropertyChangedCallback(OnValueChanged),
			new CoerceValueCallback(CoerceValue)));

		/// <summary>
		/// Clamps Value into Minimum through Maximum, checking the minimum first. With a range of 0
		/// to 1, 1.5 gives 1 and -2 gives 0; null gives the minimum.
		/// </summary>
		private static object CoerceValue(DependencyObject d, object baseValue)
		{
			var baseElement = d as RangeBase;
			float minimum = baseElement.Minimum;
			if (baseValue == null || (float)baseValue < minimum)
			{
				return minimum;
			}
			float maximum = baseElement.Maximum;
			if ((float)baseValue > maximum)
			{
				return maximum;
			}

			return baseValue;
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var baseElement = d as RangeBase;
			float newValue = e.NewValue != null ? (float)e.NewValue : 0.0f;
			float oldValue = e.OldValue != null ? (float)e.OldValue : 0.0f;
			baseElement.OnValueChanged(oldValue, newValue);
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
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

		/// <summary>Identifies the RangeBase.SmallChange dependency property.</summary>
		public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChange",
			typeof(float), typeOfThis, new FrameworkPropertyMetadata(0.1f));

		/// <summary>
		/// Gets or sets the small amount to add or subtract from the range base value.
		/// </summary>
		/// <value>The small change.</value>
		public float SmallChange
		{
			get
			{
				return (float)GetValue(SmallChangeProperty);
			}
			set
			{
				SetValue(SmallChangeProperty, value);
			}
		}

		/// <summary>Identifies the RangeBase.LargeChange dependency property.</summary>
		public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register("LargeChange",
			typeof(float), typeOfThis, new FrameworkPropertyMetadata(1.0f));

		/// <summary>
		/// Gets or sets the large amount to add or subtract from the range base value.
		/// </summary>
		/// <value>The large change.</value>
		public float LargeChange
		{
			get
			{
				return (float)GetValue(LargeChangeProperty);
			}
			set
			{
				SetValue(LargeChangeProperty, value);
			}
		}

		#region Events

		/// <summary>Identifies the ValueChanged routed event.</summary>
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
			"ValueChanged",
			RoutingStrategy.Bubble,
			typeof(RoutedPropertyChangedEventHandler<float>),
			typeOfThis
		);

		/// <summary>
		/// Occurs when value has changed.
		/// </summary>
		public event RoutedPropertyChangedEventHandler<float> ValueChanged
		{
			add
			{
				AddHandler(ValueChangedEvent, value);
			}
			remove
			{
				RemoveHandler(ValueChangedEvent, value);
			}
		}

		#endregion Events

		#endregion Fields

		/// <summary>
		/// Called when value has changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnValueChanged(float oldValue, float newValue)
		{
			// Raised as a bubbling routed event, so ancestors can handle the value change too.
			RoutedPropertyChangedEventArgs<float> args = new RoutedPropertyChangedEventArgs<float>(oldValue, newValue, ValueChangedEvent);
			RaiseEvent(args);
		}

		/// <summary>
		/// Called when maximum value has changed.
		/// </summary>
		/// <param name="oldMaximum">The old maximum.</param>
		/// <param name="newMaximum">The new maximum.</param>
		protected virtual void OnMaximumChanged(float oldMaximum, float newMaximum)
		{
		}

		/// <summary>
		/// Called when minimum value has changed.
		/// </summary>
		/// <param name="oldMinimum">The old minimum.</param>
		/// <param name="newMinimum">The new minimum.</param>
		protected virtual void OnMinimumChanged(float oldMinimum, float newMinimum)
		{
		}
	}
}
