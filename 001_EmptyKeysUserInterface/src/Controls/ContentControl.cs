using EmptyKeys.UserInterface.Generated;
using System;

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Represents a control that has a content.
	/// </summary>
	public class ContentControl : Control
	{
		private static readonly Type typeOfThis = typeof(ContentControl);
		private static DependencyObjectType dependencyType;

		/// <summary>The content property</summary>
		public static readonly DependencyProperty ContentProperty =
			DependencyProperty.Register( "Content", typeof(object), typeOfThis, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, OnContentChanged) );

		private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only UIElement content takes part in the parent chain; plain data values carry no
			// parent to clear or set.
			UIElement element = e.OldValue as UIElement;
			if (element != null)
			{
				element.Parent = null;
			}

			element = e.NewValue as UIElement;
			if (element != null)
			{
				// The changed object is always the ContentControl that owns the property, so the
				// cast cannot fail for this callback.
				element.Parent = (UIElement)d;
			}
		}

		/// <summary>
		/// Content property.
		/// </summary>
		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}


		/// <summary>
		/// Check for content existence.
		/// </summary>
		public bool HasContent
		{
			get
			{
				// A value type or empty string still counts as content; only null is absent.
				return this.Content != null;
			}
		}

		static ContentControl()
		{
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContentControl"/> class.
		/// </summary>
		public ContentControl()
			: base()
		{
		}
	}
}
