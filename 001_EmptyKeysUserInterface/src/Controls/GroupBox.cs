/*
 * A headered content control that takes neither keyboard focus nor a tab stop; its static
 * constructor registers its dependency object type.
 */
using System;

namespace EmptyKeys.UserInterface.Controls
{
	public class GroupBox : HeaderedContentControl
	{
		private static readonly Type typeOfThis = typeof(GroupBox);
		private static DependencyObjectType dependencyType;
		static GroupBox() => dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

		public GroupBox()
		{
			base.Focusable = false;
			base.IsTabStop = false;
		}
	}
}
