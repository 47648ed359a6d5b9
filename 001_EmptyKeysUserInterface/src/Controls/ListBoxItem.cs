using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Renderers;
using System;
using System.Reflection;

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Represents selectable item inside a <see cref="ListBox"/> control.
	/// </summary>
	public class ListBoxItem : ContentControl
	{
		#region Private properties		

		private static readonly Type typeOfThis;

		#endregion

		#region Dependency properties

		/// <summary>
		/// The dependency object type
		/// </summary>
		private static DependencyObjectType dependencyType;

		/// <summary>
		/// Identifies the
		/// <see cref="EmptyKeys.UserInterface.Controls.ListBoxItem.IsSelected"/>
		/// dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty;
		#endregion

		#region Public events

		/// <summary>
		/// Occurs when item is selected.
		/// </summary>
		public event RoutedEventHandler Selected
		{
			add { AddHandler(Selector.SelectedEvent, value); }
			remove { RemoveHandler(Selector.SelectedEvent, value); }
		}

		/// <summary>
		/// Occurs when item is unselected.
		/// </summary>
		public event RoutedEventHandler Unselected
		{
			add { AddHandler(Selector.UnselectedEvent, value); }
			remove { RemoveHandler(Selector.UnselectedEvent, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Selected"/> routed event.
		/// </summary>
		public static readonly RoutedEvent SelectedEvent;


		/// <summary>
		/// Identifies the <see cref="Unselected"/> routed event.
		/// </summary>
		public static readonly RoutedEvent UnselectedEvent;


		#endregion Public events

		#region Public properties

		/// <summary>Gets or sets a value that indicates whether this 
		/// <see cref="T:EmptyKeys.UserInterface.Controls.ListBoxItem" /> is 
		/// selected.</summary>
		/// 
		/// <returns>true if this 
		/// <see cref="T:EmptyKeys.UserInterface.Controls.ListBoxItem" /> is 
		/// selected; otherwise, false. The default is false.</returns>
		public bool IsSelected
		{
			get { return Selector.GetIsSelected(this); }
			set { Selector.SetIsSelected(this, value); }
		}

		/// <summary>
		/// Gets or sets the parent list box.
		/// </summary>
		/// <value>
		/// The parent list box.
		/// </value>
		internal ListBox ParentListBox { get; set; }

		/// <summary>
		/// Gets or sets the cashed data item IsSelected property.
		/// </summary>
		/// <value>
		/// The data item is selected property.
		/// </value>
		internal PropertyInfo DataItemIsSelectedProperty { get; set; }

		#endregion

		#region Private methods

		/// <summary>
		/// Called when [selection changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private static void OnSelectedChanged(object sender, RoutedEventArgs e)
		{
			ListBoxItem item = sender as ListBoxItem;
			if (item == null)
			{
				return;
			}

			object dataContext = item.DataContext;
			if (dataContext != null && item.DataItemIsSelectedProperty != null)
			{
				// The item's selection is written back onto the bound data item through the cached
				// reflected property. This happens on both Selected and Unselected, so the data
				// item follows in both directions. Without both a data context and a cached
				// property, the selection lives only on the item.
				item.DataItemIsSelectedProperty.SetValue(dataContext, item.IsSelected);
			}
		}
		#endregion

		#region ListBoxItem methods

		/// <summary>
		/// Initializes static members of the <see cref="ListBoxItem"/> class.
		/// </summary>
		static ListBoxItem()
		{
			typeOfThis = typeof(ListBoxItem);
			// The Selector's property and events are reused rather than new ones registered, so
			// IsSelected here and Selector.GetIsSelected read the same value.
			IsSelectedProperty = Selector.IsSelectedProperty;
			SelectedEvent = Selector.SelectedEvent;
			UnselectedEvent = Selector.UnselectedEvent;
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

			// One handler serves both events because it reads IsSelected when it runs, not which
			// event fired.
			EventManager.RegisterClassHandler(typeOfThis, Selector.SelectedEvent, new RoutedEventHandler(OnSelectedChanged));
			EventManager.RegisterClassHandler(typeOfThis, Selector.UnselectedEvent, new RoutedEventHandler(OnSelectedChanged));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ListBoxItem" /> class.
		/// </summary>
		public ListBoxItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ListBoxItem" /> class.
		/// </summary>
		/// <param name="container">The container.</param>
		internal ListBoxItem(ListBox container)
		{
			ParentListBox = container;
		}
		
		/// <summary>Called when an unhandled mouse down event reaches this element.</summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// Only the left and right buttons select. Other buttons pass through unhandled.
			if (e.ChangedButton == MouseButton.Right || e.ChangedButton == MouseButton.Left)
			{
				if (IsEnabled && ParentListBox != null && ParentListBox.IsEnabled)
				{
					// The event is marked handled only when the list is actually told, so clicks
					// on a disabled item or one with no parent list keep routing.
					e.Handled = true;
					ParentListBox.NotifyListItemClicked(this, e.ChangedButton);
				}
			}
		}

		/// <summary>
		/// Invoked whenever an unhandled touch gesture routed event reaches this
		/// class in its route.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnTouchGesture(TouchGestureEventArgs e)
		{
			// Base handling always runs first. Only a single tap counts, and it is reported as a
			// left click so the list treats touch and mouse alike.
			base.OnTouchGesture(e);
			bool isSingleTap = e.GestureType == TouchGestures.SingleTap;

			if (IsEnabled && isSingleTap)
			{
				if (ParentListBox != null && ParentListBox.IsEnabled)
				{
					e.Handled = true;
					ParentListBox.NotifyListItemClicked(this, MouseButton.Left);
				}
			}
		}
		#endregion
	}
}
