using System;

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// A texture of the engine back end.
    /// </summary>
    public abstract class TextureBase : IDisposable
    {
        /// <summary>
        /// Gets the width in pixels.
        /// </summary>
        public abstract int Width { get; }

        /// <summary>
        /// Gets the height in pixels.
        /// </summary>
        public abstract int Height { get; }

        /// <summary>
        /// Releases the texture.
        /// </summary>
        public abstract void Dispose();
    }
}
