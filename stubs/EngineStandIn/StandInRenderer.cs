// Stand-in for the game engine's renderer: it draws nothing and records every call.
using System.Collections.Generic;
using System.Globalization;
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Renderers;

namespace EngineStandIn
{
    /// <summary>
    /// The kinds of renderer calls recorded.
    /// </summary>
    public enum RenderCallKind
    {
        /// <summary>Begin or Begin(effect).</summary>
        Begin,

        /// <summary>End.</summary>
        End,

        /// <summary>BeginClipped.</summary>
        BeginClipped,

        /// <summary>EndClipped.</summary>
        EndClipped,

        /// <summary>Draw of a texture.</summary>
        Draw,

        /// <summary>DrawText.</summary>
        DrawText,

        /// <summary>ResetNativeSize.</summary>
        ResetNativeSize,
    }

    /// <summary>
    /// One recorded renderer call.
    /// </summary>
    public class RenderCall
    {
        /// <summary>Gets or sets the kind of call.</summary>
        public RenderCallKind Kind { get; set; }

        /// <summary>Gets or sets the texture drawn (Draw).</summary>
        public TextureBase Texture { get; set; }

        /// <summary>Gets or sets the font (DrawText).</summary>
        public FontBase Font { get; set; }

        /// <summary>Gets or sets the text (DrawText).</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the position (Draw, DrawText).</summary>
        public PointF Position { get; set; }

        /// <summary>Gets or sets the size (Draw, DrawText).</summary>
        public Size Size { get; set; }

        /// <summary>Gets or sets the colour (Draw, DrawText).</summary>
        public ColorW Color { get; set; }

        /// <summary>Gets or sets the effect (Begin, BeginClipped).</summary>
        public EffectBase Effect { get; set; }

        /// <summary>Gets or sets the end-effect flag (End, EndClipped) or the centre-origin flag (Draw).</summary>
        public bool Flag { get; set; }

        /// <summary>Gets or sets the clip rectangle in force (BeginClipped, and draws inside a clipped batch).</summary>
        public Rect? Clip { get; set; }

        /// <summary>
        /// Returns one line describing the call.
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            string text;
            switch (this.Kind)
            {
                case RenderCallKind.Draw:
                    text = "Draw " + this.Texture + " at " + Point(this.Position) + " size " + Dim(this.Size) + " " + this.Color
                        + (this.Flag ? " centred" : string.Empty);
                    break;
                case RenderCallKind.DrawText:
                    text = "DrawText \"" + this.Text + "\" at " + Point(this.Position) + " size " + Dim(this.Size) + " " + this.Color;
                    break;
                case RenderCallKind.Begin:
                case RenderCallKind.BeginClipped:
                    text = this.Kind + (this.Effect != null ? " effect" : string.Empty);
                    break;
                case RenderCallKind.End:
                case RenderCallKind.EndClipped:
                    text = this.Kind + (this.Flag ? " effect" : string.Empty);
                    break;
                default:
                    text = this.Kind.ToString();
                    break;
            }

            if (this.Clip.HasValue)
            {
                Rect clip = this.Clip.Value;
                text += " clip " + Point(clip.Location) + " " + Dim(clip.Size);
            }

            return text;
        }

        private static string Point(PointF p)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1})", p.X, p.Y);
        }

        private static string Dim(Size s)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}x{1}", s.Width, s.Height);
        }
    }

    /// <summary>
    /// A renderer that records every call in Calls. Textures made from pixels keep them; LoadTexture
    /// finds only the names given to AddTexture.
    /// </summary>
    public class StandInRenderer : Renderer
    {
        private readonly Dictionary<string, StandInTexture> textures = new Dictionary<string, StandInTexture>();
        private readonly Rect viewport;
        private Rect? clip;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInRenderer"/> class.
        /// </summary>
        /// <param name="width">The viewport width in pixels.</param>
        /// <param name="height">The viewport height in pixels.</param>
        public StandInRenderer(int width, int height)
        {
            this.viewport = new Rect(0, 0, width, height);
        }

        /// <summary>
        /// Gets the calls made so far, in order.
        /// </summary>
        public List<RenderCall> Calls { get; } = new List<RenderCall>();

        /// <summary>
        /// Gets false: the stand-in runs in a window.
        /// </summary>
        public override bool IsFullScreen
        {
            get { return false; }
        }

        /// <summary>
        /// Makes LoadTexture(name) return a texture of that size.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="width">The width in pixels.</param>
        /// <param name="height">The height in pixels.</param>
        public void AddTexture(string name, int width, int height)
        {
            this.textures[name] = new StandInTexture(width, height, null, name);
        }

        /// <summary>Records a Begin.</summary>
        public override void Begin()
        {
            this.Calls.Add(new RenderCall { Kind = RenderCallKind.Begin });
        }

        /// <summary>Records a Begin with an effect.</summary>
        /// <param name="effect">The effect.</param>
        public override void Begin(EffectBase effect)
        {
            this.Calls.Add(new RenderCall { Kind = RenderCallKind.Begin, Effect = effect });
        }

        /// <summary>Records an End.</summary>
        /// <param name="endEffect">The end-effect flag.</param>
        public override void End(bool endEffect)
        {
            this.Calls.Add(new RenderCall { Kind = RenderCallKind.End, Flag = endEffect });
        }

        /// <summary>Records a BeginClipped; later draws carry the clip until EndClipped.</summary>
        /// <param name="clipRect">The clip rectangle.</param>
        /// <param name="effect">The effect.</param>
        public override void BeginClipped(Rect clipRect, EffectBase effect)
        {
            this.clip = clipRect;
            this.Calls.Add(new RenderCall { Kind = RenderCallKind.BeginClipped, Effect = effect, Clip = clipRect });
        }

        /// <summary>Records an EndClipped.</summary>
        /// <param name="endEffect">The end-effect flag.</param>
        public override void EndClipped(bool endEffect)
        {
            this.clip = null;
            this.Calls.Add(new RenderCall { Kind = RenderCallKind.EndClipped, Flag = endEffect });
        }

        /// <summary>Records a Draw.</summary>
        /// <param name="texture">The texture.</param>
        /// <param name="position">The position.</param>
        /// <param name="renderSize">The size.</param>
        /// <param name="color">The colour.</param>
        /// <param name="centerOrigin">The centre-origin flag.</param>
        public override void Draw(TextureBase texture, PointF position, Size renderSize, ColorW color, bool centerOrigin)
        {
            this.Calls.Add(new RenderCall
            {
                Kind = RenderCallKind.Draw, Texture = texture, Position = position, Size = renderSize,
                Color = color, Flag = centerOrigin, Clip = this.clip
            });
        }

        /// <summary>Records a DrawText.</summary>
        /// <param name="font">The font.</param>
        /// <param name="text">The text.</param>
        /// <param name="position">The position.</param>
        /// <param name="renderSize">The size.</param>
        /// <param name="color">The colour.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="depth">The depth.</param>
        public override void DrawText(FontBase font, string text, PointF position, Size renderSize, ColorW color, PointF scale, float depth)
        {
            this.Calls.Add(new RenderCall
            {
                Kind = RenderCallKind.DrawText, Font = font, Text = text, Position = position, Size = renderSize,
                Color = color, Clip = this.clip
            });
        }

        /// <summary>Gets the viewport given to the constructor.</summary>
        /// <returns>The viewport.</returns>
        public override Rect GetViewport()
        {
            return this.viewport;
        }

        /// <summary>Gets null: the stand-in has no shaders.</summary>
        /// <returns>Null.</returns>
        public override EffectBase GetSDFFontEffect()
        {
            return null;
        }

        /// <summary>Records a ResetNativeSize.</summary>
        public override void ResetNativeSize()
        {
            this.Calls.Add(new RenderCall { Kind = RenderCallKind.ResetNativeSize });
        }

        /// <summary>Creates a texture that keeps its size and pixels.</summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="data">The pixels.</param>
        /// <returns>The texture.</returns>
        public override TextureBase CreateTexture(int width, int height, ColorW[] data)
        {
            return new StandInTexture(width, height, data, null);
        }

        /// <summary>Finds a texture given to AddTexture.</summary>
        /// <param name="source">The name.</param>
        /// <returns>The texture, or null for an unknown name.</returns>
        public override TextureBase LoadTexture(string source)
        {
            StandInTexture texture;
            this.textures.TryGetValue(source, out texture);
            return texture;
        }

        /// <summary>Creates a stand-in font.</summary>
        /// <param name="familyName">The family name.</param>
        /// <param name="size">The size.</param>
        /// <param name="style">The style.</param>
        /// <returns>The font.</returns>
        public override FontBase GetFont(string familyName, float size, FontStyle style)
        {
            return new StandInFont(familyName, size, style);
        }
    }
}
