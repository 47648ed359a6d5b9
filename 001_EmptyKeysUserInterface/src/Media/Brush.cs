using System;
using EmptyKeys.UserInterface.Renderers;

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Paints an area. An element makes the brush's texture once with CreateVisual (a white mask of
    /// its size) and draws it each frame with Draw, which tints it with the brush's colour.
    /// </summary>
    public abstract class Brush : DependencyObject
    {
        private static readonly Type typeOfThis = typeof(Brush);

        /// <summary>
        /// The Opacity dependency property (default 1).
        /// </summary>
        public static readonly DependencyProperty OpacityProperty;

        static Brush()
        {
            OpacityProperty = DependencyProperty.Register("Opacity", typeof(float), typeOfThis, new FrameworkPropertyMetadata(1f));
        }

        /// <summary>
        /// Occurs when a property of the brush changes.
        /// </summary>
        public event BrushChangedHandler Changed;

        /// <summary>
        /// Gets or sets the opacity, multiplied into the colour when drawing.
        /// </summary>
        public float Opacity
        {
            get { return (float)this.GetValue(OpacityProperty); }
            set { this.SetValue(OpacityProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the brush never changes (as the shared Brushes), so nobody needs to watch it.
        /// </summary>
        public bool IsFrozen { get; internal set; }

        /// <summary>
        /// Gets or sets the element that uses the brush.
        /// </summary>
        public UIElement Parent { get; set; }

        /// <summary>
        /// Creates the texture a brush is drawn with: white pixels over the whole size, or, for a
        /// border, only within the thickness from each edge (the inside transparent).
        /// </summary>
        /// <param name="brush">The brush.</param>
        /// <param name="renderSize">The size in pixels (rounded up).</param>
        /// <param name="thickness">The border thickness in pixels.</param>
        /// <param name="isBorder">Whether to make a border.</param>
        /// <returns>The texture, or null without a brush or for an empty size.</returns>
        public static TextureBase CreateVisual(Brush brush, Size renderSize, Thickness thickness, bool isBorder)
        {
            int width = (int)Math.Ceiling(renderSize.Width);
            int height = (int)Math.Ceiling(renderSize.Height);
            if (brush == null || width <= 0 || height <= 0)
            {
                return null;
            }

            ColorW white = new ColorW(1f, 1f, 1f, 1f);
            ColorW[] data = new ColorW[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (!isBorder || x < thickness.Left || y < thickness.Top
                        || x >= width - thickness.Right || y >= height - thickness.Bottom)
                    {
                        data[(y * width) + x] = white;
                    }
                }
            }

            return Engine.Instance.Renderer.CreateTexture(width, height, data);
        }

        /// <summary>
        /// Draws a texture over a rectangle in the brush's colour times its Opacity times opacity.
        /// A null texture draws nothing.
        /// </summary>
        /// <param name="texture">The texture, usually from CreateVisual.</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="elapsedGameTime">The elapsed game time.</param>
        /// <param name="position">The top left corner in pixels.</param>
        /// <param name="renderSize">The size in pixels.</param>
        /// <param name="opacity">The opacity of the element.</param>
        public void Draw(TextureBase texture, Renderer renderer, double elapsedGameTime, PointF position, Size renderSize, float opacity)
        {
            if (texture != null)
            {
                renderer.Draw(texture, position, renderSize, this.GetColor() * (this.Opacity * opacity), false);
            }
        }

        /// <summary>
        /// Gets the colour the brush tints its texture with (white unless overridden).
        /// </summary>
        /// <returns>The colour.</returns>
        protected virtual ColorW GetColor()
        {
            return new ColorW(1f, 1f, 1f, 1f);
        }

        /// <summary>
        /// Raises Changed for every property change.
        /// </summary>
        /// <param name="property">The property.</param>
        protected override void OnPropertyChanged(DependencyProperty property)
        {
            base.OnPropertyChanged(property);
            this.Changed?.Invoke(this, property);
        }
    }
}
