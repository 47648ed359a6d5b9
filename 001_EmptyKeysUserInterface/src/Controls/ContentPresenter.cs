using EmptyKeys.UserInterface.Generated;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Renderers;
using System;

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Control to present content.
	/// </summary>
	public class ContentPresenter : UIElement
	{
		private static readonly Type typeOfThis = typeof(ContentPresenter);
		private static DependencyObjectType dependencyType;

		/// <summary>The content property</summary>
		public static readonly DependencyProperty ContentProperty =
			DependencyProperty.Register( "Content", typeof(object), typeOfThis, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, OnContentChanged) );

		private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = e.OldValue as UIElement;
			if (element != null)
			{
				element.Parent = null;
			}

			element = e.NewValue as UIElement;
			if (element != null)
			{
				element.Parent = (UIElement)d;
			}
			else if (e.NewValue != null)
			{
				var presenter = d as ContentPresenter;
				if (presenter != null && presenter.Parent != null)
				{
					// A new data value keeps the old generated tree when no template is found,
					// since UpdateVisualTree replaces it only on a template hit.
					presenter.UpdateVisualTree(e.NewValue);
				}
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

		/// <summary>The content template property</summary>
		public static readonly DependencyProperty ContentTemplateProperty =
			DependencyProperty.Register( "ContentTemplate", typeof(DataTemplate), typeOfThis, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, OnContentTemplateChanged) );

		private static void OnContentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var presenter = d as ContentPresenter;
			// Dropping the generated tree forces measure to rebuild it from the new template;
			// AffectsMeasure ensures that measure pass happens.
			if (presenter.ContentVisualTree != null)
			{
				// The parent cache is cleared before detaching so lookups on the old tree do not
				// still reach this presenter.
				VisualTreeHelper.Instance.ClearParentCache(presenter.ContentVisualTree);
				presenter.ContentVisualTree.Parent = null;
			}
			presenter.ContentVisualTree = null;
		}

		/// <summary>
		/// Gets or sets the content template.
		/// </summary>
		/// <value>The content template.</value>
		public DataTemplate ContentTemplate
		{
			get { return (DataTemplate)GetValue(ContentTemplateProperty); }
			set { SetValue(ContentTemplateProperty, value); }
		}

		/// <summary>The content string format property</summary>
		public static readonly DependencyProperty ContentStringFormatProperty =
			DependencyProperty.Register( "ContentStringFormat", typeof(string), typeOfThis, new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the content string format.
		/// </summary>
		/// <value>The content string format.</value>
		public string ContentStringFormat
		{
			get { return (string)GetValue(ContentStringFormatProperty); }
			set { SetValue(ContentStringFormatProperty, value); }
		}

		internal UIElement ContentVisualTree { get; set; }

		static ContentPresenter()
		{
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContentPresenter"/> class.
		/// </summary>
		public ContentPresenter()
			: base()
		{
		}

		internal override UIElement HitTest(PointF point, bool isParentMouseOver)
		{
			if (!IsHitTestVisible || Visibility != Visibility.Visible)
			{
				IsMouseOver = false;
				return null;
			}

			// Mouse-over requires the parent to be under the pointer as well, so clipped-out areas
			// of a parent never report a hit.
			if (isParentMouseOver && Contains(point, DeviceRenderSize))
			{
				IsMouseOver = true;
			}
			else
			{
				IsMouseOver = false;
			}

			UIElement result = null;
			UIElement content = this.Content as UIElement;
			if (content != null)
			{
				// Children are hit-tested even when this presenter is not under the pointer,
				// passing false so they clear their own mouse-over state.
				result = content.HitTest(point, IsMouseOver);
			}
			else if (ContentVisualTree != null)
			{
				result = ContentVisualTree.HitTest(point, IsMouseOver);
			}
			else if (this.IsMouseOver)
			{
				// With nothing to delegate to, the presenter itself is the hit target, but only
				// when the point lies inside it.
				result = this;
			}

			return result;
		}

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that was given by the parent layout system.</param>
		/// <returns>
		/// The desired size of this element in layout.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (this.Content != null)
			{
				UIElement visual = this.Content as UIElement;
				if (visual != null)
				{
					visual.Measure(availableSize);
					return visual.DesiredSize;
				}
				else
				{
					if (ContentVisualTree == null)
					{
						// The template tree is built lazily here, so content set before the
						// presenter had a parent is still shown.
						UpdateVisualTree(this.Content);
					}
					if (ContentVisualTree != null)
					{
						ContentVisualTree.Measure(availableSize);
						return ContentVisualTree.DesiredSize;
					}
				}
			}

			// Null content, or data with no matching template, takes no space.
			return new Size();
		}

		/// <summary>
		/// Updates the visual tree.
		/// </summary>
		/// <param name="value">The value.</param>
		protected void UpdateVisualTree(object value)
		{
			DataTemplate dataTemplate = ContentTemplate;
			if (dataTemplate == null)
			{
				// Without an explicit template, a resource keyed by the content's runtime type is
				// used; value must not be null here.
				dataTemplate = FindResource(value.GetType()) as DataTemplate;
			}
			if (dataTemplate != null)
			{
				if (ContentVisualTree != null)
				{
					VisualTreeHelper.Instance.ClearParentCache(ContentVisualTree);
					ContentVisualTree.Parent = null;
				}

				// If no template is found, any existing tree is left in place rather than cleared.
				ContentVisualTree = dataTemplate.CreateVisualTree(this);
			}
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>
		/// The actual size that is used after the element is arranged in layout.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (this.Content != null)
			{
				// Content fills the whole final size at the current visual offset; the presenter
				// always reports finalSize regardless of content.
				visualOffset.Size = finalSize;
				UIElement visual = this.Content as UIElement;
				if (visual != null)
				{
					visual.Arrange(visualOffset);
				}
				else if (ContentVisualTree != null)
				{
					ContentVisualTree.Arrange(visualOffset);
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Draws the specified spriterenderer.
		/// </summary>
		/// <param name="spriterenderer">The spriterenderer.</param>
		/// <param name="elapsedGameTime">The elapsed game time.</param>
		/// <param name="opacity">The opacity.</param>
		protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
		{
			if (Content != null)
			{
				var element = Content as UIElement;
				if (element != null)
				{
					// Opacity multiplies down the tree, e.g. 0.5 inherited times 0.8 local draws
					// the content at 0.4.
					element.Draw(spriterenderer, elapsedGameTime, opacity * Opacity);
				}
				else
				{
					if (ContentVisualTree != null)
					{
						ContentVisualTree.Draw(spriterenderer, elapsedGameTime, opacity * Opacity);
					}
				}
			}
		}

		/// <summary>
		/// Invalidates the is enabled on children.
		/// </summary>
		protected override void InvalidateIsEnabledOnChildren()
		{
			base.InvalidateIsEnabledOnChildren();

			var content = Content as UIElement;
			if (content != null)
			{
				// Only one child path is coerced, matching the single path used for hit-testing
				// and drawing.
				content.CoerceValue(UIElement.IsEnabledProperty);
			}
			else if(ContentVisualTree != null)
			{
				ContentVisualTree.CoerceValue(UIElement.IsEnabledProperty);
			}
		}
	}
}
