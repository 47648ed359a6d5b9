using System;

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Paints an area in one colour.
    /// </summary>
    public class SolidColorBrush : Brush
    {
        private static readonly Type typeOfThis = typeof(SolidColorBrush);

        /// <summary>
        /// The Color dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty;

        static SolidColorBrush()
        {
            ColorProperty = DependencyProperty.Register("Color", typeof(ColorW), typeOfThis, new FrameworkPropertyMetadata(new ColorW()));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidColorBrush"/> class.
        /// </summary>
        /// <param name="color">The colour.</param>
        public SolidColorBrush(ColorW color)
        {
            this.Color = color;
        }

        /// <summary>
        /// Gets or sets the colour.
        /// </summary>
        public ColorW Color
        {
            get { return (ColorW)this.GetValue(ColorProperty); }
            set { this.SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Gets the colour.
        /// </summary>
        /// <returns>The colour.</returns>
        protected override ColorW GetColor()
        {
            return this.Color;
        }
    }
}
