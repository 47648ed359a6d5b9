using System;

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Image painting; holds the attached ColorOverlay tint that an Image draws its bitmap with.
    /// </summary>
    public class ImageBrush : Brush
    {
        private static readonly Type typeOfThis = typeof(ImageBrush);

        /// <summary>
        /// The attached ColorOverlay property (default white: the image unchanged).
        /// </summary>
        public static readonly DependencyProperty ColorOverlayProperty;

        static ImageBrush()
        {
            ColorOverlayProperty = DependencyProperty.RegisterAttached("ColorOverlay", typeof(ColorW), typeOfThis, new FrameworkPropertyMetadata(new ColorW(1f, 1f, 1f, 1f)));
        }

        /// <summary>
        /// Gets the colour an element tints its image with.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The colour.</returns>
        public static ColorW GetColorOverlay(DependencyObject element)
        {
            return (ColorW)element.GetValue(ColorOverlayProperty);
        }

        /// <summary>
        /// Sets the colour an element tints its image with.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The colour.</param>
        public static void SetColorOverlay(DependencyObject element, ColorW value)
        {
            element.SetValue(ColorOverlayProperty, value);
        }
    }
}
