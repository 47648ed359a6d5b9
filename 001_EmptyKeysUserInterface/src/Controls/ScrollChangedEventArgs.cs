using EmptyKeys.UserInterface.Controls;
using System;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Provides data for the scroll changed event.
    /// </summary>
    public class ScrollChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Offset, extent and viewport are stored as given and never checked against each other.
        /// Each change value is kept as a separate pair and not derived from the current values
        /// here.
        /// </summary>
        private PointF _offset;

        private PointF _offsetChange;

        private Size _extent;

        /// <summary>
        /// The extent and viewport changes use a point whose X is the width change and Y the height
        /// change, while the current extent and viewport use a size.
        /// </summary>
        private PointF _extentChange;

        private Size _viewport;

        private PointF _viewportChange;

        /// <summary>
        /// Gets the horizontal offset.
        /// </summary>
        /// <value>
        /// The horizontal offset.
        /// </value>
        public float HorizontalOffset
        {
            // HorizontalOffset is the X of the stored offset and VerticalOffset its Y.
            get
            {
                return _offset.X;
            }
        }

        /// <summary>
        /// Gets the vertical offset.
        /// </summary>
        /// <value>
        /// The vertical offset.
        /// </value>
        public float VerticalOffset
        {
            get
            {
                return _offset.Y;
            }
        }

        /// <summary>
        /// Gets the horizontal change.
        /// </summary>
        /// <value>
        /// The horizontal change.
        /// </value>
        public float HorizontalChange
        {
            // The offset change is read the same way: X gives the horizontal change and Y the
            // vertical change, in the units passed to the constructor.
            get
            {
                return _offsetChange.X;
            }
        }

        /// <summary>
        /// Gets the vertical change.
        /// </summary>
        /// <value>
        /// The vertical change.
        /// </value>
        public float VerticalChange
        {
            get
            {
                return _offsetChange.Y;
            }
        }

        /// <summary>
        /// Gets the width of the viewport.
        /// </summary>
        /// <value>
        /// The width of the viewport.
        /// </value>
        public float ViewportWidth
        {
            get
            {
                return _viewport.Width;
            }
        }

        /// <summary>
        /// Gets the height of the viewport.
        /// </summary>
        /// <value>
        /// The height of the viewport.
        /// </value>
        public float ViewportHeight
        {
            get
            {
                return _viewport.Height;
            }
        }

        /// <summary>
        /// Gets the change of the viewport width.
        /// </summary>
        /// <value>
        /// The width of the viewport change.
        /// </value>
        public float ViewportWidthChange
        {
            // Viewport width change maps to X and viewport height change to Y.
            get
            {
                return _viewportChange.X;
            }
        }

        /// <summary>
        /// Gets the change of the viewport height.
        /// </summary>
        /// <value>
        /// The height of the viewport change.
        /// </value>
        public float ViewportHeightChange
        {
            get
            {
                return _viewportChange.Y;
            }
        }

        /// <summary>
        /// Gets the width of the extent.
        /// </summary>
        /// <value>
        /// The width of the extent.
        /// </value>
        public float ExtentWidth
        {
            get
            {
                return _extent.Width;
            }
        }

        /// <summary>
        /// Gets the height of the extent.
        /// </summary>
        /// <value>
        /// The height of the extent.
        /// </value>
        public float ExtentHeight
        {
            get
            {
                return _extent.Height;
            }
        }

        /// <summary>
        /// Gets the change of the extent width.
        /// </summary>
        /// <value>
        /// The width of the extent change.
        /// </value>
        public float ExtentWidthChange
        {
            // Extent width change maps to X and extent height change to Y.
            get
            {
                return _extentChange.X;
            }
        }

        /// <summary>
        /// Gets the change of the extent height.
        /// </summary>
        /// <value>
        /// The height of the extent change.
        /// </value>
        public float ExtentHeightChange
        {
            get
            {
                return _extentChange.Y;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollChangedEventArgs" /> class.
        /// </summary>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="offsetChange">The offset change.</param>
        /// <param name="extent">The extent.</param>
        /// <param name="extentChange">The extent change.</param>
        /// <param name="viewport">The viewport.</param>
        /// <param name="viewportChange">The viewport change.</param>
        public ScrollChangedEventArgs(RoutedEvent routedEvent, object source, PointF offset, PointF offsetChange, Size extent, PointF extentChange, Size viewport, PointF viewportChange) : base(routedEvent, source)
        {
            this._offset = offset;
            this._offsetChange = offsetChange;
            this._extent = extent;
            this._extentChange = extentChange;
            this._viewport = viewport;
            this._viewportChange = viewportChange;
        }

        /// <summary>
        /// This method is to be implemented by derived classes to provide
        /// the most efficient invocation of the handler delegate provided.
        /// </summary>
        /// <param name="handler" type="Delegate">
        /// Handler to invoke.  Derived classes will cast this
        /// to their strongly typed handler in order to call it
        /// </param>
        /// <param name="target" type="object">
        /// target for which to call the handler
        /// </param>
        protected override void InvokeEventHandler(Delegate handler, object target)
        {
            ((ScrollChangedEventHandler)handler).Invoke(target, this);
        }

    }
}
