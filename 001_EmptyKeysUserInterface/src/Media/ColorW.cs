using System;

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// An RGBA colour of four bytes, packed as 0xAABBGGRR (red in the lowest byte).
    /// </summary>
    public struct ColorW
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorW"/> struct from components between 0 and 1.
        /// </summary>
        /// <param name="r">The red component.</param>
        /// <param name="g">The green component.</param>
        /// <param name="b">The blue component.</param>
        /// <param name="a">The alpha component.</param>
        public ColorW(float r, float g, float b, float a)
        {
            this.PackedValue = Pack(ToByte(r * 255f), ToByte(g * 255f), ToByte(b * 255f), ToByte(a * 255f));
        }

        /// <summary>
        /// Gets or sets the packed value, 0xAABBGGRR.
        /// </summary>
        public uint PackedValue { get; set; }

        /// <summary>
        /// Gets the red component (0-255).
        /// </summary>
        public byte R
        {
            get { return (byte)this.PackedValue; }
        }

        /// <summary>
        /// Gets the green component (0-255).
        /// </summary>
        public byte G
        {
            get { return (byte)(this.PackedValue >> 8); }
        }

        /// <summary>
        /// Gets the blue component (0-255).
        /// </summary>
        public byte B
        {
            get { return (byte)(this.PackedValue >> 16); }
        }

        /// <summary>
        /// Gets the alpha component (0-255).
        /// </summary>
        public byte A
        {
            get { return (byte)(this.PackedValue >> 24); }
        }

        /// <summary>
        /// Multiplies every component, alpha included, by a scale (as for premultiplied alpha).
        /// </summary>
        /// <param name="value">The colour.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>The scaled colour.</returns>
        public static ColorW operator *(ColorW value, float scale)
        {
            return new ColorW
            {
                PackedValue = Pack(ToByte(value.R * scale), ToByte(value.G * scale), ToByte(value.B * scale), ToByte(value.A * scale))
            };
        }

        /// <summary>
        /// Returns the colour as #AARRGGBB.
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", this.A, this.R, this.G, this.B);
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(255f, value)));
        }

        private static uint Pack(byte r, byte g, byte b, byte a)
        {
            return (uint)(r | (g << 8) | (b << 16) | (a << 24));
        }
    }
}
