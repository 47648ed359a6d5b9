/*
 * Checks how content and layout controls measure, arrange and draw when the StandInEngine's font
 * sizes text at 10 units a character and 20 a line, as the comments below state. The content cases
 * show how ContentControl and ContentPresenter choose a visual: an element is used directly, a
 * string gets the default text template, and other data gets ContentTemplate or a DataTemplate
 * found by type. Grid cases trace pixel, auto and star tracks together with their min and max
 * bounds. TextBlock cases cover wrapping, alignment with padding, and clipping at a raised DPI.
 * Image cases trace each Stretch mode for a 100x50 texture and check the draw position and clip of
 * UniformToFill.
 */
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Documents;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Imaging;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    /// <summary>
    /// Content controls, Grid, TextBlock and Image.
    /// </summary>
    public class ContentTests
    {
        /// <summary>
        /// Has no template of its own, so only a template registered for typeof(Item) or set as
        /// ContentTemplate can show it.
        /// </summary>
        private class Item
        {
            public string Name { get; set; }
        }

        [Fact]
        public void ContentShowsElementsAndDataThroughTemplates()
        {
            TestSetup.Engine();

            // Element content is parented to the control; the default template shows it.
            var control = new ContentControl();
            var child = new TextBlock { Text = "abc" };
            control.Content = child;
            Assert.Same(control, child.Parent);
            control.Measure(new Size(800, 600));
            // "abc" is 3 characters at 10 units on one 20-unit line: 30x20.
            Assert.Equal(new Size(30, 20), control.DesiredSize);

            // A string is shown by the default text template, bound to the item.
            var text = new ContentControl { Content = "Hello" };
            text.Measure(new Size(800, 600));
            // "Hello" is 5 characters: 50x20.
            Assert.Equal(new Size(50, 20), text.DesiredSize);

            // Data content: ContentTemplate first, then a template found by the item's type.
            var item = new Item { Name = "x" };
            var presenter = new ContentPresenter { Content = item };
            // Registered under the type as key in the presenter's own Resources, where the type
            // lookup finds it.
            presenter.Resources[typeof(Item)] = new DataTemplate(typeof(Item), p => new TextBlock { Text = "by type" });
            presenter.Measure(new Size(800, 600));
            var tree = (TextBlock)presenter.ContentVisualTree;
            Assert.Equal("by type", tree.Text);
            Assert.Same(presenter, tree.Parent);
            // The built tree gets the item as DataContext and the presenter as parent.
            Assert.Same(item, tree.DataContext);

            var templated = new ContentPresenter
            {
                Content = item,
                ContentTemplate = new DataTemplate(p => new TextBlock { Text = "explicit" }),
            };
            // Shares the same by-type template, so the "explicit" text shows that ContentTemplate
            // wins over a type match.
            templated.Resources[typeof(Item)] = presenter.Resources[typeof(Item)];
            templated.Measure(new Size(800, 600));
            Assert.Equal("explicit", ((TextBlock)templated.ContentVisualTree).Text);

            // Data with no template takes no space.
            var plain = new ContentPresenter { Content = 5 };
            plain.Measure(new Size(800, 600));
            // An int has no template here, so no visual tree is built and nothing is measured.
            Assert.Equal(new Size(0, 0), plain.DesiredSize);
        }

        [Fact]
        public void HeaderedControlsShowHeaderAboveContent()
        {
            TestSetup.Engine();
            var box = new GroupBox { Header = "Head", Content = "Body text" };
            Assert.False(box.Focusable);
            Assert.False(box.IsTabStop);
            // Header 40x20 above the content 90x20 in a frame of 1.
            box.Measure(new Size(800, 600));
            Assert.Equal(new Size(92, 42), box.DesiredSize);
        }

        [Fact]
        public void ContentTemplatesInsetContentByPadding()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var button = new Button { Content = "abc", Padding = new Thickness(10) };
            var control = new ContentControl { Content = "abc", Padding = new Thickness(5) };
            var box = new GroupBox { Header = "Head", Content = "Body text", Padding = new Thickness(5) };
            Canvas.SetTop(control, 100);
            Canvas.SetTop(box, 200);
            host.Canvas.Children.Add(button);
            host.Canvas.Children.Add(control);
            host.Canvas.Children.Add(box);
            host.Frame();
            // Draw is called after layout so the renderer records the text positions produced by
            // the arranged boxes.
            host.Root.Draw(16);

            // Padding 10 on each side of "abc": 30+20 by 20+20.
            Assert.Equal(new Size(50, 40), button.RenderSize);
            Assert.Equal(new Size(40, 30), control.RenderSize);
            // The 92x42 box from HeaderedControlsShowHeaderAboveContent plus 5 on each side.
            Assert.Equal(new Size(102, 52), box.RenderSize);
            var texts = engine.StandInRenderer.Calls.Where(c => c.Kind == RenderCallKind.DrawText).Select(c => c.Text + " " + c.Position);
            // Body text sits at x 1 + 5 = 6 and y 200 + 20 + 1 + 5 = 226, which puts the header
            // above the frame and padding. The button's text moves in by its padding of 10, and
            // the control's by its padding of 5 under its top of 100.
            Assert.Equal(new[] { "abc {X:10 Y:10}", "abc {X:5 Y:105}", "Head {X:0 Y:200}", "Body text {X:6 Y:226}" }, texts);
        }

        [Fact]
        public void GridSharesStarsAfterPixelRows()
        {
            TestSetup.Engine();
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition());
            var first = new Canvas();
            var second = new Canvas();
            Grid.SetColumn(second, 1);
            Grid.SetRow(second, 1);
            grid.Children.Add(first);
            grid.Children.Add(second);

            grid.Measure(new Size(600, 300));
            // Columns: 600 split 1:2 gives 200 and 400. Rows: the pixel row takes 50 and the star
            // row the remaining 250. The second canvas starts at (200, 50).
            grid.Arrange(new Rect(0, 0, 600, 300));

            Assert.Equal(new Size(200, 50), first.RenderSize);
            Assert.Equal(new Size(400, 250), second.RenderSize);
            Assert.Equal(new PointF(200, 50), second.VisualPosition);
        }

        [Fact]
        public void GridHonoursAutoSizesAndBounds()
        {
            TestSetup.Engine();
            var grid = new Grid();
            var auto = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) };
            var capped = new ColumnDefinition { Width = new GridLength(100), MaxWidth = 80 };
            var starMax = new ColumnDefinition { MaxWidth = 50 };
            var star = new ColumnDefinition();
            grid.ColumnDefinitions.Add(auto);
            grid.ColumnDefinitions.Add(capped);
            grid.ColumnDefinitions.Add(starMax);
            grid.ColumnDefinitions.Add(star);
            var text = new TextBlock { Text = "abcd" };
            grid.Children.Add(text);

            // Auto takes its content (40), the pixel column its maximum (80); of the 280 left the
            // capped star keeps 50 and the other star takes the rest.
            grid.Measure(new Size(400, 100));
            // The star columns add nothing to the desired width, so it is 40 + 80 = 120.
            Assert.Equal(120, grid.DesiredSize.Width);
            grid.Arrange(new Rect(0, 0, 400, 100));
            // Arrange leaves 400 - 40 - 80 = 280 for the stars. The capped star stops at 50 and
            // the other takes 280 - 50 = 230.
            Assert.Equal(new[] { 40f, 80f, 50f, 230f }, grid.ColumnDefinitions.Select(c => c.ActualSize));

            // Changing a definition's size or bounds makes the grid measure again.
            capped.Width = new GridLength(60);
            grid.Measure(new Size(400, 100));
            // 40 + 60 = 100.
            Assert.Equal(100, grid.DesiredSize.Width);
            capped.MaxWidth = 50;
            grid.Measure(new Size(400, 100));
            // The 60-unit column is now capped at 50: 40 + 50 = 90.
            Assert.Equal(90, grid.DesiredSize.Width);
            var row = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
            grid.RowDefinitions.Add(row);
            // Measures once with the new auto row before the bounds change, so each later result
            // comes from changing a bound and not from adding the row.
            grid.Measure(new Size(400, 100));
            row.MinHeight = 30;
            grid.Measure(new Size(400, 100));
            // The 20-unit text line is raised to the minimum of 30.
            Assert.Equal(30, grid.DesiredSize.Height);
            row.MinHeight = 0;
            grid.Measure(new Size(400, 100));
            row.MaxHeight = 10;
            grid.Measure(new Size(400, 100));
            // The same line is limited by a maximum of 10.
            Assert.Equal(10, grid.DesiredSize.Height);
        }

        [Fact]
        public void TextBlockWrapsAndCentres()
        {
            StandInEngine engine = TestSetup.Engine();

            // 10 units a character, 20 a line: "aaaa bbbb cccc" in 100 wraps into two lines.
            var text = new TextBlock { Text = "aaaa bbbb cccc", TextWrapping = TextWrapping.Wrap };
            // "aaaa bbbb" is 9 characters = 90 and fits in 100. Adding " cccc" would need 140, so
            // "cccc" goes to a second line: 90 by 2 × 20.
            text.Measure(new Size(100, 100));
            Assert.Equal(new Size(90, 40), text.DesiredSize);

            // Box 200, text 150: centred at 25.
            var centred = new TextBlock { Text = new string('a', 15), TextAlignment = TextAlignment.Center };
            centred.HorizontalAlignment = HorizontalAlignment.Stretch;
            centred.Measure(new Size(200, 100));
            centred.Arrange(new Rect(0, 0, 200, 100));
            // Draws the TextBlock alone at offset 0 and opacity 1, so exactly one DrawText call is
            // recorded.
            centred.Draw(engine.Renderer, 0, 1);
            RenderCall call = engine.StandInRenderer.Calls.Single(c => c.Kind == RenderCallKind.DrawText);
            Assert.Equal(25, call.Position.X);

            // Right and centred text keep the padding: 10 on the left, 20 on the right.
            centred.Padding = new Thickness(10, 0, 20, 0);
            // With left padding 10 and right padding 20 the content is 200 - 30 = 170 wide.
            // Centre: 10 + (170 - 150) / 2 = 20. Right: 200 - 20 - 150 = 30.
            foreach (var (alignment, x) in new[] { (TextAlignment.Center, 20f), (TextAlignment.Right, 30f) })
            {
                centred.TextAlignment = alignment;
                centred.Arrange(new Rect(0, 0, 200, 100));
                // Cleared on each pass so that Single finds only this pass's DrawText call.
                engine.StandInRenderer.Calls.Clear();
                centred.Draw(engine.Renderer, 0, 1);
                Assert.Equal(x, engine.StandInRenderer.Calls.Single(c => c.Kind == RenderCallKind.DrawText).Position.X);
            }
        }

        [Fact]
        public void ClippedTextBlockDrawsTextInItsDeviceBounds()
        {
            StandInEngine engine = TestSetup.Engine();
            // DPI 192 is twice the 96 default, so one unit is two device pixels.
            UIRoot.DpiX = UIRoot.DpiY = 192;
            try
            {
                // Text 300 pixels wide in a box of 100x30 units, which is 200x60 pixels.
                var host = new PointerHost(engine);
                host.Add(new TextBlock { Text = new string('a', 30) }, 10, 10, 100, 30);
                host.Root.Draw(16);
                RenderCall call = engine.StandInRenderer.Calls.Single(c => c.Kind == RenderCallKind.DrawText);
                // The box at (10, 10) sized 100x30 units becomes (20, 20) sized 200x60 pixels, and
                // text wider than that is clipped to it.
                Assert.Equal(new Rect(20, 20, 200, 60), call.Clip);
                Assert.Equal(new Size(200, 60), call.Size);
            }
            finally
            {
                // UIRoot's DPI is static, so it is put back to 96 even if an assertion fails, and
                // later cases are not affected.
                UIRoot.DpiX = UIRoot.DpiY = 96;
            }
        }

        [Fact]
        public void WrapBreaksAtSpacesWithinWidthAndLines()
        {
            TestSetup.Engine();
            FontBase font = new StandInFont("f", 20, FontStyle.Regular);

            // Lines break at spaces within 50 units: "aa bb" is 5 characters = 50. "longwordhere"
            // has no space to break at, so it gets a line of its own even though it is wider.
            Assert.Equal("aa bb\ncc\nlongwordhere\ndd", TextHelper.Wrap("aa bb cc longwordhere dd", font, 50, 10, 1, 1, false));
            // An existing newline is kept, and "b c" then fits on one line.
            Assert.Equal("a\nb c", TextHelper.Wrap("a\nb c", font, 50, 10, 1, 1, false));
            Assert.Equal("aa bb\ncc...", TextHelper.Wrap("aa bb cc dd ee ff gg", font, 60, 2, 1, 1, true));
            Assert.Equal("aa bb", TextHelper.Wrap("aa bb cc", font, 50, 0, 1, 1, false));
        }

        /// <summary>
        /// The "pic" texture registered below is 100x50. Uniform in 200x200 scales it by min(2, 4)
        /// = 2, giving 200x100.
        /// </summary>
        [Fact]
        public void ImageStretchesItsBitmap()
        {
            StandInEngine engine = TestSetup.Engine();
            engine.StandInRenderer.AddTexture("pic", 100, 50);
            var image = new Image { Source = new BitmapImage("pic") };

            image.Measure(new Size(200, 200));
            Assert.Equal(new Size(200, 100), image.DesiredSize);
            Assert.Equal(100, image.Source.PixelWidth);

            image.Stretch = Stretch.UniformToFill;
            image.Measure(new Size(200, 200));
            // UniformToFill scales by max(2, 4) = 4, giving 400x200, larger than the space
            // offered.
            Assert.Equal(new Size(400, 200), image.DesiredSize);

            image.Stretch = Stretch.Fill;
            image.Measure(new Size(200, 200));
            // Fill ignores the aspect ratio and takes the whole 200x200.
            Assert.Equal(new Size(200, 200), image.DesiredSize);

            // A source the engine does not know leaves the image empty.
            var missing = new Image { Source = new BitmapImage("none") };
            missing.Measure(new Size(200, 200));
            // "none" was never registered, so the source has no pixels and the image measures 0x0.
            Assert.Equal(new Size(0, 0), missing.DesiredSize);
        }

        [Fact]
        public void ImageClipsUniformToFillToItsOwnSize()
        {
            StandInEngine engine = TestSetup.Engine();
            engine.StandInRenderer.AddTexture("pic", 100, 50);
            var host = new PointerHost(engine);
            // A 100x50 texture in an 80x80 box under UniformToFill scales by max(0.8, 1.6) = 1.6,
            // giving 160x80.
            var image = host.Add(new Image { Source = new BitmapImage("pic"), Stretch = Stretch.UniformToFill }, 10, 10, 80, 80);
            var panel = host.Add(new StackPanel(), 0, 200, 300, 100);
            // Inside the 300-wide StackPanel the 80-wide image is centred at x = 0 + (300 - 80) /
            // 2 = 110.
            panel.Children.Add(new Image { Source = new BitmapImage("pic"), Stretch = Stretch.UniformToFill, Width = 80, Height = 80 });
            host.Frame();
            host.Root.Draw(16);

            // Drawn 160x80 centred on its 80x80 box, and clipped to the box.
            var draws = engine.StandInRenderer.Calls.Where(c => c.Kind == RenderCallKind.Draw && c.Texture.ToString().StartsWith("pic")).ToList();
            Assert.Equal(2, draws.Count);
            // Centring 160 on the 80-wide box starting at 10 gives 10 + (80 - 160) / 2 = -30. The
            // second image likewise gives 110 - 40 = 70.
            Assert.Equal(new PointF(-30, 10), draws[0].Position);
            Assert.Equal(new Size(160, 80), draws[0].Size);
            Assert.Equal(new Rect(10, 10, 80, 80), draws[0].Clip);
            Assert.Equal(new PointF(70, 200), draws[1].Position);
            Assert.Equal(new Size(160, 80), draws[1].Size);
            Assert.Equal(new Rect(110, 200, 80, 80), draws[1].Clip);

            // The box's right part hits the image.
            host.Move(85, 50);
            Assert.True(image.IsMouseOver);
        }
    }
}
