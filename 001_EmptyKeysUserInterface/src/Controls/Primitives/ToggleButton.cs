using EmptyKeys.UserInterface.Data;
using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// Represents a control that a user can select and clear.
	/// </summary>
	public class ToggleButton : Button
	{
		/// <summary>
		/// Kept for the type registration done in the static constructor; nothing else in this
		/// class reads it.
		/// </summary>
		static readonly Type typeOfThis = typeof(ToggleButton);
		static DependencyObjectType dependencyType;

		#region Static fields

		/// <summary>
		/// The is checked property
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty;
		private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ToggleButton toggleButton = d as ToggleButton;
			Nullable<bool> oldValue = (Nullable<bool>)e.OldValue;
			Nullable<bool> newValue = (Nullable<bool>)e.NewValue;
			// Null maps to Indeterminate, true to Checked, and false to Unchecked. Exactly one of
			// the three events is raised per change.
			if (newValue == null)
			{
				toggleButton.OnIndeterminate(new RoutedEventArgs(ToggleButton.IndeterminateEvent));
				return;
			}
			if (newValue == true)
			{
				toggleButton.OnChecked(new RoutedEventArgs(ToggleButton.CheckedEvent));
				return;
			}
			toggleButton.OnUnchecked(new RoutedEventArgs(ToggleButton.UncheckedEvent));
		}
		public Nullable<bool> IsChecked
		{
			get
			{
				object value = GetValue(IsCheckedProperty);
				// A null stored value comes back as null, meaning indeterminate, not as false.
				if (value == null)
				{
					return null;
				}
				return new Nullable<bool>((bool)value);
			}
			set
			{
				// The value is unwrapped so the store holds either a plain bool or null.
				if (value != null)
					SetValue(IsCheckedProperty, value.Value);
				else
					SetValue(IsCheckedProperty, null);
			}
		}

		/// <summary>
		/// The is three state property
		/// </summary>
		public static readonly DependencyProperty IsThreeStateProperty;
		/// <summary>
  /// Gets or sets a value that indicates whether a ToggleButton can be toggled between
  /// two or three states.
  /// </summary>
  public bool IsThreeState
		{
			get { return (bool)GetValue(IsThreeStateProperty); }
			set { SetValue(IsThreeStateProperty, value); }
		}

		#region Events

		/// <summary>
		/// The checked event
		/// </summary>
		public static readonly RoutedEvent CheckedEvent;
		/// <summary>
  /// Occurs when a ToggleButton is checked.
  /// </summary>
  public event RoutedEventHandler Checked
		{
			add { AddHandler(CheckedEvent, value); }
			remove { RemoveHandler(CheckedEvent, value); }
		}

		/// <summary>
		/// The unchecked event
		/// </summary>
		public static readonly RoutedEvent UncheckedEvent;
		/// <summary>
  /// Occurs when a ToggleButton is unchecked.
  /// </summary>
  public event RoutedEventHandler Unchecked
		{
			add { AddHandler(UncheckedEvent, value); }
			remove { RemoveHandler(UncheckedEvent, value); }
		}

		/// <summary>
		/// The indeterminate event
		/// </summary>
		public static readonly RoutedEvent IndeterminateEvent;
		/// <summary>
  /// Occurs when the state of a ToggleButton is set to neutral, indeterminate, or unknown.
  /// </summary>
  public event RoutedEventHandler Indeterminate
		{
			add { AddHandler(IndeterminateEvent, value); }
			remove { RemoveHandler(IndeterminateEvent, value); }
		}

		#endregion Events

		static ToggleButton()
		{
			// The default is false, so a new button starts unchecked. The property binds two-way
			// by default, so a toggle caused by a click writes back to its binding source.
			IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(Nullable<bool>), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));
			IsThreeStateProperty = DependencyProperty.Register("IsThreeState", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));
			// Register Events
			CheckedEvent = EventManager.RegisterRoutedEvent("Checked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeOfThis);
			UncheckedEvent = EventManager.RegisterRoutedEvent("Unchecked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeOfThis);
			IndeterminateEvent = EventManager.RegisterRoutedEvent("Indeterminate", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeOfThis);
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		#endregion Static fields

		/// <summary>
		/// Initializes a new instance of the System.Windows.Controls.Primitives.ToggleButton
		/// class.
		/// </summary>
		public ToggleButton()
		{
		}

		/// <summary>
		/// Called when a check box is indeterminate.
		/// </summary>
		/// <param name="routedEventArgs">Provides data for routed events.</param>
		protected virtual void OnIndeterminate(RoutedEventArgs routedEventArgs)
		{
			base.RaiseEvent(routedEventArgs);
		}

		/// <summary>
		/// Called when the check box is unchecked.
		/// </summary>
		/// <param name="routedEventArgs">Provides data for routed events.</param>
		protected virtual void OnUnchecked(RoutedEventArgs routedEventArgs)
		{
			base.RaiseEvent(routedEventArgs);
		}

		/// <summary>
		/// Called when the check box is checked.
		/// </summary>
		/// <param name="routedEventArgs">Provides data for routed events.</param>
		protected virtual void OnChecked(RoutedEventArgs routedEventArgs)
		{
			base.RaiseEvent(routedEventArgs);
		}

		/// <summary>
		/// Called when a control is clicked.
		/// </summary>
		protected override void OnClick()
		{
			// The state toggles before the base click logic, so Click handlers already see the new
			// IsChecked value.
			OnToggle();
			base.OnClick();
		}

		/// <summary>
		/// Called when the check box is clicked.
		/// </summary>
		protected virtual void OnToggle()
		{
			Nullable<bool> newIsChecked;
			Nullable<bool> isChecked = IsChecked;
			// With IsThreeState the cycle is false, true, null, then false again. Without it, true
			// goes straight to false.
			if (isChecked == true)
			{
				if (IsThreeState)
				{
					newIsChecked = null;
				}
				else
				{
					newIsChecked = new Nullable<bool>(false);
				}
			}
			else if (isChecked == null)
			{
				// Indeterminate always moves to false, whatever IsThreeState is, so a two-state
				// button set to null by code recovers on the next click.
				newIsChecked = new Nullable<bool>(false);
			}
			else
			{
				newIsChecked = new Nullable<bool>(true);
			}
			// Setting the property starts OnIsCheckedChanged, which raises the matching routed
			// event.
			SetValue(IsCheckedProperty, newIsChecked);
		}
	}
}
