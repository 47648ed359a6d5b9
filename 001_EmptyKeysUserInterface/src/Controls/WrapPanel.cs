using System;

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Control that wraps its items to multiple line
	/// </summary>
	public class WrapPanel : Panel
	{
		private static readonly Type typeOfThis = typeof(WrapPanel);
		private static DependencyObjectType dependencyType;

		/// <summary>
		/// Scratch sizes are fields rather than locals, so a measure or arrange pass must never
		/// re-enter on the same panel while another is in progress.
		/// </summary>
		private UVSize curLineSize;
		private UVSize panelSize;
		private UVSize uvConstraint;
		private UVSize childSize;
		private UVSize uvFinalSize;

		/// <summary>
		/// The ItemWidth
		/// </summary>
		public static readonly DependencyProperty ItemWidthProperty;

		/// <summary>
		/// The ItemHeight
		/// </summary>
		public static readonly DependencyProperty ItemHeightProperty;

		/// <summary>
		/// The Orientation
		/// </summary>
		public static readonly DependencyProperty OrientationProperty;

		/// <summary>
		/// Gets or sets the width of items
		/// </summary>
		/// <value>
		/// The width of the items
		/// </value>
		public float ItemWidth
		{
			get { return (float)GetValue(ItemWidthProperty); }
			set { SetValue(ItemWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of items
		/// </summary>
		/// <value>
		/// The height of the items.
		/// </value>
		public float ItemHeight
		{
			get { return (float)GetValue(ItemHeightProperty); }
			set { SetValue(ItemHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the orientation.
		/// </summary>
		/// <value>
		/// The orientation.
		/// </value>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// All three properties default so that NaN means "not set"; changing any of them triggers
		/// a new measure pass.
		/// </summary>
		static WrapPanel()
		{
			ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(float), typeOfThis,
				new FrameworkPropertyMetadata(float.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure));
			ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(float), typeOfThis,
				new FrameworkPropertyMetadata(float.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure));
			OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeOfThis,
				new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for the
		/// <see cref="T:System.Windows.Controls.Panel"/> derived class.
		/// </summary>
		/// <param name="availableSize">The available size that has been given by the layout system.</param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the desired size of the element.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			int i;
			UIElement child;

			// U is the flow axis and V the stacking axis. For Horizontal, U is width and V is
			// height, so lines run left to right and stack downward.
			Orientation orientation = this.Orientation;
			curLineSize.Initialize(orientation);
			panelSize.Initialize(orientation);

			uvConstraint.Initialize(orientation);
			uvConstraint.Width = availableSize.Width;
			uvConstraint.Height = availableSize.Height;

			float itemWidth = ItemWidth;
			float itemHeight = ItemHeight;
			bool itemWidthSet = !float.IsNaN(itemWidth);
			bool itemHeightSet = !float.IsNaN(itemHeight);

			// A set item size overrides the available size for that axis. Otherwise each child is
			// offered the whole panel, so it may be wider than one line.
			Size childConstraint = new Size(
				(itemWidthSet ? itemWidth : availableSize.Width),
				(itemHeightSet ? itemHeight : availableSize.Height));

			for (i = 0; i < Children.Count; i++)
			{
				child = Children[i];
				if (child == null)
				{
					continue;
				}

				child.Measure(childConstraint);

				childSize.Initialize(orientation);
				// A set ItemWidth or ItemHeight replaces the child's own desired size for layout,
				// even if the child asked for more.
				childSize.Width = itemWidthSet ? itemWidth : child.DesiredSize.Width;
				childSize.Height = itemHeightSet ? itemHeight : child.DesiredSize.Height;

				// switch to next line if needed
				if ((curLineSize.U + childSize.U) > uvConstraint.U)
				{
					// Closes the current line: the panel takes the widest line's U and adds the
					// line's V.
					panelSize.U = Math.Max(curLineSize.U, panelSize.U);
					panelSize.V = panelSize.V + curLineSize.V;
					// The overflowing child starts the new line, so it is never lost between
					// lines.
					curLineSize = childSize;

					// An item too wide for any line is closed as a line of its own. The next child
					// then starts from an empty line instead of joining it.
					if (childSize.U > uvConstraint.U) //handle the case where one item on one line is wider than panel's available size
					{
						panelSize.U = Math.Max(childSize.U, panelSize.U);
						panelSize.V = panelSize.V + childSize.V;
						curLineSize.Initialize(orientation);
					}
				}
				else
				{
					curLineSize.U = curLineSize.U + childSize.U;
					curLineSize.V = Math.Max(childSize.V, curLineSize.V);
				}
			}

			// The last open line is never closed inside the loop, so it is added here. With no
			// children this yields a zero size.
			panelSize.U = Math.Max(curLineSize.U, panelSize.U);
			panelSize.V += curLineSize.V;

			return new Size(panelSize.Width, panelSize.Height);
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines
		/// a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to
		/// arrange itself and its children.</param>
		/// <returns>
		/// The actual size that is used after the element is arranged in layout.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// firstInLine marks the index range of the line being accumulated. ArrangeLine takes
			// start inclusive and end exclusive.
			int firstInLine = 0, i;
			Orientation orientation = this.Orientation;
			UIElement child = null;
			curLineSize.Initialize(orientation);
			uvFinalSize.Initialize(orientation);

			uvFinalSize.Width = finalSize.Width;
			uvFinalSize.Height = finalSize.Height;

			float itemWidth = ItemWidth;
			float itemHeight = ItemHeight;
			bool itemWidthSet = !float.IsNaN(itemWidth);
			bool itemHeightSet = !float.IsNaN(itemHeight);

			// Only the flow-axis item size is used for slot width, because the line's V already
			// covers the stacking axis.
			float itemU = orientation == Orientation.Horizontal ? itemWidth : itemHeight;
			bool useItemU = orientation == Orientation.Horizontal ? itemWidthSet : itemHeightSet;

			float accumulatedV = 0;

			for (i = 0; i < Children.Count; i++)
			{
				child = Children[i];
				if (child == null)
				{
					continue;
				}

				childSize.Initialize(orientation);
				childSize.Width = itemWidthSet ? itemWidth : child.DesiredSize.Width;
				childSize.Height = itemHeightSet ? itemHeight : child.DesiredSize.Height;

				// This must use the same overflow test as MeasureOverride. Otherwise the arranged
				// lines would not match the measured height.
				if (curLineSize.U + childSize.U > uvFinalSize.U) //need to switch to another line
				{
					ArrangeLine(orientation, accumulatedV, curLineSize.V, firstInLine, i, useItemU, itemU);

					accumulatedV += curLineSize.V;
					curLineSize = childSize;
					firstInLine = i;

					if (childSize.U > uvFinalSize.U) //the case where the child is wider than the available
					{
						// The oversized child is placed alone in the range [i, i+1), and the next
						// line starts at the following child.
						ArrangeLine(orientation, accumulatedV, childSize.V, i, i + 1, useItemU, itemU);
						accumulatedV += childSize.V;
						curLineSize.Initialize(orientation);
						firstInLine = i + 1;
					}
				}
				else //continue to accumulate a line
				{
					curLineSize.U += childSize.U;
					curLineSize.V = Math.Max(childSize.V, curLineSize.V);
				}
			}

			// Flushes the final line. If the last child was oversized, firstInLine already equals
			// Count and nothing is arranged twice.
			if (firstInLine < Children.Count)
			{
				ArrangeLine(orientation, accumulatedV, curLineSize.V, firstInLine, Children.Count, useItemU, itemU);
			}

			return finalSize;
		}

		/// <summary>
		/// Arranges the line.
		/// </summary>
		/// <param name="orientation">The orientation.</param>
		/// <param name="v">The v.</param>
		/// <param name="lineV">The line v.</param>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		/// <param name="useItemU">if set to <c>true</c> [use item u].</param>
		/// <param name="itemU">The item u.</param>
		private void ArrangeLine(Orientation orientation, float v, float lineV, int start, int end, bool useItemU, float itemU)
		{
			bool isHorizontal = (orientation == Orientation.Horizontal);
			float u = 0;
			// Null children are skipped without taking space, keeping them consistent with both
			// loops above.
			for (int i = start; i < end; i++)
			{
				UIElement child = Children[i];
				if (child != null)
				{
					UVSize size = new UVSize();
					size.Orientation = orientation;
					size.Width = child.DesiredSize.Width;
					size.Height = child.DesiredSize.Height;
					// Each slot is the fixed item size when one is set, otherwise the child's
					// desired U. Every child gets the full line height lineV on the V axis.
					float layoutSlotU = useItemU ? itemU : size.U;
					child.Arrange(new Rect(
						isHorizontal ? u : v,
						isHorizontal ? v : u,
						isHorizontal ? layoutSlotU : lineV,
						isHorizontal ? lineV : layoutSlotU));

					u += layoutSlotU;
				}
			}
		}

		/// <summary>
		/// Content positioning.
		/// </summary>
		private struct UVSize
		{
			/// <summary>
			/// Width and Height map onto U and V according to Orientation, so Initialize must run
			/// before either accessor is used.
			/// </summary>
			public float U;
			public float V;
			public Orientation Orientation;

			public float Width
			{
				get { return (Orientation == Orientation.Horizontal ? U : V); }
				set { if (Orientation == Orientation.Horizontal) U = value; else V = value; }
			}
			public float Height
			{
				get { return (Orientation == Orientation.Horizontal ? V : U); }
				set { if (Orientation == Orientation.Horizontal) V = value; else U = value; }
			}

			/// <summary>
			/// Initializes the specified orientation.
			/// </summary>
			/// <param name="orientation">The orientation.</param>
			public void Initialize(Orientation orientation)
			{
				U = V = 0;
				this.Orientation = orientation;
			}
		}
	}
}
