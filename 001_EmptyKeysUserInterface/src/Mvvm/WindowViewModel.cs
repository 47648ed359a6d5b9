namespace EmptyKeys.UserInterface.Mvvm
{
    /// <summary>
    /// View model of a window owned by the root (an item of UIRoot.OwnedWindowsContent): the root
    /// binds the window's title, position, size, opacity, visibility and flags to these
    /// properties, position and size two-way. Defaults match the root's default window.
    /// </summary>
    public class WindowViewModel : ViewModelBase
    {
        private string title;
        private float top = 100f;
        private float left = 100f;
        private float width = 200f;
        private float height = 100f;
        private float minWidth;
        private float minHeight;
        private float opacity = 1f;
        private bool isVisible = true;
        private bool isHitTestVisible = true;
        private bool isOnTop;
        private bool canResize = true;

        /// <summary>
        /// Gets or sets the resource key of the window's ControlTemplate; empty keeps the default template.
        /// </summary>
        public string WindowTemplateResourceKey { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get { return this.title; }
            set { this.SetProperty(ref this.title, value, "Title"); }
        }

        /// <summary>
        /// Gets or sets the top edge.
        /// </summary>
        public float Top
        {
            get { return this.top; }
            set { this.SetProperty(ref this.top, value, "Top"); }
        }

        /// <summary>
        /// Gets or sets the left edge.
        /// </summary>
        public float Left
        {
            get { return this.left; }
            set { this.SetProperty(ref this.left, value, "Left"); }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public float Width
        {
            get { return this.width; }
            set { this.SetProperty(ref this.width, value, "Width"); }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public float Height
        {
            get { return this.height; }
            set { this.SetProperty(ref this.height, value, "Height"); }
        }

        /// <summary>
        /// Gets or sets the minimum width.
        /// </summary>
        public float MinWidth
        {
            get { return this.minWidth; }
            set { this.SetProperty(ref this.minWidth, value, "MinWidth"); }
        }

        /// <summary>
        /// Gets or sets the minimum height.
        /// </summary>
        public float MinHeight
        {
            get { return this.minHeight; }
            set { this.SetProperty(ref this.minHeight, value, "MinHeight"); }
        }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        public float Opacity
        {
            get { return this.opacity; }
            set { this.SetProperty(ref this.opacity, value, "Opacity"); }
        }

        /// <summary>
        /// Gets or sets the value telling whether the window is visible (Collapsed when false).
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.SetProperty(ref this.isVisible, value, "IsVisible"); }
        }

        /// <summary>
        /// Gets or sets the value telling whether the window takes pointer input.
        /// </summary>
        public bool IsHitTestVisible
        {
            get { return this.isHitTestVisible; }
            set { this.SetProperty(ref this.isHitTestVisible, value, "IsHitTestVisible"); }
        }

        /// <summary>
        /// Gets or sets the value telling whether the window stays above the others.
        /// </summary>
        public bool IsOnTop
        {
            get { return this.isOnTop; }
            set { this.SetProperty(ref this.isOnTop, value, "IsOnTop"); }
        }

        /// <summary>
        /// Gets or sets the value telling whether the user can resize the window.
        /// </summary>
        public bool CanResize
        {
            get { return this.canResize; }
            set { this.SetProperty(ref this.canResize, value, "CanResize"); }
        }
    }
}
