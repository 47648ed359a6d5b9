/*
 * Checks the range controls: value clamping and the bubbling ValueChanged event, ProgressBar
 * indicator sizing, Thumb drag events, and Track's split of its length into thumb and page
 * buttons. It also covers Slider input from thumb drags with tick snapping, accelerating D-pad
 * presses, shoulder-button jumps, mouse and touch presses on the track at any DPI, and ScrollBar
 * value changes through its template's Track. Pointer tests go through PointerHost, which places
 * the control at a given rectangle and drives frames of mouse, touch and gamepad input from the
 * engine.
 */
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    /// <summary>
    /// RangeBase, ProgressBar, Track, Slider and ScrollBar.
    /// </summary>
    public class RangeTests
    {
        /// <summary>
        /// Full layout pass at the origin: measure, then arrange into the same size.
        /// </summary>
        private static void Layout(UIElement element, float width, float height)
        {
            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
        }

        [Fact]
        public void RangeBaseClampsValueAndBubblesValueChanged()
        {
            TestSetup.Engine();
            var slider = new Slider();
            var panel = new StackPanel();
            panel.Children.Add(slider);
            float reported = -1;
            // The handler sits on the parent panel, so it only fires if ValueChanged bubbles up
            // from the slider.
            panel.AddHandler(RangeBase.ValueChangedEvent, new RoutedPropertyChangedEventHandler<float>((s, e) => reported = e.NewValue));

            slider.Value = 1.5f;
            // The default range is 0 to 1, so 1.5 clamps to 1 and the event reports the clamped
            // value.
            Assert.Equal(1f, slider.Value);
            Assert.Equal(1f, reported);
            slider.Value = -2f;
            Assert.Equal(0f, slider.Value);

            // A larger Minimum lifts Maximum first, then Value; a smaller Maximum stays at Minimum.
            slider.Minimum = 5f;
            Assert.Equal(5f, slider.Maximum);
            Assert.Equal(5f, slider.Value);
            // A Maximum below Minimum is held at Minimum, which is 5.
            slider.Maximum = 3f;
            Assert.Equal(5f, slider.Maximum);
        }

        [Fact]
        public void ProgressBarSizesIndicatorFromValue()
        {
            TestSetup.Engine();
            var bar = new ProgressBar();
            Layout(bar, 200, 20);
            var indicator = StyleHelper.FindNameInTemplateContent(bar, "PART_Indicator", bar.Template);

            // At the default Maximum of 100, a value of 25 fills 25% of the 200 width, giving 50.
            // The indicator takes the full 20 height.
            bar.Value = 25;
            Assert.Equal(50f, indicator.Width);
            Assert.Equal(20f, indicator.Height);

            // A range change resizes it too.
            bar.Maximum = 50;
            // 25 of 50 is half of 200.
            Assert.Equal(100f, indicator.Width);
        }

        [Fact]
        public void ThumbDragRaisesStartedDeltaAndCompleted()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            // The thumb occupies x 100 to 140 and y 50 to 70 in the host.
            var thumb = host.Add(new Thumb(), 100, 50, 40, 20);
            string log = "";
            thumb.DragStarted += (s, e) => log += "S" + e.HorizontalOffset + "," + e.VerticalOffset + " ";
            thumb.DragDelta += (s, e) => log += "D" + e.HorizontalChange + " ";
            thumb.DragCompleted += (s, e) => log += "C" + e.HorizontalChange + (e.Canceled ? "x" : "") + " ";

            // The press lands 30 and 10 inside the thumb's top-left corner, which DragStarted is
            // expected to report as −30,−10.
            host.Move(130, 60);
            host.Press(true);
            Assert.True(thumb.IsDragging);
            // A 10-pixel move reports a change of 10, and the release completes the drag with the
            // same total.
            host.Move(140, 60);
            host.Press(false);
            Assert.False(thumb.IsDragging);
            Assert.Equal("S-30,-10 D10 C10 ", log);

            // A canceled drag reports Canceled.
            host.Move(120, 60);
            host.Press(true);
            // CancelDrag ends the drag with change 0 and the Canceled flag set, before the button
            // is released.
            thumb.CancelDrag();
            Assert.False(thumb.IsDragging);
            host.Press(false);
            Assert.EndsWith("C0x ", log);
        }

        [Fact]
        public void TrackSizesPartsFromRangeAndViewport()
        {
            TestSetup.Engine();
            var track = new Track
            {
                Maximum = 90,
                ViewportSize = 10,
                Value = 45,
                Thumb = new Thumb(),
                DecreaseRepeatButton = new RepeatButton(),
                IncreaseRepeatButton = new RepeatButton(),
            };
            Layout(track, 200, 20);
            // The thumb gets 200 × viewport / (range + viewport) = 200 × 10 / (90 + 10) = 20. The
            // remaining 180 splits at value 45 / 90, half each, so both buttons are 90.
            Assert.Equal(20f, track.Thumb.RenderSize.Width);
            Assert.Equal(90f, track.DecreaseRepeatButton.RenderSize.Width);
            Assert.Equal(90f, track.IncreaseRepeatButton.RenderSize.Width);
            // Distance converts at range / free length, 90 / 180, so 10 pixels is 5 in value.
            Assert.Equal(5f, track.ValueFromDistance(10, 0));

            // Vertical: the thumb is at least 25 long, the increase button is on top, and a
            // downward drag lowers the value.
            track.Orientation = Orientation.Vertical;
            Layout(track, 20, 200);
            // The proportional length of 20 is raised to the 25 minimum. The free 175 then splits
            // in half, putting the thumb at Y 87.5.
            Assert.Equal(25f, track.Thumb.RenderSize.Height);
            Assert.Equal(87.5f, track.Thumb.RenderPosition.Y);
            Assert.True(track.ValueFromDistance(0, 10) < 0);

            // Nothing to scroll hides the track.
            track.Maximum = 0;
            Layout(track, 20, 200);
            Assert.Equal(Visibility.Hidden, track.Visibility);

            // Without a viewport (slider mode) the thumb keeps its desired size.
            var slider = new Track { Maximum = 100, Value = 50, Thumb = new Thumb { Width = 10, Height = 20 } };
            Layout(slider, 110, 20);
            // The thumb keeps its desired width of 10, leaving 100 pixels for a range of 100. A
            // value of 50 puts it at X 50.
            Assert.Equal(10f, slider.Thumb.RenderSize.Width);
            Assert.Equal(50f, slider.Thumb.RenderPosition.X);
        }

        [Fact]
        public void SliderThumbDragSnapsToTicks()
        {
            TestSetup.Engine();
            var slider = new Slider { Maximum = 100, IsSnapToTickEnabled = true, TickFrequency = 10 };
            Layout(slider, 110, 20);
            // With 110 width and a 10-wide thumb, one pixel of drag is one unit of value.
            var thumb = slider.Track.Thumb;

            thumb.RaiseEvent(new DragStartedEventArgs(0, 0));
            // Raising the drag events on the thumb directly drives the slider without pointer
            // input. A 14 move snaps to the nearest tick, 10.
            thumb.RaiseEvent(new DragDeltaEventArgs(14, 0));
            Assert.Equal(10f, slider.Value);
            // A further 6 lands the value at 20.
            thumb.RaiseEvent(new DragDeltaEventArgs(6, 0));
            Assert.Equal(20f, slider.Value);

            // A drag far across the track falls back to the value at drag start.
            thumb.RaiseEvent(new DragDeltaEventArgs(30, 200));
            Assert.Equal(0f, slider.Value);
        }

        [Fact]
        public void SliderDPadPressesAccelerate()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var slider = host.Add(new Slider { Maximum = 100 }, 0, 0, 110, 20);
            var gamepad = engine.InputDevice.GamepadState;
            // The slider needs focus for the gamepad state to reach it.
            slider.Focus();

            // Each loop iteration is one press followed by one release frame. Repeated presses in
            // the same direction make larger steps, giving these running totals.
            float[] expected = { 1f, 3.24f, 6.2f };
            foreach (float value in expected)
            {
                gamepad.DPad = new PointF(1, 0);
                host.Frame();
                gamepad.DPad = new PointF();
                host.Frame();
                Assert.Equal(value, slider.Value, 2);
            }

            // A reversed direction starts again from one step.
            gamepad.DPad = new PointF(-1, 0);
            host.Frame();
            Assert.Equal(5.2f, slider.Value, 2);
        }

        [Fact]
        public void SliderBothShouldersJumpToTheMiddleOfARangeBelowZero()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var slider = host.Add(new Slider { Minimum = -100, Maximum = 100, Value = -50 }, 0, 0, 110, 20);
            var gamepad = engine.InputDevice.GamepadState;
            slider.Focus();
            // Both shoulders are held for all of the presses below.
            gamepad.IsLeftShoulderButtonPressed = gamepad.IsRightShoulderButtonPressed = true;

            // From below the middle right goes to it; from above it left does.
            foreach (var (start, direction) in new[] { (-50f, 1f), (50f, -1f) })
            {
                slider.Value = start;
                gamepad.DPad = new PointF(direction, 0);
                host.Frame();
                gamepad.DPad = new PointF();
                host.Frame();
                Assert.Equal(0f, slider.Value);
            }
        }

        [Fact]
        public void SliderTrackTouchMovesValueAsAMousePressDoes()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var slider = host.Add(new Slider { Maximum = 100 }, 0, 0, 110, 20);
            host.Move(35, 10);
            host.Press(true);
            host.Press(false);
            // The 10-wide thumb is centred on the pointer: 35 − 5 = 30 pixels, and one pixel is
            // one unit of value.
            Assert.Equal(30f, slider.Value);

            slider.Value = 0;
            host.Frame();
            var touch = engine.InputDevice.TouchState;
            touch.IsTouched = true;
            touch.Action = Input.TouchAction.DOWN;
            // Normalized coordinates are divided by 800 × 600 so the touch lands on the same pixel
            // (35, 10) as the mouse press above.
            touch.NormalizedX = 35 / 800f;
            touch.NormalizedY = 10 / 600f;
            host.Frame();
            Assert.Equal(30f, slider.Value);
        }

        [Fact]
        public void SliderTrackPressMovesValueToThePointerAtAnyDisplayScale()
        {
            var engine = TestSetup.Engine();
            UIRoot.DpiX = UIRoot.DpiY = 192;
            try
            {
                // Layout units are 2 pixels; the thumb centre of Value 50 is at pixel 110.
                var host = new PointerHost(engine);
                var slider = host.Add(new Slider { Maximum = 100, Value = 50 }, 0, 0, 110, 20);
                // Pixel 150 is layout X 75. Centring the 10-wide thumb there gives 75 − 5 = 70.
                host.Click(150, 20);
                Assert.Equal(70f, slider.Value);
            }
            finally
            {
                UIRoot.DpiX = UIRoot.DpiY = 96;
            }
        }

        [Fact]
        public void ScrollBarTemplateBindsTrackAndMovesValue()
        {
            TestSetup.Engine();
            var bar = new ScrollBar { Orientation = Orientation.Horizontal, Maximum = 90, ViewportSize = 10, Value = 45, LargeChange = 10 };
            Layout(bar, 232, 16);
            // The thumb size checked comes from the template's Track, which matches the 20
            // computed in the Track test for the same range and viewport.
            var track = (Track)StyleHelper.FindNameInTemplateContent(bar, "PART_Track", bar.Template);
            Assert.Equal(20f, track.Thumb.RenderSize.Width);

            // A thumb drag of 10 pixels is 5 in value; a page button click moves by LargeChange.
            track.Thumb.RaiseEvent(new DragDeltaEventArgs(10, 0));
            Assert.Equal(50f, bar.Value);
            // A click on the increase page button adds LargeChange, taking the value from 50 to
            // 60.
            track.IncreaseRepeatButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, track.IncreaseRepeatButton));
            Assert.Equal(60f, bar.Value);
        }
    }
}
