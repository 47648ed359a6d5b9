/*
 * Implements list drag and drop through two attached boolean properties that hook an element's
 * mouse events to one shared instance. A press on an item of an ItemsControl, or on a
 * ContentPresenter, records the dragged data and its source element. It then raises DragStarting
 * and shows the data in a popup that follows the cursor. Releasing over another target raises
 * DropStarting and moves the item between the bound lists. CreatePopup must have run on a root
 * element first, because a starting drag uses the popup it builds and the root's handlers move and
 * close it.
 */
namespace EmptyKeys.UserInterface
{
	using System;
	using System.Collections;
	using EmptyKeys.UserInterface.Controls;
	using EmptyKeys.UserInterface.Controls.Primitives;
	using EmptyKeys.UserInterface.Input;
	using EmptyKeys.UserInterface.Media;

	public sealed class DragDrop
	{
		#region DependencyProperty IsDragSource

		public static readonly DependencyProperty IsDragSourceProperty;
		private static Type typeOfThis = typeof(DragDrop);

		private static DragDrop singleton = new DragDrop();

		public static DragDrop Instance
		{
			get { return singleton; }
		}

		/// <summary>
		/// Adds or removes the drag-source mouse-down handler as the value turns true or false; a
		/// null new value changes nothing.
		/// </summary>
		private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement uiElement = d as UIElement;
			if (null == e.NewValue)
			{
				return;
			}

			if ((bool)e.NewValue)
			{
				uiElement.PreviewMouseDown += DragSourcePreviewMouseDown;
			}
			else
			{
				uiElement.PreviewMouseDown -= DragSourcePreviewMouseDown;
			}
		}

		private static void DragSourcePreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Only the left button, or the right one when AllowRightMouseButton is set, can begin
			// a drag. A multi-click press (ClickCount above 1) never does.
			if ((e.ChangedButton != MouseButton.Left)
				&& (!Instance.AllowRightMouseButton || (e.ChangedButton != MouseButton.Right)))
			{
				return;
			}

			if (e.ClickCount == 1)
			{
				Instance.OnDragSourcePreviewMouseDown(sender, e.ChangedButton);
			}
		}

		public static bool GetIsDragSource(UIElement target)
		{
			return (bool)target.GetValue(IsDragSourceProperty);
		}

		public static void SetIsDragSource(UIElement target, bool value)
		{
			target.SetValue(IsDragSourceProperty, value);
		}

		#endregion

		#region DependencyProperty IsDropTarget

		public static readonly DependencyProperty IsDropTargetProperty;

		/// <summary>
		/// Mirrors IsDragSourceChanged: a true value hooks mouse-up for drops and a false value
		/// unhooks it.
		/// </summary>
		private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement uiElement = d as UIElement;
			if (e.NewValue != null)
			{
				if ((bool)e.NewValue)
				{
					uiElement.PreviewMouseUp += DropTargetPreviewMouseUp;
				}
				else
				{
					uiElement.PreviewMouseUp -= DropTargetPreviewMouseUp;
				}
			}
		}

		private static void DropTargetPreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left
				|| (Instance.AllowRightMouseButton && e.ChangedButton == MouseButton.Right))
			{
				Instance.OnDropTargetPreviewMouseUp(sender, e.ChangedButton);
			}
		}

		public static bool GetIsDropTarget(UIElement target)
		{
			return (bool)target.GetValue(IsDropTargetProperty);
		}

		public static void SetIsDropTarget(UIElement target, bool value)
		{
			target.SetValue(IsDropTargetProperty, value);
		}

		#endregion

		/// <summary>
		/// Both properties default to false, so no handler is attached until an element sets one to
		/// true.
		/// </summary>
		static DragDrop()
		{
			IsDragSourceProperty = DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, IsDragSourceChanged));
			IsDropTargetProperty = DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, IsDropTargetChanged));
		}

		/// <summary>
		/// Set when the popup opens and cleared by the root mouse-up. The root mouse-move
		/// repositions the popup only while this is true.
		/// </summary>
		public bool IsDragDropInProgress { get; private set; }

		public event DragDropEventHandler DragStarting;

		public event DragDropEventHandler DropStarting;

		public bool AllowRightMouseButton { get; set; }

		/// <summary>
		/// Per-drag state: dragSource is the pressed element and dropData is the carried item. Both
		/// are cleared by a qualifying root mouse-down and after a completed drop.
		/// </summary>
		private Popup popup;
		private UIElement dragSource;
		private object dropData;

		private DragDrop()
		{
		}

		/// <summary>
		/// Unhooks the previous parent's mouse-up and mouse-move handlers before replacing the
		/// popup. The popup is not hit-testable, so it never swallows the release meant for a drop
		/// target.
		/// </summary>
		internal void CreatePopup(UIElement parent)
		{
			if (null != popup && null != popup.Parent)
			{
				popup.Parent.PreviewMouseUp -= OnRootPreviewMouseUp;
				popup.Parent.PreviewMouseMove -= OnRootPreviewMouseMove;
			}

			popup = new Popup();
			popup.IsStandalone = false;
			popup.IsHitTestVisible = false;
			popup.Parent = parent;
			popup.Placement = PlacementMode.Mouse;

			parent.PreviewMouseDown += OnRootPreviewMouseDown;
			parent.PreviewMouseUp += OnRootPreviewMouseUp;
			parent.PreviewMouseMove += OnRootPreviewMouseMove;
		}

		private void OnRootPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left
				|| (Instance.AllowRightMouseButton && e.ChangedButton == MouseButton.Right))
			{
				dragSource = null;
				dropData = null;
			}
		}

		private void OnRootPreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (IsDragDropInProgress)
			{
				if (popup != null && popup.PopupWindow != null)
				{
					// Divides by the DPI scale; for example, x = 300 at DpiScaleX 1.5 gives Left
					// 200. The popup opens collapsed, so it first appears here.
					PointF position = e.GetPosition();
					popup.PopupWindow.Left = position.X / UIElement.DpiScaleX;
					popup.PopupWindow.Top = position.Y / UIElement.DpiScaleY;
					popup.PopupWindow.Visibility = Visibility.Visible;
				}
			}
		}

		private void OnRootPreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left
				|| (Instance.AllowRightMouseButton && e.ChangedButton == MouseButton.Right))
			{
				// Ends the drag and restores the cursor but leaves dragSource and dropData set, so
				// a drop target's mouse-up can still read them.
				IsDragDropInProgress = false;
				InputManager.Current.MouseDevice.OverrideCursorType = null;
				popup.IsOpen = false;
			}
		}

		private void OnDragSourcePreviewMouseDown(object sender, MouseButton button)
		{
			ItemsControl itemsControl = sender as ItemsControl;
			
			if (itemsControl != null && itemsControl.IsEnabled
				&& itemsControl.Visibility == Visibility.Visible)
			{
				// Climbs from the element under the mouse until an item is resolved or an
				// ItemsControl is reached. Pressing on text inside a list item climbs to the
				// item's container, which maps to the item.
				UIElement element = InputManager.Current.MouseDevice.MouseOverElement;
				while (element as ItemsControl == null && dropData == null)
				{
					dropData = itemsControl.GetItemOrContainerFromContainer(element);
					element = element.Parent;
				}

				// Becomes the source only if the climb ended off an ItemsControl; ending on one
				// abandons the press.
				if (element as ItemsControl == null)
				{
					dragSource = itemsControl;
				}
				else
				{
					return;
				}
			}

			// A ContentPresenter source carries its Content as the data.
			ContentPresenter presenter = sender as ContentPresenter;
			if (presenter != null)
			{
				if (presenter.IsEnabled && presenter.Visibility == Visibility.Visible)
				{
					dropData = presenter.Content;
					dragSource = presenter;
				}
			}

			if (dropData == null)
			{
				return;
			}

			// Handlers may set Cancel to stop the drag before the popup opens; source and data are
			// then cleared, so no drop target acts on the cancelled drag.
			if (DragStarting != null)
			{
				DragDropEventArgs arg = new DragDropEventArgs(dropData, button);
				DragStarting(sender, arg);
				if (arg.Cancel)
				{
					dragSource = null;
					dropData = null;
					return;
				}
			}

			// Content and DataContext both hold the data so templates can bind to it. NaN sizes
			// let the popup fit its content, with a minimum of 10 units.
			ContentPresenter cp = new ContentPresenter();
			popup.Child = cp;
			cp.Content = dropData;
			cp.DataContext = dropData;
			popup.IsOpen = true;
			PointF position = InputManager.Current.MouseDevice.GetPosition();
			popup.PopupWindow.Left = position.X;
			popup.PopupWindow.Top = position.Y;
			popup.PopupWindow.MinHeight = 10.0f;
			popup.PopupWindow.MinWidth = 10.0f;
			popup.PopupWindow.Height = float.NaN;
			popup.PopupWindow.Width = float.NaN;
			popup.PopupWindow.Visibility = Visibility.Collapsed;
			popup.PopupWindow.IsHitTestVisible = false;
			IsDragDropInProgress = true;
			InputManager.Current.MouseDevice.OverrideCursorType = CursorType.Hand;
		}

		/// <summary>
		/// Ignored without a recorded source or data, or when released on the source itself. A
		/// cancelled DropStarting keeps the state until the next root mouse-down.
		/// </summary>
		private void OnDropTargetPreviewMouseUp(object sender, MouseButton button)
		{
			if (dragSource != null)
			{
				if (dropData == null || sender == dragSource)
				{
					return;
				}

				if (DropStarting != null)
				{
					DragDropEventArgs arg = new DragDropEventArgs(dropData, button);
					DropStarting(sender, arg);
					if (arg.Cancel)
					{
						return;
					}
				}

				ItemsControl itemsControl = sender as ItemsControl;
				if (itemsControl == null || !itemsControl.IsEnabled)
				{
					return;
				}

				// Stops at the nearest ListBoxItem or ItemsControl, which separates a drop on an
				// item from a drop on empty list space.
				UIElement element = InputManager.Current.MouseDevice.MouseOverElement;
				while (!(element is ItemsControl || element as ListBoxItem != null))
				{
					element = element.Parent;
				}

				IList targetList = itemsControl.ItemsSource as IList;
				IList sourceList = null;
				if (dragSource is ItemsControl)
				{
					sourceList = ((ItemsControl)dragSource).ItemsSource as IList;
				}

				// A drop on an item takes that item's index; dropping X onto B in [A,B,C] gives
				// [A,X,B,C], after removing X from the source list.
				if (!(element is ItemsControl))
				{
					object targetItem = itemsControl.GetItemOrContainerFromContainer(element);
					if (targetItem.Equals(dropData))
					{
						return;
					}

					if (targetList != null)
					{
						int index = targetList.IndexOf(targetItem);
						if (index != -1)
						{
							if (sourceList != null)
							{
								sourceList.Remove(dropData);
							}

							targetList.Insert(index, dropData);
						}
					}
				}
				else if (targetList != null)
				{
					if (sourceList != null)
					{
						sourceList.Remove(dropData);
					}

					targetList.Add(dropData);
				}

				dragSource = null;
				dropData = null;
			}
		}
	}
}
