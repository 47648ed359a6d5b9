/*
 * Places each child at an absolute position taken from four attached float properties: Left,
 * Right, Top and Bottom. The static constructor registers these properties with a NaN default,
 * which means "not set", and with one change callback. That callback asks the child's parent
 * Canvas to arrange again. Measuring gives every child unlimited space and reports zero size for
 * the canvas itself. Arranging then turns each child's offsets and desired size into a rectangle
 * relative to the canvas.
 */
using EmptyKeys.UserInterface;

namespace EmptyKeys.UserInterface.Controls
{
	public class Canvas : Panel
    {
        private static readonly System.Type typeOfThis;
        private static DependencyObjectType dependencyType;
        public static readonly DependencyProperty LeftProperty;
        public static readonly DependencyProperty RightProperty;
        public static readonly DependencyProperty TopProperty;
        public static readonly DependencyProperty BottomProperty;
        /// <summary>
        /// Each getter and setter throws on a null element. A getter returns NaN when its property
        /// was never set on that element.
        /// </summary>
        public static float GetLeft(UIElement element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            return (float)element.GetValue(LeftProperty);
		}

		public static void SetLeft(UIElement element, float length)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            element.SetValue(LeftProperty, length);
		}

		public static float GetRight(UIElement element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            return (float)element.GetValue(RightProperty);
		}

		public static void SetRight(UIElement element, float length)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            element.SetValue(RightProperty, length);
		}

		public static float GetTop(UIElement element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            return (float)element.GetValue(TopProperty);
		}

		public static void SetTop(UIElement element, float length)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            element.SetValue(TopProperty, length);
		}

		public static float GetBottom(UIElement element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            return (float)element.GetValue(BottomProperty);
		}

		public static void SetBottom(UIElement element, float length)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
            }
            element.SetValue(BottomProperty, length);
		}

		/// <summary>
		/// Only arrange is invalidated, and only when the changed element's direct parent is a
		/// Canvas. An element under another panel keeps the value, but its layout is not refreshed.
		/// </summary>
		private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = d as UIElement;
			if (element != null)
			{
				Canvas canvas = element.Parent as Canvas;
				if (canvas != null)
				{
					canvas.InvalidateArrange();
                }
			}
		}
		static Canvas()
		{
			typeOfThis = typeof(Canvas);
			// ArrangeOverride reads the NaN default as "offset not given" and tests for it with
			// float.IsNaN.
			LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(float), typeOfThis, new FrameworkPropertyMetadata(float.NaN, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(Canvas.OnPositionChanged)));
			RightProperty = DependencyProperty.RegisterAttached("Right", typeof(float), typeOfThis, new FrameworkPropertyMetadata(float.NaN, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(Canvas.OnPositionChanged)));
			TopProperty = DependencyProperty.RegisterAttached("Top", typeof(float), typeOfThis, new FrameworkPropertyMetadata(float.NaN, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(Canvas.OnPositionChanged)));
			BottomProperty = DependencyProperty.RegisterAttached("Bottom", typeof(float), typeOfThis, new FrameworkPropertyMetadata(float.NaN, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(Canvas.OnPositionChanged)));
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            int i = 0;
            // Infinite space lets each child measure to its natural size, which ArrangeOverride
            // later uses unchanged.
            Size size = new Size(float.PositiveInfinity, float.PositiveInfinity);
            while (i < base.Children.Count)
            {
                UIElement child = base.Children[i];
                if (child != null)
                {
                    child.Measure(size);
                }
                i++;
            }
            // The canvas reports zero desired size, whatever its children need.
            return default(Size);
		}
		protected override Size ArrangeOverride(Size finalSize)
		{
			int i = 0;
			while (i < base.Children.Count)
			{
				UIElement child = base.Children[i];
                if (child != null)
				{
					// A child with no horizontal or vertical offset set stays at 0 on that axis.
					float x = 0;
					float y = 0;
					float left = Canvas.GetLeft(child);
					// Left wins over Right; Right is read only when Left is NaN. For example,
					// width 200, child width 50 and Right 10 give x = 200 - 50 - 10 = 140.
					if (float.IsNaN(left))
					{
						float right = Canvas.GetRight(child);
						if (!float.IsNaN(right))
						{
                            x = finalSize.Width - child.DesiredSize.Width - right;
						}
					}
                    else
					{
						x = left;
                    }
					float top = Canvas.GetTop(child);
					// Top and Bottom follow the same rule as Left and Right. For example, height
					// 100, child height 30 and Bottom 5 give y = 65.
					if (float.IsNaN(top))
					{
						float bottom = Canvas.GetBottom(child);
						if (!float.IsNaN(bottom))
						{
                            y = finalSize.Height - child.DesiredSize.Height - bottom;
						}
					}
                    else
					{
						y = top;
                    }
					// The child always gets its desired size, even if that reaches past finalSize.
					child.Arrange(new Rect(x, y, child.DesiredSize.Width, child.DesiredSize.Height));
				}
				i++;
			}

			// The canvas takes all the space it was given, whatever the children's extent.
			return finalSize;
		}
	}
}
