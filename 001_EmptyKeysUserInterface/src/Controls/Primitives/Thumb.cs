using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Mathematics;
using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// Represents a control that enables the user to drag the object.
	/// </summary>
	public class Thumb : Control
	{
		/// <summary>
		/// Kept for the type registration done in the static constructor; nothing else in this
		/// class reads it.
		/// </summary>
		static readonly Type typeOfThis = typeof(Thumb);
		static DependencyObjectType dependencyType;

		#region Static fields

		/// <summary>
  /// Computes a value that indicates whether the System.Windows.Controls.Primitives.Thumb is in a state of being dragged.
  /// </summary>
  public static readonly DependencyProperty IsDraggingProperty;
		private static void OnIsDraggingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Thumb).OnDraggingChanged(e);
		}
		/// <summary>
  /// Gets or sets a value indicating whether the thumb is being dragged.
  /// </summary>
  public bool IsDragging
		{
			get { return (bool)GetValue(IsDraggingProperty); }
			set { SetValue(IsDraggingProperty, value); }
		}

  /// <summary>
  /// Gets an event identifier for the System.Windows.Controls.Primitives.Thumb.DragStarted
  /// routed event.
  /// </summary>
  public static readonly RoutedEvent DragStartedEvent;
		/// <summary>
  /// Occurs when a user begins to drag a System.Windows.Controls.Primitives.Thumb control
  /// by using the mouse.
  /// </summary>
  public event DragStartedEventHandler DragStarted
		{
			add { AddHandler(DragStartedEvent, value); }
			remove { RemoveHandler(DragStartedEvent, value); }
		}

  /// <summary>
  /// Gets an event identifier for the System.Windows.Controls.Primitives.Thumb.DragDelta
  /// routed event.
  /// </summary>
  public static readonly RoutedEvent DragDeltaEvent;
		/// <summary>
  /// Occurs when the System.Windows.Controls.Primitives.Thumb receives logical focus
  /// and mouse capture, and the mouse is moved.
  /// </summary>
  public event DragDeltaEventHandler DragDelta
		{
			add { AddHandler(DragDeltaEvent, value); }
			remove { RemoveHandler(DragDeltaEvent, value); }
		}

  /// <summary>
  /// Gets an event identifier for the System.Windows.Controls.Primitives.Thumb.DragCompleted
  /// routed event.
  /// </summary>
  public static readonly RoutedEvent DragCompletedEvent;
		/// <summary>
  /// Occurs when the control loses mouse capture.
  /// </summary>
  public event DragCompletedEventHandler DragCompleted
		{
			add { AddHandler(DragCompletedEvent, value); }
			remove { RemoveHandler(DragCompletedEvent, value); }
		}

		/// <summary>
		/// Each property and event must be registered exactly once per type, so registration lives
		/// in the static constructor, before any instance can read or raise them.
		/// </summary>
		static Thumb()
		{
			IsDraggingProperty = DependencyProperty.Register("IsDragging", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnIsDraggingChanged)));
			DragStartedEvent = EventManager.RegisterRoutedEvent("DragStarted", RoutingStrategy.Bubble, typeof(DragStartedEventHandler), typeOfThis);
			DragDeltaEvent = EventManager.RegisterRoutedEvent("DragDelta", RoutingStrategy.Bubble, typeof(DragDeltaEventHandler), typeOfThis);
			DragCompletedEvent = EventManager.RegisterRoutedEvent("DragCompleted", RoutingStrategy.Bubble, typeof(DragCompletedEventHandler), typeOfThis);
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		#endregion Static fields

		#region Instance fields
		private PointF originalPosition;
		private PointF previousInputDevicePosition = new PointF();
		private PointF currentInputDevicePosition = new PointF();
		#endregion Instance fields

		/// <summary>
		/// Initializes a new instance of the System.Windows.Controls.Primitives.Thumb class.
		/// </summary>
		public Thumb()
		{
			// The thumb stays out of the Tab order, yet it still calls Focus() when a drag starts.
			IsTabStop = false;
		}

		/// <summary>
		/// Called when the System.Windows.Controls.Primitives.Thumb.IsDragging property changes.
		/// </summary>
		/// <param name="e">Provides data for the System.Windows.DependencyPropertyChangedEventArgs class.</param>
		protected virtual void OnDraggingChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Invoked when an unhandled System.Windows.Input.Mouse.MouseDown attached event
		/// reaches an element in its route that is derived from this class.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// A second press while a drag is under way is ignored, so a drag has only one start
			// point.
			if (!IsDragging)
			{
				UIElement uiElement = e.Source as UIElement;
				// Only a left press on an enabled thumb starts a drag, and only when the event
				// source is a UIElement.
				if (e.ChangedButton == MouseButton.Left && IsEnabled && uiElement != null)
				{
					CaptureMouse();
					// Marking the press handled keeps ancestors such as a scroll bar from also
					// acting on it.
					e.Handled = true;
					OnInputDeviceDown(e.GetPosition());
				}
			}
			// The base handler runs after the drag has started, so it sees IsDragging already
			// true.
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Shared by mouse and touch, so both devices report drag data the same way.
		/// </summary>
		private void OnInputDeviceDown(PointF position)
		{
			Focus();
			IsDragging = true;
			originalPosition = position;
			// Positions are stored as the render position minus the pointer position. With
			// RenderPosition (100,50) and the pointer at (130,60), the stored point is (-30,-10).
			originalPosition.X = RenderPosition.X - originalPosition.X;
			originalPosition.Y = RenderPosition.Y - originalPosition.Y;
			// Move deltas are measured against this point.
			previousInputDevicePosition = originalPosition;
			// DragStarted carries the stored offset, not the raw pointer position.
			RaiseEvent(new DragStartedEventArgs(originalPosition.X, originalPosition.Y));
		}

		/// <summary>
		///  Invoked when an unhandled System.Windows.Input.Mouse.MouseUp attached event
		///reaches an element in its route that is derived from this class.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event data for the event.</param>
		protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			// The release must come from the left button and this thumb must still hold capture. A
			// release without capture leaves IsDragging unchanged.
			if (e.ChangedButton == MouseButton.Left && IsMouseCaptured && IsDragging)
			{
				ReleaseMouseCapture();
				e.Handled = true;
				OnInputDeviceUp(e.GetPosition());
			}
			base.OnMouseUp(sender, e);
		}

		private void OnInputDeviceUp(PointF position)
		{
			// ClearValue returns IsDragging to its registered default of false, which runs
			// OnIsDraggingChanged.
			ClearValue(IsDraggingProperty);
			currentInputDevicePosition = position;
			currentInputDevicePosition.X = RenderPosition.X - currentInputDevicePosition.X;
			currentInputDevicePosition.Y = RenderPosition.Y - currentInputDevicePosition.Y;
			// The total change is the start offset minus the end offset, so its sign follows the
			// pointer motion like DragDelta's. For a start at (-30,-10) and an end at (-40,-10), the
			// horizontal change is +10 after the pointer moved 10 to the right.
			RaiseEvent(new DragCompletedEventArgs(originalPosition.X - currentInputDevicePosition.X, originalPosition.Y - currentInputDevicePosition.Y, false));
		}

		/// <summary>
		/// Invoked when an unhandled System.Windows.Input.Mouse.MouseMove attached event
		/// reaches an element in its route that is derived from this class.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event data for the event.</param>
		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			float horizontalChange;
			float verticalChange;
			// The base handler runs first, even for moves that come during a drag.
			base.OnMouseMove(sender, e);
			if (IsDragging)
			{
				currentInputDevicePosition = e.GetPosition();
				currentInputDevicePosition.X = RenderPosition.X - currentInputDevicePosition.X;
				currentInputDevicePosition.Y = RenderPosition.Y - currentInputDevicePosition.Y;
				// An unchanged offset raises nothing, so handlers never receive a zero delta.
				if (previousInputDevicePosition != currentInputDevicePosition)
				{
					// Previous minus current gives the pointer direction. With previous (-30,-10)
					// and current (-40,-10), the horizontal change is +10 for a move 10 to the
					// right.
					horizontalChange = previousInputDevicePosition.X - currentInputDevicePosition.X;
					verticalChange = previousInputDevicePosition.Y - currentInputDevicePosition.Y;
					e.Handled = true;
					RaiseEvent(new DragDeltaEventArgs(horizontalChange, verticalChange));
				}
			}
		}

		/// <summary>
		/// Invoked when a touch is pressed on this element; starts dragging.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnTouchDown(TouchEventArgs e)
		{
			// Unlike the mouse path, the base touch handler runs before the drag starts. Any touch
			// on an enabled thumb qualifies, with no button check.
			base.OnTouchDown(e);
			if (!IsDragging)
			{
				if (IsEnabled && e.Source is UIElement)
				{
					CaptureTouch();
					e.Handled = true;
					OnInputDeviceDown(e.GetPosition());
				}
			}
		}

		/// <summary>
		/// Invoked when a touch is released on this element; completes dragging.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnTouchUp(TouchEventArgs e)
		{
			// Touch release ends the drag whenever one is under way, without first checking that
			// touch capture is held.
			if (IsDragging)
			{
				ReleaseTouchCapture();
				e.Handled = true;
				OnInputDeviceUp(e.GetPosition());
			}
			base.OnTouchUp(e);
		}

		/// <summary>
		/// Invoked when a touch moves on this element; raises the drag delta while dragging.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnTouchMove(TouchEventArgs e)
		{
			float horizontalChange;
			float verticalChange;
			// Follows the same rules as the mouse move handler: the base runs first, and an
			// unchanged offset raises no event.
			base.OnTouchMove(e);
			if (IsDragging)
			{
				currentInputDevicePosition = e.GetPosition();
				currentInputDevicePosition.X = RenderPosition.X - currentInputDevicePosition.X;
				currentInputDevicePosition.Y = RenderPosition.Y - currentInputDevicePosition.Y;
				if (previousInputDevicePosition != currentInputDevicePosition)
				{
					horizontalChange = previousInputDevicePosition.X - currentInputDevicePosition.X;
					verticalChange = previousInputDevicePosition.Y - currentInputDevicePosition.Y;
					e.Handled = true;
					RaiseEvent(new DragDeltaEventArgs(horizontalChange, verticalChange));
				}
			}
		}

		/// <summary>
		/// Cancels the drag action.
		/// </summary>
		public void CancelDrag()
		{
			// Calling this when no drag is under way does nothing, and no event is raised.
			if (IsDragging)
			{
				// Only mouse capture is released here; touch capture is left untouched.
				if (IsMouseCaptured)
				{
					ReleaseMouseCapture();
				}
				ClearValue(IsDraggingProperty);
				// The last reported change is built from previousInputDevicePosition rather than
				// from a current pointer position. The final argument marks the drag as canceled.
				RaiseEvent(new DragCompletedEventArgs(previousInputDevicePosition.X - originalPosition.X, previousInputDevicePosition.Y - originalPosition.Y, true));
			}
		}
	}
}
