// Stand-in for the game engine's textures: it keeps the size and pixels it was made with.
using EmptyKeys.UserInterface.Media;

namespace EngineStandIn
{
    /// <summary>
    /// A texture that knows its size, its pixels (when made from pixels) and its name (when loaded).
    /// </summary>
    public class StandInTexture : TextureBase
    {
        private readonly int width;
        private readonly int height;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInTexture"/> class.
        /// </summary>
        /// <param name="width">The width in pixels.</param>
        /// <param name="height">The height in pixels.</param>
        /// <param name="data">The pixels, or null.</param>
        /// <param name="name">The name it was loaded by, or null.</param>
        public StandInTexture(int width, int height, ColorW[] data, string name)
        {
            this.width = width;
            this.height = height;
            this.Data = data;
            this.Name = name;
        }

        /// <summary>
        /// Gets the width in pixels.
        /// </summary>
        public override int Width
        {
            get { return this.width; }
        }

        /// <summary>
        /// Gets the height in pixels.
        /// </summary>
        public override int Height
        {
            get { return this.height; }
        }

        /// <summary>
        /// Gets the pixels, row by row, or null for a loaded texture.
        /// </summary>
        public ColorW[] Data { get; private set; }

        /// <summary>
        /// Gets the name it was loaded by, or null.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets a value indicating whether Dispose was called.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Marks the texture disposed.
        /// </summary>
        public override void Dispose()
        {
            this.IsDisposed = true;
        }

        /// <summary>
        /// Returns "name WxH" or "WxH".
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return (this.Name != null ? this.Name + " " : string.Empty) + this.width + "x" + this.height;
        }
    }
}
