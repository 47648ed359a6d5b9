/*
 * Gives an items control the same Header dependency property as HeaderedContentControl. The header
 * is an object whose change triggers a new measure pass. The change callback parents a UIElement
 * header to this control, so the header becomes part of the element tree.
 */
using EmptyKeys.UserInterface.Controls.Primitives;
using System;

namespace EmptyKeys.UserInterface.Controls
{
	public class HeaderedItemsControl : ItemsControl
	{
		private static readonly Type typeOfThis = typeof(HeaderedItemsControl);
		private static DependencyObjectType dependencyType;
		public static readonly DependencyProperty HeaderProperty;
		/// <summary>
		/// An incoming UIElement header is parented to this control and the method returns early.
		/// Only when the new value is not an element is an old element header detached. The cast
		/// relies on d being the owning control.
		/// </summary>
		private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement newHeader = e.NewValue as UIElement;
			if (newHeader != null)
			{
				newHeader.Parent = (UIElement)d;
				return;
			}
			UIElement oldHeader = e.OldValue as UIElement;
			if (oldHeader != null)
			{
				oldHeader.Parent = null;
			}
		}

		public object Header
		{
			get
			{
				return GetValue(HeaderProperty);
			}
			set
			{
				SetValue(HeaderProperty, value);
			}
		}

		public bool HasHeader => Header != null;

		static HeaderedItemsControl()
		{
			HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeOfThis, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, new PropertyChangedCallback(OnHeaderChanged)));
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}
	}
}
