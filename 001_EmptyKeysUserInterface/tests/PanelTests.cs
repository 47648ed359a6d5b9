/*
 * Checks layout and drawing in the panels. Canvas, StackPanel, DockPanel, WrapPanel and
 * RadialPanel are each measured and arranged with fixed-size Probe children, and the test compares
 * the offered sizes, desired sizes and resulting offsets with values worked out by hand. Further
 * tests cover the shared UIElement rules: size limits, margins, alignment, clipping, hit testing,
 * compound opacity, enabled-state inheritance, absolute and DPI-scaled positions, and layout
 * caching until something is invalidated.
 */
using System;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Media;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// An element of a fixed content size that records what it was offered.
        /// </summary>
        private sealed class Probe : UIElement
        {
            /// <summary>
            /// The fixed content size that MeasureOverride returns, whatever size is offered.
            /// </summary>
            private readonly Size size;

            public Probe(float width, float height)
            {
                this.size = new Size(width, height);
            }

            /// <summary>
            /// The available size passed to the most recent MeasureOverride call, after the
            /// framework has applied any margin or explicit size.
            /// </summary>
            public Size Offered { get; private set; }

            /// <summary>
            /// Counts how many times MeasureOverride actually ran, so a cached layout pass shows up
            /// as no increase.
            /// </summary>
            public int Measures { get; private set; }

            public bool Clipped
            {
                // Exposes the base class's clip flag, which arrange sets when the arranged slot is
                // smaller than the desired size.
                get { return this.needsClipBounds; }
            }

            protected override Size MeasureOverride(Size availableSize)
            {
                this.Offered = availableSize;
                this.Measures++;
                return this.size;
            }
        }

        /// <summary>
        /// A full layout pass: measure with the given size, then arrange into a rectangle of that
        /// size at the origin.
        /// </summary>
        private static void Layout(UIElement root, float width, float height)
        {
            root.Measure(new Size(width, height));
            root.Arrange(new Rect(0, 0, width, height));
        }

        /// <summary>
        /// Returns the child it adds so that a test can add it and keep a typed reference in one
        /// expression.
        /// </summary>
        private static T Add<T>(Panel panel, T child) where T : UIElement
        {
            panel.Children.Add(child);
            return child;
        }

        [Fact]
        public void CanvasPlacesChildrenByLeftTopRightBottom()
        {
            TestSetup.Engine();
            var canvas = new Canvas();
            var fromEdges = Add(canvas, new Probe(50, 30));
            Canvas.SetRight(fromEdges, 10);
            Canvas.SetBottom(fromEdges, 5);
            var both = Add(canvas, new Probe(20, 20));
            Canvas.SetLeft(both, 7);
            Canvas.SetRight(both, 10);
            Canvas.SetTop(both, 3);
            Canvas.SetBottom(both, 5);
            var none = Add(canvas, new Probe(20, 20));

            Layout(canvas, 200, 100);

            // A canvas asks for no space of its own; it reports 0×0 whatever its children want.
            Assert.Equal(0, canvas.DesiredSize.Width);
            Assert.Equal(0, canvas.DesiredSize.Height);
            // Children are measured with unbounded space, so a Probe keeps its own size.
            Assert.True(float.IsPositiveInfinity(fromEdges.Offered.Width));
            // Right 10 gives X = 200 − 10 − 50 = 140, and Bottom 5 gives Y = 100 − 5 − 30 = 65.
            Assert.Equal(140, fromEdges.VisualOffset.X);
            Assert.Equal(65, fromEdges.VisualOffset.Y);
            Assert.Equal(50, fromEdges.RenderSize.Width);
            // When both pairs are set, Left and Top win over Right and Bottom.
            Assert.Equal(7, both.VisualOffset.X);
            Assert.Equal(3, both.VisualOffset.Y);
            // With no offsets set, a child sits at the canvas origin.
            Assert.Equal(0, none.VisualOffset.X);
            Assert.Equal(0, none.VisualOffset.Y);

            // An offset change re-arranges the canvas on the next pass.
            Canvas.SetLeft(fromEdges, 12);
            Layout(canvas, 200, 100);
            Assert.Equal(12, fromEdges.VisualOffset.X);

            // The attached-property setters reject a null element.
            Assert.Throws<ArgumentNullException>(() => Canvas.SetLeft(null, 1));
        }

        [Fact]
        public void StackPanelOffersEachChildTheSpaceLeft()
        {
            TestSetup.Engine();
            var stack = new StackPanel();
            var a = Add(stack, new Probe(40, 30));
            var b = Add(stack, new Probe(60, 50));
            var c = Add(stack, new Probe(10, 40));

            Layout(stack, 100, 100);

            // The vertical stack offers each child the height left after the ones before it: 100 −
            // 30 = 70 for b, then 70 − 50 = 20 for c.
            Assert.Equal(70, b.Offered.Height);
            Assert.Equal(20, c.Offered.Height);
            // A child's desired size is not cut down to what it was offered, so c still wants 40.
            Assert.Equal(40, c.DesiredSize.Height);
            // Width is the widest child (60); the summed height of 120 is reported as the
            // available 100.
            Assert.Equal(60, stack.DesiredSize.Width);
            Assert.Equal(100, stack.DesiredSize.Height);
            Assert.Equal(0, a.VisualOffset.Y);
            Assert.Equal(30, b.VisualOffset.Y);
            Assert.Equal(80, c.VisualOffset.Y);

            // Collapsed takes no space, Hidden keeps it.
            b.Visibility = Visibility.Collapsed;
            Layout(stack, 100, 100);
            Assert.Equal(30, c.VisualOffset.Y);
            b.Visibility = Visibility.Hidden;
            Layout(stack, 100, 100);
            Assert.Equal(80, c.VisualOffset.Y);

            // Horizontally, a is 40 wide, b is offered 200 − 40 = 160, and c starts at 40 + 60 =
            // 100. The desired width is 40 + 60 + 10 = 110.
            stack.Orientation = Orientation.Horizontal;
            Layout(stack, 200, 100);
            Assert.Equal(160, b.Offered.Width);
            Assert.Equal(40, b.VisualOffset.X);
            Assert.Equal(100, c.VisualOffset.X);
            Assert.Equal(110, stack.DesiredSize.Width);
        }

        [Fact]
        public void DockPanelDocksChildrenAndTheLastFills()
        {
            TestSetup.Engine();
            var measured = new DockPanel();
            // A child with no Dock set docks Left.
            Add(measured, new Probe(40, 10));
            DockPanel.SetDock(Add(measured, new Probe(100, 30)), Dock.Top);
            var third = Add(measured, new Probe(20, 50));
            measured.Measure(new Size(1000, 1000));
            // The first child takes 40×10 on the left. The top child then fits in the remaining
            // 960 width and uses 30 height. The last child is offered 1000 − 40 = 960 by 1000 − 30
            // = 970. The totals are 40 + max(100, 20) = 140 wide and max(10, 30 + 50) = 80 high.
            Assert.Equal(140, measured.DesiredSize.Width);
            Assert.Equal(80, measured.DesiredSize.Height);
            Assert.Equal(960, third.Offered.Width);
            Assert.Equal(970, third.Offered.Height);

            var dock = new DockPanel();
            var first = Add(dock, new Probe(50, 10));
            var second = Add(dock, new Probe(50, 10));
            var fill = Add(dock, new Probe(10, 10));
            DockPanel.SetDock(first, Dock.Right);
            DockPanel.SetDock(second, Dock.Right);
            Layout(dock, 300, 100);
            // Right-docked children stack inward from the right edge (300 − 50 = 250, then 200),
            // and the last child fills the 200 that remain.
            Assert.Equal(250, first.VisualOffset.X);
            Assert.Equal(200, second.VisualOffset.X);
            Assert.Equal(0, fill.VisualOffset.X);
            Assert.Equal(200, fill.RenderSize.Width);

            // Changing Dock after layout re-lays out the panel.
            DockPanel.SetDock(first, Dock.Left);
            Layout(dock, 300, 100);
            Assert.Equal(0, first.VisualOffset.X);
            // Once first is on the left, second takes the right edge at 250 and the fill starts
            // after first at 50.
            Assert.Equal(250, second.VisualOffset.X);
            Assert.Equal(50, fill.VisualOffset.X);

            dock.LastChildFill = false;
            Layout(dock, 300, 100);
            // Without LastChildFill, the last child docks Left at its desired width of 10.
            Assert.Equal(10, fill.RenderSize.Width);
        }

        [Fact]
        public void WrapPanelStartsANewLineOnOverflow()
        {
            TestSetup.Engine();
            var wrap = new WrapPanel();
            var a = Add(wrap, new Probe(40, 10));
            var b = Add(wrap, new Probe(40, 20));
            var c = Add(wrap, new Probe(40, 10));

            Layout(wrap, 100, 100);
            // The first line holds a and b (40 + 40 = 80). Adding c would need 120 > 100, so c
            // wraps to Y 20, the height of the first line's tallest child.
            Assert.Equal(40, b.VisualOffset.X);
            Assert.Equal(0, c.VisualOffset.X);
            Assert.Equal(20, c.VisualOffset.Y);
            // The desired width is the longest line (80), and the height sums the line heights, 20
            // + 10 = 30.
            Assert.Equal(80, wrap.DesiredSize.Width);
            Assert.Equal(30, wrap.DesiredSize.Height);

            // With ItemWidth 30, every child is offered and given a 30-wide slot, so all three fit
            // on one line at 0, 30 and 60.
            wrap.ItemWidth = 30;
            Layout(wrap, 100, 100);
            Assert.Equal(30, a.Offered.Width);
            Assert.Equal(30, b.VisualOffset.X);
            Assert.Equal(60, c.VisualOffset.X);
            Assert.Equal(0, c.VisualOffset.Y);
            Assert.Equal(30, c.RenderSize.Width);

            // A child wider than the panel takes a line of its own; the lines after it break as measured.
            var wide = new WrapPanel();
            Add(wide, new Probe(150, 10));
            var after = Add(wide, new Probe(70, 20));
            var last = Add(wide, new Probe(40, 20));
            Layout(wide, 100, 100);
            // The 150-wide child fills line one (height 10). After that, 70 + 40 = 110 > 100
            // forces another break, so the lines sit at 10 and 30 and the total height is 10 + 20
            // + 20 = 50.
            Assert.Equal(50, wide.DesiredSize.Height);
            Assert.Equal(10, after.VisualOffset.Y);
            Assert.Equal(30, last.VisualOffset.Y);
            Assert.Equal(20, last.RenderSize.Height);
        }

        [Fact]
        public void RadialPanelPlacesChildrenCounterClockwiseOnACircle()
        {
            TestSetup.Engine();
            var empty = new RadialPanel();
            empty.Measure(new Size(200, 200));
            // With no children the panel wants no space.
            Assert.Equal(0, empty.DesiredSize.Width);

            var radial = new RadialPanel();
            var children = Enumerable.Range(0, 4).Select(i => Add(radial, new Probe(20, 20))).ToArray();
            Layout(radial, 200, 200);

            // 4 children: r 10, theta 20, arc = 10 / tan 45° + 20 = 30, radius = sqrt(10² + 30²).
            float radius = (float)Math.Sqrt(1000);
            // The desired size spans the circle's diameter.
            Assert.Equal(2 * radius, radial.DesiredSize.Width, 2);
            // The centre is at (100, 100) and each 20×20 child is placed by its centre, hence the
            // −10. Child 0 sits at angle 0 on the right, and each later child turns a further 90°
            // counter-clockwise: top, left, bottom.
            Assert.Equal(100 + radius - 10, children[0].VisualOffset.X, 2);
            Assert.Equal(90, children[0].VisualOffset.Y, 2);
            Assert.Equal(100 - radius - 10, children[1].VisualOffset.Y, 2);
            Assert.Equal(100 - radius - 10, children[2].VisualOffset.X, 2);
            Assert.Equal(100 + radius - 10, children[3].VisualOffset.Y, 2);

            // Each slot is the child's desired size.
            Assert.All(children, child => Assert.Equal(20, child.RenderSize.Width));
            Assert.All(children, child => Assert.Equal(20, child.RenderSize.Height));
        }

        [Fact]
        public void PanelHitsTopmostChildDrawsAtCompoundOpacityAndDisablesChildren()
        {
            StandInRenderer renderer = TestSetup.Engine().StandInRenderer;
            var white = new ColorW(1f, 1f, 1f, 1f);
            // The canvas's own Opacity of 0.5 compounds with the draw opacity passed in later.
            var canvas = new Canvas { Opacity = 0.5f };
            var under = Add(canvas, new Border { Width = 50, Height = 50, Background = new SolidColorBrush(white) });
            var over = Add(canvas, new Border { Width = 50, Height = 50, Background = new SolidColorBrush(white) });
            Canvas.SetLeft(over, 25);
            Layout(canvas, 100, 100);

            // Over is the later child, so it is hit first where the two borders overlap (x 25 to
            // 50).
            Assert.Same(over, canvas.HitTest(new PointF(30, 10), true));
            // The expected result is that the covered border is still flagged as under the mouse
            // after that hit test.
            Assert.True(under.IsMouseOver);
            Assert.Same(under, canvas.HitTest(new PointF(10, 10), true));
            // Empty canvas area hits the canvas itself until its Background is set to null below.
            Assert.Same(canvas, canvas.HitTest(new PointF(90, 90), true));
            // With false as the second argument, no element is returned even where one lies.
            Assert.Null(canvas.HitTest(new PointF(10, 10), false));
            canvas.Background = null;
            Assert.Null(canvas.HitTest(new PointF(90, 90), true));
            Assert.False(canvas.IsMouseOver);

            renderer.Calls.Clear();
            canvas.Draw(renderer, 0, 0.5f);
            var draws = renderer.Calls.Where(call => call.Kind == RenderCallKind.Draw).ToList();
            Assert.Equal(2, draws.Count);
            // Each border draws white at 0.5 (canvas Opacity) × 0.5 (draw opacity) = 0.25.
            Assert.All(draws, call => Assert.Equal((white * 0.25f).PackedValue, call.Color.PackedValue));
            Assert.Equal(25, draws[1].Position.X);

            // Hidden elements are neither drawn nor hit.
            over.Visibility = Visibility.Hidden;
            renderer.Calls.Clear();
            canvas.Draw(renderer, 0, 1f);
            Assert.Single(renderer.Calls, call => call.Kind == RenderCallKind.Draw);
            Assert.Same(under, canvas.HitTest(new PointF(30, 10), true));

            // Disabling the parent forces its children's IsEnabled to false, and a local true on a
            // child cannot override this until the parent is enabled again.
            canvas.IsEnabled = false;
            Assert.False(under.IsEnabled);
            under.IsEnabled = true;
            Assert.False(under.IsEnabled);
            canvas.IsEnabled = true;
            Assert.True(under.IsEnabled);
            Assert.True(over.IsEnabled);
        }

        [Fact]
        public void MeasureAndArrangeApplySizeLimitsMarginAlignmentAndClipping()
        {
            TestSetup.Engine();
            var probe = new Probe(50, 50) { Width = 80, MinHeight = 70 };
            // An explicit Width of 80 replaces the content width and is also what MeasureOverride
            // is offered. MinHeight raises the 50 content height to 70.
            probe.Measure(new Size(200, 200));
            Assert.Equal(80, probe.DesiredSize.Width);
            Assert.Equal(70, probe.DesiredSize.Height);
            Assert.Equal(80, probe.Offered.Width);
            // MaxWidth caps the explicit Width, so 80 becomes 30.
            probe.MaxWidth = 30;
            probe.Measure(new Size(200, 200));
            Assert.Equal(30, probe.DesiredSize.Width);

            var aligned = new Probe(50, 20) { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center };
            Layout(aligned, 200, 100);
            // Right alignment gives 200 − 50 = 150, and vertical centring gives (100 − 20) / 2 =
            // 40.
            Assert.Equal(150, aligned.VisualOffset.X);
            Assert.Equal(40, aligned.VisualOffset.Y);
            Assert.Equal(50, aligned.ActualWidth);
            aligned.HorizontalAlignment = HorizontalAlignment.Center;
            Layout(aligned, 200, 100);
            Assert.Equal(75, aligned.VisualOffset.X);
            aligned.HorizontalAlignment = HorizontalAlignment.Stretch;
            Layout(aligned, 200, 100);
            // Stretch widens the arranged slot to the whole 200, and since nothing is cut off the
            // clip flag stays clear.
            Assert.Equal(200, aligned.ActualWidth);
            Assert.False(aligned.Clipped);

            var margined = new Probe(50, 20) { Margin = new Thickness(10, 5, 20, 15) };
            Layout(margined, 200, 100);
            // Margins come off the offered size (200 − 10 − 20 = 170) and are added back to the
            // desired size (50 + 30 = 80, 20 + 5 + 15 = 40). The offset starts at the left and top
            // margins.
            Assert.Equal(170, margined.Offered.Width);
            Assert.Equal(80, margined.DesiredSize.Width);
            Assert.Equal(40, margined.DesiredSize.Height);
            Assert.Equal(10, margined.VisualOffset.X);
            Assert.Equal(5, margined.VisualOffset.Y);
            Assert.Equal(170, margined.ActualWidth);

            var large = new Probe(300, 50) { HorizontalAlignment = HorizontalAlignment.Left };
            Layout(large, 200, 100);
            // The desired size can exceed the available width, but the render size is cut to the
            // 200 arranged, which sets the clip flag.
            Assert.Equal(300, large.DesiredSize.Width);
            Assert.Equal(200, large.RenderSize.Width);
            Assert.True(large.Clipped);
        }

        [Fact]
        public void PositionsAreAbsoluteAndLayoutIsCachedUntilInvalidated()
        {
            TestSetup.Engine();
            var canvas = new Canvas();
            var stack = Add(canvas, new StackPanel());
            Canvas.SetLeft(stack, 10);
            Canvas.SetTop(stack, 20);
            Add(stack, new Probe(40, 30));
            var probe = Add(stack, new Probe(40, 30) { HorizontalAlignment = HorizontalAlignment.Left });
            int sizeChanges = 0;
            probe.SizeChanged += (sender, e) => sizeChanges++;
            Layout(canvas, 200, 200);

            // VisualPosition is absolute: the stack's Canvas offset (10, 20) plus the probe's 30
            // below the first child.
            Assert.Equal(10, probe.VisualPosition.X);
            Assert.Equal(50, probe.VisualPosition.Y);
            Assert.Equal(1, sizeChanges);
            // DpiX is static and shared, so it is restored in finally to keep other tests at the
            // default scale.
            int oldDpi = UIRoot.DpiX;
            try
            {
                UIRoot.DpiX = 192;
                // At 192 DPI, twice the 96 default going by the later reset, device values double:
                // the X of 10 becomes 20 and the width of 40 becomes 80.
                Assert.Equal(20, probe.RenderPosition.X);
                Assert.Equal(80, probe.DeviceRenderSize.Width);
            }
            finally
            {
                UIRoot.DpiX = oldDpi;
            }

            // With the dirty flag cleared and nothing invalidated, the next layout pass reuses
            // cached results and MeasureOverride does not run again.
            ContextLayoutManager.Instance.IsLayoutDirty = false;
            Layout(canvas, 200, 200);
            Assert.Equal(1, probe.Measures);
            Assert.False(ContextLayoutManager.Instance.IsLayoutDirty);

            // InvalidateMeasure marks the global layout manager dirty and makes the next pass
            // measure the probe again.
            probe.InvalidateMeasure();
            Assert.True(ContextLayoutManager.Instance.IsLayoutDirty);
            Layout(canvas, 200, 200);
            Assert.Equal(2, probe.Measures);

            probe.Width = 60;
            Layout(canvas, 200, 200);
            Assert.Equal(60, probe.ActualWidth);
            // The new Width changes the arranged size and raises SizeChanged a second time.
            Assert.Equal(2, sizeChanges);
        }
    }
}
