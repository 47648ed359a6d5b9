namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Control to dock content into panel area.
    /// </summary>
    public class DockPanel : Panel
    {
        /// <summary>
        /// The type of this
        /// </summary>
        private static readonly System.Type typeOfThis = typeof(DockPanel);

        /// <summary>
        /// The dependency type
        /// </summary>
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// Identifies the LastChildFill dependency property.
        /// </summary>
        public static readonly DependencyProperty LastChildFillProperty
            = DependencyProperty.Register("LastChildFill", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Identifies the Dock dependency property.
        /// </summary>
        public static readonly DependencyProperty DockProperty
            = DependencyProperty.RegisterAttached("Dock", typeof(Dock), typeOfThis, new FrameworkPropertyMetadata(Dock.Left, FrameworkPropertyMetadataOptions.None,
            new PropertyChangedCallback(OnDockChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether [last child fill].
        /// </summary>
        public bool LastChildFill
        {
            get { return (bool)GetValue(LastChildFillProperty); }
            set { SetValue(LastChildFillProperty, value); }
        }

        /// <summary>
        /// Helper for reading the attached property <see cref="Dock"/> from a given element.
        /// </summary>
        /// <param name="obj">Element from which to read property value.</param>
        public static Dock GetDock(DependencyObject obj)
        {
            return (Dock)obj.GetValue(DockProperty);
        }

        /// <summary>
        /// Helper for setting the attached property <see cref="Dock"/> on a given element.
        /// </summary>
        /// <param name="obj">Element on which to set property.</param>
        /// <param name="value">New value.</param>
        public static void SetDock(DependencyObject obj, Dock value)
        {
            obj.SetValue(DockProperty, value);
        }

        /// <summary>
        /// Called when Dock changed.
        /// </summary>
        /// <param name="d">The dependency object where DependencyProperty changed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnDockChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            if (element != null)
            {
                // A DockPanel parent is re-measured here, since Dock changes its desired size too;
                // the Dock metadata has no layout flags.
                DockPanel dockParent = element.Parent as DockPanel;

                if (dockParent != null)
                {
                    dockParent.InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Initializes the <see cref="DockPanel"/> class.
        /// </summary>
        static DockPanel()
        {
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DockPanel"/> class.
        /// </summary>
        public DockPanel()
            : base()
        {
        }

        /// <summary>
        /// Measures the child elements and determines the size this panel needs during layout.
        /// </summary>
        /// <param name="availableSize">The available size that the parent element can give to the child elements. Infinity can be specified as a value to indicate that the element will size to whatever content is available.</param>
        /// <returns>
        /// The size that the element determines it needs during layout, based on its calculations of the allocated sizes for child elements.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            float parentWidth = 0;
            float parentHeight = 0;
            float accumWidth = 0;
            float accumHeight = 0;

            // Each docked child is measured against whatever space the earlier children left; a
            // child never gets space already taken by an earlier sibling.
            for (int i = 0; i < Children.Count; ++i)
            {
                UIElement child = Children[i];
                if (child == null) continue;
                // The clamp keeps the offered size at zero or more once earlier children use up
                // more than is available, so children are never measured with a negative size.
                Size sz = new Size(
                    System.Math.Max(0.0f, availableSize.Width - parentWidth),
                    System.Math.Max(0.0f, availableSize.Height - parentHeight));
                child.Measure(sz);

                switch (GetDock(child))
                {
                    case Dock.Left:
                    case Dock.Right:
                        // A side-docked child sits beside everything stacked so far, so the height
                        // it needs is the stacked height above it plus its own. For example, 30
                        // stacked plus a child 50 high gives 80.
                        accumHeight = System.Math.Max(accumHeight, parentHeight + child.DesiredSize.Height);
                        parentWidth += child.DesiredSize.Width;
                        break;

                    case Dock.Top:
                    case Dock.Bottom:
                        // A top or bottom child spans the width already used by side children plus
                        // its own. For example, 40 used plus a child 100 wide gives 140.
                        accumWidth = System.Math.Max(accumWidth, parentWidth + child.DesiredSize.Width);
                        parentHeight += child.DesiredSize.Height;
                        break;
                }
            }

            // The last child may have pushed the running total past the earlier maximum, so both
            // totals are folded in before returning.
            accumWidth = System.Math.Max(accumWidth, parentWidth);
            accumHeight = System.Math.Max(accumHeight, parentHeight);
            return new Size(accumWidth, accumHeight);
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:EmptyKeys.UserInterface.FrameworkElement" />-derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // With LastChildFill, the last child is left out of docking and gets the rectangle
            // left over. When Children is empty, count is -1 and the loop below does not run.
            int count = Children.Count - (LastChildFill ? 1 : 0);
            float parentWidth = 0;
            float parentHeight = 0;
            float accumWidth = 0;
            float accumHeight = 0;

            for (int i = 0; i < Children.Count; ++i)
            {
                UIElement child = Children[i];
                if (child == null)
                {
                    continue;
                }

                // parentWidth and parentHeight track space used at the left and top edges, while
                // accumWidth and accumHeight track space used at the right and bottom. The
                // rectangle starts as all the space left between them.
                Rect rcChild = new Rect(parentWidth, parentHeight,
                    System.Math.Max(0.0f, finalSize.Width - (parentWidth + accumWidth)),
                    System.Math.Max(0.0f, finalSize.Height - (parentHeight + accumHeight)));

                // Here's the section which will handle the non-fill docked children
                if (i < count)
                {
                    Dock dock = GetDock(child);
                    switch (dock)
                    {
                        case Dock.Left:
                            parentWidth += child.DesiredSize.Width;
                            rcChild.Width = child.DesiredSize.Width;
                            break;

                        case Dock.Top:
                            parentHeight += child.DesiredSize.Height;
                            rcChild.Height = child.DesiredSize.Height;
                            break;

                        case Dock.Right:
                            accumWidth += child.DesiredSize.Width;
                            // Right-docked children stack inward from the right edge. For example,
                            // with width 300 and two right children 50 wide, the first goes at x
                            // 250 and the second at x 200.
                            rcChild.X = System.Math.Max(0.0f, finalSize.Width - accumWidth);
                            rcChild.Width = child.DesiredSize.Width;
                            break;

                        case Dock.Bottom:
                            accumHeight += child.DesiredSize.Height;
                            // Bottom-docked children stack upward from the bottom edge, so the
                            // offset is measured from finalSize.Height.
                            rcChild.Y = System.Math.Max(0.0f, finalSize.Height - accumHeight);
                            rcChild.Height = child.DesiredSize.Height;
                            break;
                    }
                }

                child.Arrange(rcChild);
            }

            // The panel always reports the full size it was given, whatever the children used.
            return finalSize;
        }
    }
}
