using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using System;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Represents a control that displays informaton to the user while the control is visible.
    /// </summary>
    public class ToolTip : ContentControl
    {
        private static readonly System.Type typeOfThis;
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// Identifies the IsOpen dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty;

        /// <summary>
        /// Identifies the Placement dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty;

        /// <summary>
        /// Identifies the HorizontalOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty;

        /// <summary>
        /// Identifies the VerticalOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty;

        /// <summary>
        /// Identifies the PlacementTarget dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty;

        private Primitives.Popup popup;

        /// <summary>
        /// Opening creates the popup the first time and then places it. Closing does nothing here;
        /// the popup follows through its IsOpen binding.
        /// </summary>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToolTip tooltip = d as ToolTip;

            if (e.NewValue != null)
            {
                if ((bool)e.NewValue)
                {
                    if (tooltip.popup == null)
                    {
                        tooltip.CreatePopup();
                    }

                    tooltip.UpdatePosition();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether a <see cref="T:System.Windows.Controls.ToolTip"/> is open.
        /// </summary>
        /// <returns>
        /// true if the <see cref="T:System.Windows.Controls.ToolTip"/> is open; otherwise, false. The default is false.
        /// </returns>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates how the tooltip is positioned with respect to the placement target.
        /// </summary>
        /// <returns>
        /// One of the enumeration values that indicates how the tooltip is positioned with respect to the placement target. The default is Default.
        /// </returns>
        public PlacementMode Placement
        {
            get { return (PlacementMode)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between the tooltip and its target item in the horizontal dimension.
        /// </summary>
        /// <returns>
        /// A floating-point number value indicating the distance, in pixels.
        /// </returns>
        public float HorizontalOffset
        {
            get { return (float)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between the <see cref="T:System.Windows.Controls.ToolTip"/> and its target item in the vertical dimension.
        /// </summary>
        /// <returns>
        /// A floating-point number value indicating the distance, in pixels.
        /// </returns>
        public float VerticalOffset
        {
            get { return (float)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the element that relative to which a <see cref="T:System.Windows.Controls.ToolTip"/> is positioned. This property enables you to show the <see cref="T:System.Windows.Controls.ToolTip"/> for an element that is not the current <see cref="P:System.Windows.Controls.ToolTip.PlacementTarget"/>.
        /// </summary>
        /// <returns>
        /// An element relative to which a a <see cref="T:System.Windows.Controls.ToolTip"/> is positioned.
        /// </returns>
        public UIElement PlacementTarget
        {
            get { return (UIElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        static ToolTip()
        {
            typeOfThis = typeof(ToolTip);

            IsOpenProperty =
                DependencyProperty.Register("IsOpen",
                typeof(bool),
                typeOfThis,
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, OnIsOpenChanged));

            // These three are the ToolTipService attached properties shared with this type, so
            // values set on the tooltip and on the target use the same keys.
            PlacementProperty = ToolTipService.PlacementProperty.AddOwner(typeOfThis);

            HorizontalOffsetProperty = ToolTipService.HorizontalOffsetProperty.AddOwner(typeOfThis);

            VerticalOffsetProperty = ToolTipService.VerticalOffsetProperty.AddOwner(typeOfThis);

            // PlacementTarget is the service property itself, with no ownership added here.
            PlacementTargetProperty = ToolTipService.PlacementTargetProperty;

            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolTip"/> class.
        /// </summary>
        public ToolTip()
            : base()
        {
            IsTabStop = false;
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
            // Placement is recalculated on every arrange, so the popup follows size changes of the
            // tooltip.
            UpdatePosition();

            return base.ArrangeOverride(finalSize);
        }

        internal void UpdatePosition()
        {
            PlacementMode placement;
            float offset;

            // Reads popup without a null check, so this must run only after CreatePopup;
            // OnIsOpenChanged keeps that order when opening.
            if (popup.PopupWindow != null)
            {
                UIElement target = PlacementTarget;

                if (target != null)
                {
                    // Attached values on the target override the tooltip's own only when they
                    // differ from the service defaults; a target left at the defaults keeps the
                    // tooltip's settings.
                    placement = ToolTipService.GetPlacement(target);
                    if (placement != (PlacementMode)ToolTipService.PlacementProperty.DefaultValue)
                    {
                        Placement = placement;
                    }

                    offset = ToolTipService.GetVerticalOffset(target);
                    if (offset != (float)ToolTipService.VerticalOffsetProperty.DefaultValue)
                    {
                        VerticalOffset = offset;
                    }

                    offset = ToolTipService.GetHorizontalOffset(target);
                    if (offset != (float)ToolTipService.HorizontalOffsetProperty.DefaultValue)
                    {
                        HorizontalOffset = offset;
                    }
                }

                // Placement uses DesiredSize, so the tooltip must have been measured before this
                // point.
                popup.ProcessPlacement(DesiredSize);
                popup.UpdatePosition(target, Placement);
            }
        }

        /// <summary>
        /// Builds the popup that hosts this tooltip. The popup is not standalone and ignores hit
        /// testing so it does not take mouse input from the elements under it.
        /// </summary>
        private void CreatePopup()
        {
            Binding binding;
            popup = new Primitives.Popup();
            popup.IsStandalone = false;
            popup.IsHitTestVisible = false;
            popup.Parent = Parent;

            // Placement, target, offsets and IsOpen are bound one way from the tooltip, so the
            // tooltip stays the source of truth and changes made on the popup are not written
            // back.
            popup.Child = this;
            binding = new Binding(PlacementProperty);
            binding.Mode = BindingMode.OneWay;
            binding.Source = this;
            popup.SetBinding(Popup.PlacementProperty, binding);

            binding = new Binding(PlacementTargetProperty);
            binding.Mode = BindingMode.OneWay;
            binding.Source = this;
            popup.SetBinding(Popup.PlacementTargetProperty, binding);

            binding = new Binding(VerticalOffsetProperty);
            binding.Mode = BindingMode.OneWay;
            binding.Source = this;
            popup.SetBinding(Popup.VerticalOffsetProperty, binding);

            binding = new Binding(HorizontalOffsetProperty);
            binding.Mode = BindingMode.OneWay;
            binding.Source = this;
            popup.SetBinding(Popup.HorizontalOffsetProperty, binding);

            binding = new Binding(IsOpenProperty);
            binding.Mode = BindingMode.OneWay;
            binding.Source = this;
            popup.SetBinding(Popup.IsOpenProperty, binding);
        }
    }
}
