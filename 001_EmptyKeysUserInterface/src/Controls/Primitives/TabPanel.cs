/*
 * Lays out a tab control's tabs, either in wrapping rows when the strip is at the top or bottom,
 * or in a single column when it is at the left or right. MeasureOverride sizes every child and
 * records the tallest tab height in a field. ArrangeOverride reuses that height as the row step,
 * so it relies on a measure pass having run first.
 */
using EmptyKeys.UserInterface.Panels;
using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// Panel that lays out the tab items of a tab control, wrapping them into rows when docked at the top or bottom.
	/// </summary>
	/// <seealso cref="EmptyKeys.UserInterface.Panels.Panel" />
	public class TabPanel : Panel
	{
		/// <summary>
		/// Fields are rewritten on every measure pass; maxHeight is also read by ArrangeOverride.
		/// </summary>
		private Size contentSize;
		private float maxHeight;

		private Dock TabStripPlacement
		{
			get
			{
				var templatedParent = this.TemplatedParent as TabControl;
				if (templatedParent == null)
				{
					// Outside a TabControl template, tabs lay out as if docked at the top.
					return Dock.Top;
				}

				return templatedParent.TabStripPlacement;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TabPanel"/> class.
		/// </summary>
		public TabPanel() : base()
		{
		}

		/// <summary>
		/// Measures the override.
		/// </summary>
		/// <param name="availableSize">Available size.</param>
		/// <returns>Desired size</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			contentSize.Width = 0;
			contentSize.Height = 0;
			maxHeight = 0;
			Size measureSize = availableSize;

			var dock = TabStripPlacement;
			bool horizontal = dock == Dock.Top || dock == Dock.Bottom;

			if (horizontal)
			{
				// Children get unlimited width, so each reports its natural width and the wrapping
				// is decided here.
				measureSize.Width = float.PositiveInfinity;

				int rows = 1;
				float currLength = 0;
				float maxRowLength = 0;

				for (int i = 0; i < this.Children.Count; i++)
				{
					var element = this.Children[i];
					if (element != null)
					{
						element.Measure(measureSize);

						var desiredSize = element.DesiredSize;
						if (maxHeight < desiredSize.Height)
						{
							maxHeight = desiredSize.Height;
						}

						// With 100 available and tabs 40, 40, 40: the rows reach 40, then 80, then
						// 80+40=120>100, so rows becomes 2 and the width is max(80, 40) = 80.
						if (currLength + desiredSize.Width > availableSize.Width)
						{
							rows++;
							currLength = 0;
						}

						currLength += desiredSize.Width;
						if (currLength > maxRowLength)
						{
							maxRowLength = currLength;
						}
					}
				}

				contentSize.Width = Math.Min(maxRowLength, availableSize.Width);
				// Every row is as tall as the tallest tab, not the tallest tab in that row.
				contentSize.Height = rows * maxHeight;
			}
			else
			{
				measureSize.Height = float.PositiveInfinity;

				var tabs = this.Children;
				for (int h = 0; h < tabs.Count; h++)
				{
					var tab = tabs[h];
					if (tab != null)
					{
						tab.Measure(measureSize);
						Size desiredSize = tab.DesiredSize;
						contentSize.Width = Math.Max(contentSize.Width, desiredSize.Width);
						contentSize.Height += desiredSize.Height;
					}
				}
				// Vertical strips stack heights and take the widest tab, both clamped to the
				// available size.
				contentSize.Width = Math.Min(contentSize.Width, availableSize.Width);
				contentSize.Height = Math.Min(contentSize.Height, availableSize.Height);
			}

			return contentSize;
		}

		/// <summary>
		/// Arranges the override.
		/// </summary>
		/// <param name="finalSize">The final size.</param>
		/// <returns>Arranged size</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			var dock = TabStripPlacement;
			bool horizontal = dock == Dock.Top || dock == Dock.Bottom;
			Rect finalRect = new Rect(0, 0, finalSize.Width, finalSize.Height);

			float currentLength = 0.0f;
			for (int i = 0; i < Children.Count; i++)
			{
				UIElement element = Children[i];
				if (element != null)
				{
					if (horizontal)
					{
						// X advances by the previous tab's width, and wrapping moves Y down by the
						// measured maxHeight.
						finalRect.X += currentLength;
						if (finalRect.X + element.DesiredSize.Width > finalSize.Width)
						{
							finalRect.X = 0;
							finalRect.Y += maxHeight;
						}

						currentLength = element.DesiredSize.Width;
						finalRect.Width = currentLength;
						finalRect.Height = element.DesiredSize.Height;
					}
					else
					{
						finalRect.Y += currentLength;
						currentLength = element.DesiredSize.Height;
						finalRect.Height = currentLength;
						// Each vertical tab spans at least the full panel width.
						finalRect.Width = System.Math.Max(finalSize.Width, element.DesiredSize.Width);
					}
					element.Arrange(finalRect);
				}
			}

			return finalSize;
		}
	}
}
