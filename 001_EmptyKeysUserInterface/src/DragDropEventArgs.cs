/*
 * Passes the dragged data and the mouse button to DragStarting and DropStarting handlers, which
 * may set Cancel to stop the operation.
 */
using System;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface
{
	public class DragDropEventArgs : EventArgs
	{
		public object Data { get; private set; }

		public bool Cancel { get; set; }

		public MouseButton MouseButton { get; private set; }

		public DragDropEventArgs(object data, MouseButton button)
		{
			Data = data;
			MouseButton = button;
		}
	}
}
