using EmptyKeys.UserInterface.Renderers;

namespace EmptyKeys.UserInterface.Media.Imaging
{
    /// <summary>
    /// A bitmap for the <see cref="Controls.Image"/> control: a texture the engine loads by the
    /// source name, or one given directly.
    /// </summary>
    public class BitmapImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapImage"/> class.
        /// </summary>
        public BitmapImage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapImage"/> class that loads the named source.
        /// </summary>
        /// <param name="source">The name the engine loads the texture by.</param>
        public BitmapImage(string source)
        {
            this.Source = source;
        }

        /// <summary>
        /// Gets or sets the name the engine loads the texture by.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the texture (null until <see cref="InitializeTexture"/> loads it).
        /// </summary>
        public TextureBase Texture { get; set; }

        /// <summary>
        /// Gets the width of the texture in pixels (0 without a texture).
        /// </summary>
        public int PixelWidth
        {
            get { return this.Texture != null ? this.Texture.Width : 0; }
        }

        /// <summary>
        /// Gets the height of the texture in pixels (0 without a texture).
        /// </summary>
        public int PixelHeight
        {
            get { return this.Texture != null ? this.Texture.Height : 0; }
        }

        /// <summary>
        /// Loads the texture named by <see cref="Source"/> through the engine's renderer.
        /// </summary>
        public void InitializeTexture()
        {
            if (this.Source != null)
            {
                this.Texture = Engine.Instance.Renderer.LoadTexture(this.Source);
            }
        }

        /// <summary>
        /// Draws the texture stretched over the given size, tinted by color at the given opacity.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <param name="position">The position in pixels.</param>
        /// <param name="renderSize">The size in pixels.</param>
        /// <param name="color">The tint.</param>
        /// <param name="opacity">The opacity.</param>
        public void Draw(Renderer renderer, PointF position, Size renderSize, ColorW color, float opacity)
        {
            renderer.Draw(this.Texture, position, renderSize, color * opacity, false);
        }
    }
}
