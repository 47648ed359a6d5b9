/*
 * Adds a Header dependency property to a content control. The header can be any object, and a
 * change to it triggers a new measure pass. When the header is a UIElement, the change callback
 * makes this control its parent, so the header joins the element tree.
 */
using EmptyKeys.UserInterface.Controls.Primitives;
using System;

namespace EmptyKeys.UserInterface.Controls
{
	public class HeaderedContentControl : ContentControl
	{
		private static readonly Type typeOfThis = typeof(HeaderedContentControl);
		private static DependencyObjectType dependencyType;
		public static readonly DependencyProperty HeaderProperty;
		/// <summary>
		/// If the new value is a UIElement, it is parented to this control and the method returns
		/// without touching the old header. An old element header loses its parent only when the
		/// new value is not an element. The cast assumes d is the UIElement that owns the property.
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

		/// <summary>
		/// A header that is a non-element object, such as a string, still counts as present.
		/// </summary>
		public bool HasHeader => Header != null;

		static HeaderedContentControl()
		{
			HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeOfThis, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, new PropertyChangedCallback(OnHeaderChanged)));
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}
	}
}
