using System;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// A floating content control placed by the root at (<see cref="Left"/>, <see cref="Top"/>) at
    /// its desired size. Pressing in it makes it the active window; dragging its title
    /// (PART_WindowTitle) moves it and, where <see cref="CanResize"/>, dragging its right or bottom
    /// edge resizes it.
    /// </summary>
    public class Window : ContentControl
    {
        private static readonly Type typeOfThis = typeof(Window);

        /// <summary>
        /// The width of the edge that resizes the window.
        /// </summary>
        private const float ResizeEdge = 6f;

        /// <summary>
        /// Identifies the Left dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftProperty;

        /// <summary>
        /// Identifies the Top dependency property.
        /// </summary>
        public static readonly DependencyProperty TopProperty;

        /// <summary>
        /// Identifies the Title dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty;

        /// <summary>
        /// Identifies the IsOnTop dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOnTopProperty;

        /// <summary>
        /// Identifies the CanResize dependency property.
        /// </summary>
        public static readonly DependencyProperty CanResizeProperty;

        /// <summary>
        /// Identifies the IsActive dependency property.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty;

        private bool isMoving;
        private bool isResizingWidth;
        private bool isResizingHeight;
        private PointF dragStart;
        private Rect startBounds;

        static Window()
        {
            LeftProperty = DependencyProperty.Register("Left", typeof(float), typeOfThis,
                new FrameworkPropertyMetadata(0f, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            TopProperty = DependencyProperty.Register("Top", typeof(float), typeOfThis,
                new FrameworkPropertyMetadata(0f, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeOfThis,
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure));
            IsOnTopProperty = DependencyProperty.Register("IsOnTop", typeof(bool), typeOfThis,
                new FrameworkPropertyMetadata(false));
            CanResizeProperty = DependencyProperty.Register("CanResize", typeof(bool), typeOfThis,
                new FrameworkPropertyMetadata(false));
            IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeOfThis,
                new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Window"/> class.
        /// </summary>
        public Window()
        {
        }

        /// <summary>
        /// Gets or sets the distance of the window from the root's left edge.
        /// </summary>
        public float Left
        {
            get { return (float)this.GetValue(LeftProperty); }
            set { this.SetValue(LeftProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance of the window from the root's top edge.
        /// </summary>
        public float Top
        {
            get { return (float)this.GetValue(TopProperty); }
            set { this.SetValue(TopProperty, value); }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the window stays above the root's content.
        /// </summary>
        public bool IsOnTop
        {
            get { return (bool)this.GetValue(IsOnTopProperty); }
            set { this.SetValue(IsOnTopProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether dragging the right or bottom edge resizes the window.
        /// </summary>
        public bool CanResize
        {
            get { return (bool)this.GetValue(CanResizeProperty); }
            set { this.SetValue(CanResizeProperty, value); }
        }

        /// <summary>
        /// Gets whether this is the active window (the last one pressed).
        /// </summary>
        public bool IsActive
        {
            get { return (bool)this.GetValue(IsActiveProperty); }
            private set { this.SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Makes this the active window of its root.
        /// </summary>
        public void Activate()
        {
            var root = this.Parent as UIRoot;
            if (root != null)
            {
                foreach (var window in root.Windows)
                {
                    window.IsActive = false;
                }
            }

            this.IsActive = true;
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(sender, e);
            this.Activate();
        }

        /// <inheritdoc />
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            PointF point = ToLayout(e.GetPosition());
            float right = this.VisualPosition.X + this.RenderSize.Width;
            float bottom = this.VisualPosition.Y + this.RenderSize.Height;
            this.isResizingWidth = this.CanResize && point.X >= right - ResizeEdge;
            this.isResizingHeight = this.CanResize && point.Y >= bottom - ResizeEdge;
            UIElement title = StyleHelper.FindNameInTemplateContent(this, "PART_WindowTitle", this.Template);
            this.isMoving = !this.isResizingWidth && !this.isResizingHeight && title != null
                && point.X >= title.VisualPosition.X && point.X < title.VisualPosition.X + title.RenderSize.Width
                && point.Y >= title.VisualPosition.Y && point.Y < title.VisualPosition.Y + title.RenderSize.Height;
            if (this.isMoving || this.isResizingWidth || this.isResizingHeight)
            {
                this.dragStart = point;
                this.startBounds = new Rect(this.Left, this.Top, this.RenderSize.Width, this.RenderSize.Height);
                this.CaptureMouse();
                e.Handled = true;
            }
        }

        /// <inheritdoc />
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (!this.IsMouseCaptured)
            {
                return;
            }

            PointF point = ToLayout(e.GetPosition());
            float dx = point.X - this.dragStart.X;
            float dy = point.Y - this.dragStart.Y;
            if (this.isMoving)
            {
                this.Left = this.startBounds.X + dx;
                this.Top = this.startBounds.Y + dy;
            }

            if (this.isResizingWidth)
            {
                this.Width = Math.Max(this.MinWidth, this.startBounds.Width + dx);
            }

            if (this.isResizingHeight)
            {
                this.Height = Math.Max(this.MinHeight, this.startBounds.Height + dy);
            }
        }

        /// <inheritdoc />
        protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseUp(sender, e);
            if (this.IsMouseCaptured)
            {
                this.isMoving = this.isResizingWidth = this.isResizingHeight = false;
                this.ReleaseMouseCapture();
            }
        }

        private static PointF ToLayout(PointF devicePoint)
        {
            return new PointF(devicePoint.X / DpiScaleX, devicePoint.Y / DpiScaleY);
        }
    }
}
