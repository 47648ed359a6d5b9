/*
 * Checks the media layer against the engine returned by TestSetup.Engine(). Brush.CreateVisual
 * builds a mask texture. Brush.Draw tints it with color times both opacities. Brush.Changed
 * reports the property that changed, and a control's draw picks up a changed brush opacity.
 * SoundManager plays through the engine's audio device unless the source element has sound
 * disabled. Each test starts by calling TestSetup.Engine(), so it works on that engine and its
 * renderer, texture and audio recorders.
 */
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Media;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class MediaTests
    {
        [Fact]
        public void CreateVisualMakesWhiteMaskOfRoundedUpSizeAndBorderOnlyAtEdges()
        {
            TestSetup.Engine();
            var brush = new SolidColorBrush(new ColorW(1f, 0f, 0f, 1f));

            // A width of 3.2 rounds up to 4 texels, and the fill mask is all opaque white, so the
            // border thickness has no effect when the last argument is false.
            var fill = (StandInTexture)Brush.CreateVisual(brush, new Size(3.2f, 2f), new Thickness(1), false);
            Assert.Equal(4, fill.Width);
            Assert.Equal(2, fill.Height);
            Assert.All(fill.Data, c => Assert.Equal(0xFFFFFFFFu, c.PackedValue));

            // With the border flag set, a 4×3 texture keeps only the one-texel ring at the edges
            // opaque, so the two inner texels are transparent.
            var frame = (StandInTexture)Brush.CreateVisual(brush, new Size(4f, 3f), new Thickness(1), true);
            string mask = string.Concat(frame.Data.Select(c => c.A == 0 ? "." : "#"));
            Assert.Equal("####" + "#..#" + "####", mask);

            // A null brush or a zero width gives no texture at all.
            Assert.Null(Brush.CreateVisual(null, new Size(4f, 3f), new Thickness(), false));
            Assert.Null(Brush.CreateVisual(brush, new Size(0f, 3f), new Thickness(), false));
        }

        [Fact]
        public void BrushDrawTintsWithColorTimesBrushOpacityTimesOpacity()
        {
            StandInEngine engine = TestSetup.Engine();
            var brush = new SolidColorBrush(new ColorW(1f, 0.5f, 0f, 1f)) { Opacity = 0.5f };
            // The packed value stores alpha, blue, green and red from high byte to low, so (1,
            // 0.5, 0, 1) becomes FF, 00, 80, FF.
            Assert.Equal(0xFF0080FFu, brush.Color.PackedValue);
            TextureBase texture = Brush.CreateVisual(brush, new Size(10f, 5f), new Thickness(), false);

            // The final 0.5 is the draw opacity, which multiplies the brush's own Opacity of 0.5.
            brush.Draw(texture, engine.Renderer, 0, new PointF(2f, 3f), new Size(10f, 5f), 0.5f);

            RenderCall call = engine.StandInRenderer.Calls.Single();
            Assert.Equal(RenderCallKind.Draw, call.Kind);
            Assert.Same(texture, call.Texture);
            Assert.Equal(new PointF(2f, 3f), call.Position);
            // Color times 0.5 × 0.5 = 0.25 gives red 255→64 (0x40), green 128→32 (0x20), blue 0
            // and alpha 64, packed as 0x40002040.
            Assert.Equal(0x40002040u, call.Color.PackedValue);
        }

        [Fact]
        public void BrushChangedReportsTheChangedProperty()
        {
            TestSetup.Engine();
            var brush = new SolidColorBrush(new ColorW(1f, 1f, 1f, 1f));
            DependencyProperty changed = null;
            brush.Changed += (sender, property) => changed = property;

            brush.Color = new ColorW(0f, 0f, 0f, 1f);
            // Each assignment replaces the captured property, so only the most recent change is
            // checked.
            Assert.Same(SolidColorBrush.ColorProperty, changed);
            brush.Opacity = 0.2f;
            Assert.Same(Brush.OpacityProperty, changed);
        }

        [Fact]
        public void AControlDrawsItsBackgroundAndTextAtTheirBrushesChangedOpacity()
        {
            StandInEngine engine = TestSetup.Engine();
            var background = new SolidColorBrush(new ColorW(1f, 0f, 0f, 1f));
            var foreground = new SolidColorBrush(new ColorW(0f, 1f, 0f, 1f));
            var host = new PointerHost(engine);
            host.Add(new Button { Content = "ok", Background = background, Foreground = foreground }, 10, 10, 100, 30);
            // A first draw happens before the opacities change, so the later draw shows the update
            // rather than the initial state.
            host.Root.Draw(16);

            background.Opacity = 0.5f;
            foreground.Opacity = 0.5f;
            // One frame runs between the opacity change and the draw being checked.
            host.Frame();
            engine.StandInRenderer.Calls.Clear();
            host.Root.Draw(16);
            // The red background is the only plain Draw call with a nonzero red channel, and half
            // of 255 shows up as alpha 128.
            Assert.Equal(128, engine.StandInRenderer.Calls.Single(c => c.Kind == RenderCallKind.Draw && c.Color.R > 0).Color.A);
            Assert.Equal(128, engine.StandInRenderer.Calls.Single(c => c.Kind == RenderCallKind.DrawText).Color.A);
        }

        [Fact]
        public void SoundManagerPlaysThroughTheEngineUnlessTheSourceDisablesSound()
        {
            StandInEngine engine = TestSetup.Engine();
            var quiet = new TextBlock();
            var loud = new TextBlock();
            // SetIsSoundEnabled is an attached setting on the source element, so only `quiet` is
            // silenced.
            SoundManager.SetIsSoundEnabled(quiet, false);

            SoundManager.Instance.PlaySoundSource(quiet, SoundType.FocusChanged);
            SoundManager.Instance.PlaySoundSource(loud, SoundType.TextBoxKeyPress);

            // The FocusChanged sound from the disabled source never reaches the audio device, so
            // only the key press is recorded.
            Assert.Equal(new[] { SoundType.TextBoxKeyPress }, engine.StandInAudioDevice.Played);
        }
    }
}
