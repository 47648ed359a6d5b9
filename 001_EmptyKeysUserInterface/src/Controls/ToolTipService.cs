using System;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Attached tooltip settings of elements, and the service that opens the tooltip of the
    /// element under the pointer after a short hover and closes it when the pointer leaves.
    /// </summary>
    public class ToolTipService
    {
        private static readonly Type typeOfThis = typeof(ToolTipService);
        private static ToolTipService instance;

        /// <summary>
        /// Hover time in milliseconds before a tooltip opens.
        /// </summary>
        private const double InitialShowDelay = 500;

        /// <summary>
        /// Identifies the ToolTip attached property: the content (or ToolTip) an element shows.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty;

        /// <summary>
        /// Identifies the Placement attached property.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty;

        /// <summary>
        /// Identifies the HorizontalOffset attached property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty;

        /// <summary>
        /// Identifies the VerticalOffset attached property.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty;

        /// <summary>
        /// Identifies the PlacementTarget attached property.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty;

        static ToolTipService()
        {
            ToolTipProperty = DependencyProperty.RegisterAttached("ToolTip", typeof(object), typeOfThis, new FrameworkPropertyMetadata(null));
            PlacementProperty = DependencyProperty.RegisterAttached("Placement", typeof(PlacementMode), typeOfThis, new FrameworkPropertyMetadata(PlacementMode.Mouse));
            HorizontalOffsetProperty = DependencyProperty.RegisterAttached("HorizontalOffset", typeof(float), typeOfThis, new FrameworkPropertyMetadata(0f));
            VerticalOffsetProperty = DependencyProperty.RegisterAttached("VerticalOffset", typeof(float), typeOfThis, new FrameworkPropertyMetadata(0f));
            PlacementTargetProperty = DependencyProperty.RegisterAttached("PlacementTarget", typeof(UIElement), typeOfThis, new FrameworkPropertyMetadata(null));
        }

        private UIElement owner;
        private ToolTip currentToolTip;
        private double hoverTime;

        /// <summary>
        /// Gets the service that UIRoot updates each frame.
        /// </summary>
        public static ToolTipService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToolTipService();
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets the tooltip of the element.
        /// </summary>
        public static object GetToolTip(DependencyObject element)
        {
            return element.GetValue(ToolTipProperty);
        }

        /// <summary>
        /// Sets the tooltip of the element: a ToolTip, or any content to show in one.
        /// </summary>
        public static void SetToolTip(DependencyObject element, object value)
        {
            element.SetValue(ToolTipProperty, value);
        }

        /// <summary>
        /// Gets the placement of the element's tooltip.
        /// </summary>
        public static PlacementMode GetPlacement(DependencyObject element)
        {
            return (PlacementMode)element.GetValue(PlacementProperty);
        }

        /// <summary>
        /// Sets the placement of the element's tooltip.
        /// </summary>
        public static void SetPlacement(DependencyObject element, PlacementMode value)
        {
            element.SetValue(PlacementProperty, value);
        }

        /// <summary>
        /// Gets the horizontal offset of the element's tooltip.
        /// </summary>
        public static float GetHorizontalOffset(DependencyObject element)
        {
            return (float)element.GetValue(HorizontalOffsetProperty);
        }

        /// <summary>
        /// Sets the horizontal offset of the element's tooltip.
        /// </summary>
        public static void SetHorizontalOffset(DependencyObject element, float value)
        {
            element.SetValue(HorizontalOffsetProperty, value);
        }

        /// <summary>
        /// Gets the vertical offset of the element's tooltip.
        /// </summary>
        public static float GetVerticalOffset(DependencyObject element)
        {
            return (float)element.GetValue(VerticalOffsetProperty);
        }

        /// <summary>
        /// Sets the vertical offset of the element's tooltip.
        /// </summary>
        public static void SetVerticalOffset(DependencyObject element, float value)
        {
            element.SetValue(VerticalOffsetProperty, value);
        }

        /// <summary>
        /// Opens the tooltip of the element under the pointer once it has hovered long enough, and
        /// closes the open one when the pointer moves to another element.
        /// </summary>
        /// <param name="elapsedGameTime">The time since the last frame, in milliseconds.</param>
        public void Update(double elapsedGameTime)
        {
            UIElement element = InputManager.Current.MouseDevice.MouseOverElement;
            while (element != null && GetToolTip(element) == null)
            {
                element = element.Parent;
            }

            if (element != this.owner)
            {
                if (this.currentToolTip != null)
                {
                    this.currentToolTip.IsOpen = false;
                    this.currentToolTip = null;
                }

                this.owner = element;
                this.hoverTime = 0;
                return;
            }

            if (this.owner == null || this.currentToolTip != null)
            {
                return;
            }

            // Popups share one window, so no tooltip opens while another popup shows in it.
            Window popupWindow = UIRoot.PopupWindow;
            if (popupWindow != null && popupWindow.Visibility == Visibility.Visible && !(popupWindow.Content is ToolTip))
            {
                return;
            }

            this.hoverTime += elapsedGameTime;
            if (this.hoverTime >= InitialShowDelay)
            {
                object content = GetToolTip(this.owner);
                ToolTip toolTip = content as ToolTip;
                if (toolTip == null)
                {
                    toolTip = new ToolTip();
                    toolTip.Content = content;
                }

                toolTip.PlacementTarget = this.owner;
                this.currentToolTip = toolTip;
                toolTip.IsOpen = true;
            }
        }

        /// <summary>
        /// Places the open tooltip again, for example after its target moved.
        /// </summary>
        public void UpdateCurrentToolTipPosition()
        {
            if (this.currentToolTip != null)
            {
                this.currentToolTip.UpdatePosition();
            }
        }
    }
}
