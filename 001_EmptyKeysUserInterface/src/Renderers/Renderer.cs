using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Renderers
{
    /// <summary>
    /// The sprite renderer of the engine back end. Drawing happens between Begin and End (a batch);
    /// an element that needs an effect or a clip ends the current batch and begins its own.
    /// Positions and sizes are in device pixels.
    /// </summary>
    public abstract class Renderer
    {
        /// <summary>
        /// Gets a value indicating whether the game runs full screen.
        /// </summary>
        public abstract bool IsFullScreen { get; }

        /// <summary>
        /// Begins a batch.
        /// </summary>
        public abstract void Begin();

        /// <summary>
        /// Begins a batch drawn with an effect.
        /// </summary>
        /// <param name="effect">The effect, or null.</param>
        public abstract void Begin(EffectBase effect);

        /// <summary>
        /// Ends the current batch.
        /// </summary>
        /// <param name="endEffect">Whether the batch was begun with an effect that ends with it.</param>
        public abstract void End(bool endEffect);

        /// <summary>
        /// Begins a batch whose drawing is clipped to a rectangle.
        /// </summary>
        /// <param name="clipRect">The clip rectangle in pixels.</param>
        /// <param name="effect">The effect, or null.</param>
        public abstract void BeginClipped(Rect clipRect, EffectBase effect);

        /// <summary>
        /// Ends a clipped batch.
        /// </summary>
        /// <param name="endEffect">Whether the batch was begun with an effect that ends with it.</param>
        public abstract void EndClipped(bool endEffect);

        /// <summary>
        /// Draws a texture stretched over a rectangle, tinted by a colour.
        /// </summary>
        /// <param name="texture">The texture.</param>
        /// <param name="position">The top left corner, or the centre when centerOrigin is true.</param>
        /// <param name="renderSize">The size.</param>
        /// <param name="color">The tint.</param>
        /// <param name="centerOrigin">Whether position is the centre of the rectangle.</param>
        public abstract void Draw(TextureBase texture, PointF position, Size renderSize, ColorW color, bool centerOrigin);

        /// <summary>
        /// Draws text.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <param name="text">The text, lines separated by '\n'.</param>
        /// <param name="position">The top left corner.</param>
        /// <param name="renderSize">The size of the text's box.</param>
        /// <param name="color">The colour.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="depth">The layer depth.</param>
        public abstract void DrawText(FontBase font, string text, PointF position, Size renderSize, ColorW color, PointF scale, float depth);

        /// <summary>
        /// Gets the area drawn to, in pixels.
        /// </summary>
        /// <returns>The viewport.</returns>
        public abstract Rect GetViewport();

        /// <summary>
        /// Gets the effect that draws signed distance field fonts.
        /// </summary>
        /// <returns>The effect, or null when the back end has none.</returns>
        public abstract EffectBase GetSDFFontEffect();

        /// <summary>
        /// Sets the back buffer back to the window's native size.
        /// </summary>
        public abstract void ResetNativeSize();

        /// <summary>
        /// Creates a texture from pixels.
        /// </summary>
        /// <param name="width">The width in pixels.</param>
        /// <param name="height">The height in pixels.</param>
        /// <param name="data">The pixels, row by row, width × height of them.</param>
        /// <returns>The texture.</returns>
        public abstract TextureBase CreateTexture(int width, int height, ColorW[] data);

        /// <summary>
        /// Loads a texture from a file or asset name.
        /// </summary>
        /// <param name="source">The name.</param>
        /// <returns>The texture, or null when there is no such texture.</returns>
        public abstract TextureBase LoadTexture(string source);

        /// <summary>
        /// Gets a font of the back end.
        /// </summary>
        /// <param name="familyName">The family name.</param>
        /// <param name="size">The size in pixels.</param>
        /// <param name="style">The style.</param>
        /// <returns>The font.</returns>
        public abstract FontBase GetFont(string familyName, float size, FontStyle style);
    }
}
