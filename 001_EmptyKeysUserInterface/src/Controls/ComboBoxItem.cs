using EmptyKeys.UserInterface.Generated;
using EmptyKeys.UserInterface.Input;
using System;

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Represents selectable item in <see cref="ComboBox"/>.
	/// </summary>
	public class ComboBoxItem : ListBoxItem
	{
		private static readonly Type typeOfThis = typeof(ComboBoxItem);
		private static DependencyObjectType dependencyType;

		/// <summary>The is highlighted property</summary>
		public static readonly DependencyProperty IsHighlightedProperty =
				DependencyProperty.Register("IsHighlighted", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

		/// <summary>
		/// Gets or sets a value indicating whether this instance is highlighted.
		/// </summary>
		/// <value><c>true</c> if this instance is highlighted; otherwise, <c>false</c>.</value>
		public bool IsHighlighted
		{
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}

		internal ComboBox ParentComboBox
		{
			get;
			set;
		}

		static ComboBoxItem()
		{
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxItem"/> class.
		/// </summary>
		public ComboBoxItem()
			: base()
		{
		}

		internal ComboBoxItem(ComboBox container)
			: this()
		{
			ParentComboBox = container;
		}

		/// <summary>
		/// Sets the mouse down.
		/// </summary>
		/// <param name="e">The Mouse Button Event Args.</param>
		protected override void OnMouseDown(EmptyKeys.UserInterface.Input.MouseButtonEventArgs e)
		{
			// Marking the press handled keeps it from bubbling to the list, so selection waits for
			// the release, which reports through the owning combo box.
			e.Handled = true;
		}

		/// <summary>
		/// Sets the mouse up.
		/// </summary>
		/// <param name="e">The Mouse Button Event Args.</param>
		protected override void OnMouseUp(object sender, EmptyKeys.UserInterface.Input.MouseButtonEventArgs e)
		{
			// Only a left-button release selects; other buttons leave the event unhandled so it
			// can still bubble.
			if (e.ChangedButton == MouseButton.Left)
			{
				if (this.IsEnabled)
				{
					e.Handled = true;
					// Items made with the public constructor have no owner, so a release on them
					// is consumed but reports nowhere.
					if (this.ParentComboBox != null)
					{
						this.ParentComboBox.NotifyComboBoxItemMouseUp(this);
					}
				}
			}
		}

		/// <summary>
		/// Handles touch gesture event.
		/// </summary>
		/// <param name="e">The <see cref="TouchGestureEventArgs"/> instance containing the event data.</param>
		protected override void OnTouchGesture(TouchGestureEventArgs e)
		{
			// The base handler runs first; a tap on an enabled item is then treated exactly like a
			// left-button release.
			base.OnTouchGesture(e);
			bool wasTap = e.GestureType == TouchGestures.Tap;
			if (this.IsEnabled && wasTap)
			{
				e.Handled = true;
				if (this.ParentComboBox != null)
				{
					this.ParentComboBox.NotifyComboBoxItemMouseUp(this);
				}
			}
		}

	}
}
