using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;
using System;

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Event arguments for the DragCompleted event.
	/// </summary>
	public class DragCompletedEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Gets displacement of the mouse along the X axis.
		/// </summary>
		/// <value>
		/// The horizontal change.
		/// </value>
		public float HorizontalChange { get; private set; }

		/// <summary>
		/// Gets displacement of the mouse along the Y axis.
		/// </summary>
		/// <value>
		/// The vertical change.
		/// </value>
		public float VerticalChange { get; private set; }

		/// <summary>
		/// Gets a value indicating whether or not drag operation was cancelled.
		/// </summary>
		/// <value>
		///   <c>true</c> if canceled; otherwise, <c>false</c>.
		/// </value>
		public bool Canceled { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DragCompletedEventArgs"/> class.
		/// </summary>
		/// <param name="horizontalChange">The horizontal change.</param>
		/// <param name="verticalChange">The vertical change.</param>
		/// <param name="canceled">if set to <c>true</c> [canceled].</param>
		public DragCompletedEventArgs(float horizontalChange, float verticalChange, bool canceled)
			: base(Thumb.DragCompletedEvent)
		{
			// All values are fixed at construction; the private setters keep handlers from
			// changing them during routing.
			HorizontalChange = horizontalChange;
			VerticalChange = verticalChange;
			Canceled = canceled;
		}

		/// <summary>
		/// Invokes event handler in type-specific way.
		/// </summary>
		/// <param name="handler">The delegate to invoke.</param>
		/// <param name="target">The target of this event.</param>
		protected override void InvokeEventHandler(Delegate handler, object target)
		{
			(handler as DragCompletedEventHandler)(target, this);
		}
	}

	/// <summary>
	/// Event arguments for the DragDelta event.
	/// </summary>
	public class DragDeltaEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Gets displacement of the mouse along the X axis.
		/// </summary>
		/// <value>
		/// The horizontal change.
		/// </value>
		public float HorizontalChange { get; private set; }

		/// <summary>
		/// Gets displacement of the mouse along the Y axis.
		/// </summary>
		/// <value>
		/// The vertical change.
		/// </value>
		public float VerticalChange { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DragDeltaEventArgs"/> class.
		/// </summary>
		/// <param name="horizontalChange">The horizontal change.</param>
		/// <param name="verticalChange">The vertical change.</param>
		public DragDeltaEventArgs(float horizontalChange, float verticalChange)
			: base(Thumb.DragDeltaEvent)
		{
			// The changes are passed in by the caller; this type does no arithmetic on them.
			HorizontalChange = horizontalChange;
			VerticalChange = verticalChange;
		}

		/// <summary>
		/// Invokes event handler in type-specific way.
		/// </summary>
		/// <param name="handler">The delegate to invoke.</param>
		/// <param name="target">The target of this event.</param>
		protected override void InvokeEventHandler(Delegate handler, object target)
		{
			(handler as DragDeltaEventHandler)(target, this);
		}
	}

	/// <summary>
	/// Event arguments for the DragStarted event.
	/// </summary>
	public class DragStartedEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Gets the horizontal offset.
		/// </summary>
		/// <value>
		/// The horizontal offset.
		/// </value>
		public float HorizontalOffset { get; private set; }

		/// <summary>
		/// Gets the vertical offset.
		/// </summary>
		/// <value>
		/// The vertical offset.
		/// </value>
		public float VerticalOffset { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DragStartedEventArgs"/> class.
		/// </summary>
		/// <param name="horizontalOffset">The horizontal offset.</param>
		/// <param name="verticalOffset">The vertical offset.</param>
		public DragStartedEventArgs(float horizontalOffset, float verticalOffset)
			: base(Thumb.DragStartedEvent)
		{
			// The offsets are stored exactly as passed; nothing here converts them to another
			// coordinate space.
			HorizontalOffset = horizontalOffset;
			VerticalOffset = verticalOffset;
		}

		/// <summary>
		/// Invokes event handler in type-specific way.
		/// </summary>
		/// <param name="handler">The delegate to invoke.</param>
		/// <param name="target">The target of this event.</param>
		protected override void InvokeEventHandler(Delegate handler, object target)
		{
			(handler as DragStartedEventHandler)(target, this);
		}
	}
}
