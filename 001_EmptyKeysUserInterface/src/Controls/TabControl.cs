using System;
using EmptyKeys.UserInterface.Controls.Primitives;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// A selector whose items show as tabs in a <see cref="TabPanel"/> docked at
    /// <see cref="TabStripPlacement"/>.
    /// </summary>
    public class TabControl : Selector
    {
        private static readonly Type typeOfThis = typeof(TabControl);

        /// <summary>
        /// Identifies the TabStripPlacement dependency property.
        /// </summary>
        public static readonly DependencyProperty TabStripPlacementProperty;

        static TabControl()
        {
            TabStripPlacementProperty = DependencyProperty.Register("TabStripPlacement", typeof(Dock), typeOfThis,
                new FrameworkPropertyMetadata(Dock.Top, FrameworkPropertyMetadataOptions.AffectsMeasure, OnTabStripPlacementChanged));
        }

        /// <summary>
        /// Gets or sets the side the tabs are docked at.
        /// </summary>
        public Dock TabStripPlacement
        {
            get { return (Dock)this.GetValue(TabStripPlacementProperty); }
            set { this.SetValue(TabStripPlacementProperty, value); }
        }

        /// <summary>
        /// The tab panel reads the placement when it measures, so it is measured again.
        /// </summary>
        private static void OnTabStripPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tabControl = (TabControl)d;
            if (tabControl.ItemsHost != null)
            {
                tabControl.ItemsHost.InvalidateMeasure();
            }
        }
    }
}
