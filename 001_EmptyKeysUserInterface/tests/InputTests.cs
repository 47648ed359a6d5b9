using System.Collections.Generic;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Input;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class InputTests
    {
        private StandInInputDevice device;
        /// <summary>
        /// Replaced on each Start; every layout pass and input update in a test goes through it.
        /// </summary>
        private UIRoot root;

        [Fact]
        public void ClickCountGrowsForClosePressesAndControlRaisesOneDoubleClickPerPair()
        {
            this.Start();
            Control control = new Control();
            this.Show(control);
            List<int> clickCounts = new List<int>();
            int doubleClicks = 0;
            control.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler((s, e) => clickCounts.Add(e.ClickCount)));
            control.MouseDoubleClick += (s, e) => doubleClicks++;
            List<int> doubleClicksAfterPress = new List<int>();

            // The pointer stays at the centre for all four presses, and each press follows the
            // last after one short Click cycle, so every press counts as close to the one before.
            this.Point(0.5f, 0.5f);
            for (int i = 0; i < 4; i++)
            {
                this.Click(100);
                // The running total is recorded after each press, so the test can see which press
                // added how many double-clicks.
                doubleClicksAfterPress.Add(doubleClicks);
            }

            // 2 and 3 give one double-click each, 4 gives two.
            Assert.Equal(new[] { 1, 2, 3, 4 }, clickCounts);
            Assert.Equal(new[] { 0, 1, 2, 4 }, doubleClicksAfterPress);

            // A press too late, then one too far away, starts counting again.
            this.root.UpdateInput(600);
            // After the 600 pause this press counts as 1 again.
            this.Click(100);
            // On the 800-wide viewport, 0.1 of the width moves the pointer 80 units from the last
            // press, so this press also counts as 1.
            this.Point(0.6f, 0.5f);
            this.Click(100);
            Assert.Equal(new[] { 1, 2, 3, 4, 1, 1 }, clickCounts);
            // The total stays at 4, so neither restarted press raised a double-click.
            Assert.Equal(4, doubleClicks);
        }

        [Fact]
        public void TouchGoesToTheCapturingElementAndAHandledPreviewStopsTheTouchEvent()
        {
            this.Start();
            // Two 400-wide children fill the 800-wide viewport side by side, so x 0.25 (200) lands
            // on left and x 0.75 (600) lands on right.
            Control left = new Control { Width = 400 };
            Control right = new Control { Width = 400 };
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(left);
            panel.Children.Add(right);
            this.Show(panel);
            List<string> log = new List<string>();
            foreach (Control control in new[] { left, right })
            {
                string name = control == left ? "left" : "right";
                control.AddHandler(Touch.PreviewTouchDownEvent, new TouchEventHandler((s, e) => log.Add("preview down " + name)));
                control.AddHandler(Touch.TouchDownEvent, new TouchEventHandler((s, e) => log.Add("down " + name)));
                control.AddHandler(Touch.TouchMoveEvent, new TouchEventHandler((s, e) => log.Add("move " + name)));
                control.AddHandler(Touch.TouchUpEvent, new TouchEventHandler((s, e) => log.Add("up " + name)));
            }

            // This handler is added after the logging one for the same event. It captures the
            // touch so that later touch events over right still go to left.
            left.AddHandler(Touch.TouchDownEvent, new TouchEventHandler((s, e) => left.CaptureTouch()));
            // Releasing on up means no capture is left, which the test checks after the finger
            // lifts.
            left.AddHandler(Touch.TouchUpEvent, new TouchEventHandler((s, e) => left.ReleaseTouchCapture()));

            this.Finger(TouchAction.DOWN, 0.25f);
            Assert.True(left.IsTouchCaptured);
            // The move and the up happen over right, yet the log shows only left entries, because
            // left holds the capture.
            this.Finger(TouchAction.MOVE, 0.75f);
            this.Finger(TouchAction.UP, 0.75f);
            this.Untouch();
            Assert.False(left.IsTouchCaptured);
            Assert.Null(InputManager.Current.TouchDevice.Captured);
            Assert.Equal(new[] { "preview down left", "down left", "move left", "up left" }, log);

            // The preview tunnels from the panel, which takes it before the child sees it.
            log.Clear();
            panel.AddHandler(Touch.PreviewTouchDownEvent, new TouchEventHandler((s, e) =>
            {
                log.Add("panel takes it");
                e.Handled = true;
            }));
            // The down lands on right, but the log gets only the panel entry: neither right's
            // preview handler nor its down handler runs.
            this.Finger(TouchAction.DOWN, 0.75f);
            Assert.Equal(new[] { "panel takes it" }, log);
        }

        [Fact]
        public void GestureRaisesPreviewThenTouchGestureAtTheScaledPosition()
        {
            this.Start();
            Control control = new Control();
            this.Show(control);
            List<string> log = new List<string>();
            PointF position = default(PointF);
            control.AddHandler(Touch.PreviewTouchGestureEvent, new TouchGestureEventHandler((s, e) => log.Add("preview " + e.GestureType)));
            control.AddHandler(Touch.TouchGestureEvent, new TouchGestureEventHandler((s, e) =>
            {
                log.Add("gesture " + e.GestureType);
                position = e.GetPosition();
                Assert.True(new TouchGesture(TouchGestures.Tap).Matches(e));
                Assert.False(new TouchGesture(TouchGestures.Hold).Matches(e));
            }));

            // The gesture is written straight into the device's touch state at (0.1, 0.5).
            TouchStateBase touch = this.device.TouchState;
            touch.NormalizedX = 0.1f;
            touch.NormalizedY = 0.5f;
            touch.HasGesture = true;
            touch.Gesture = TouchGestures.Tap;
            this.root.UpdateInput(16);
            // HasGesture is cleared before the next update, so the tap is delivered once and the
            // log holds exactly one preview/gesture pair.
            touch.HasGesture = false;
            this.root.UpdateInput(16);

            Assert.Equal(new[] { "preview Tap", "gesture Tap" }, log);
            // (0.1, 0.5) on the 800x600 viewport.
            Assert.Equal(80f, position.X, 3);
            Assert.Equal(300f, position.Y, 3);
        }

        [Fact]
        public void TabAndShiftTabMoveFocusByTabIndexThenTreeOrder()
        {
            this.Start();
            // The tree order is second, first, skipped, last. TabIndex puts first before second,
            // last has no index and comes after them, and skipped is not a tab stop.
            Control second = new Control { TabIndex = 2 };
            Control first = new Control { TabIndex = 1 };
            Control skipped = new Control { TabIndex = 0, IsTabStop = false };
            Control last = new Control();
            StackPanel panel = new StackPanel();
            foreach (Control control in new[] { second, first, skipped, last })
            {
                panel.Children.Add(control);
            }

            this.Show(panel);
            List<string> focusLog = new List<string>();
            first.GotFocus += (s, e) => focusLog.Add("got first");
            first.LostFocus += (s, e) => focusLog.Add("lost first");

            List<UIElement> focused = new List<UIElement>();
            for (int i = 0; i < 4; i++)
            {
                TestSetup.Key(this.root, KeyCode.Tab);
                focused.Add(InputManager.Current.FocusedElement);
            }

            Assert.Equal(new UIElement[] { first, second, last, first }, focused);
            // Each of the four focus moves plays the FocusChanged sound once.
            Assert.Equal(4, ((StandInEngine)Engine.Instance).StandInAudioDevice.Played.Count(t => t == Media.SoundType.FocusChanged));
            Assert.True(first.IsFocused);
            Assert.False(last.IsFocused);

            ((StandInKeyboardState)this.device.KeyboardState).PressedKeys.Add(KeyCode.LeftShift);
            TestSetup.Key(this.root, KeyCode.Tab);
            Assert.Same(last, InputManager.Current.FocusedElement);
            TestSetup.Key(this.root, KeyCode.Tab);
            Assert.Same(second, InputManager.Current.FocusedElement);
            // First gains focus on the first Tab, loses it on the second, gains it again on the
            // fourth and loses it on the first Shift+Tab.
            Assert.Equal(new[] { "got first", "lost first", "got first", "lost first" }, focusLog);

            // While the message box shows, Tab stays among its own tab stops.
            ((StandInKeyboardState)this.device.KeyboardState).PressedKeys.Clear();
            MessageBox.Instance.Show("Text", "Caption", null);
            Window box = MessageBox.Instance.GetWindow(this.root);
            for (int i = 0; i < 3; i++)
            {
                TestSetup.Key(this.root, KeyCode.Tab);
                UIElement element = InputManager.Current.FocusedElement;
                // Walks up from the focused element to check that the message box window is one of
                // its ancestors.
                while (element != null && element != box)
                {
                    element = element.Parent;
                }

                Assert.Same(box, element);
            }
        }

        [Fact]
        public void TabSkipsTheScrollViewersAndScrollPartsOfAListATextBoxASliderAndAPage()
        {
            this.Start();
            ListBox list = new ListBox { ItemsSource = new List<string> { "a" } };
            TextBox box = new TextBox();
            Slider slider = new Slider();
            // The button's height of 300 is what makes the panel taller than the 200-high page.
            Button button = new Button { Height = 300 };
            StackPanel panel = new StackPanel();
            foreach (Control control in new Control[] { list, box, slider, button })
            {
                panel.Children.Add(control);
            }

            // The page's scroll bar shows, as the panel is taller than the page.
            this.Show(new ScrollViewer { Content = panel, Height = 200 });
            List<UIElement> focused = new List<UIElement>();
            for (int i = 0; i < 5; i++)
            {
                TestSetup.Key(this.root, KeyCode.Tab);
                focused.Add(InputManager.Current.FocusedElement);
            }

            // Five Tabs visit only the list, its one item container, the text box, the slider and
            // the button, and land on none of the scroll viewers or scroll bars around them.
            Assert.Equal(new UIElement[] { list, list.ItemsHost.Children[0], box, slider, button }, focused);
        }

        [Fact]
        public void DPadMovesFocusToTheGamepadHelpTabIndexAndShowsTheHelpTarget()
        {
            this.Start();
            Control first = new Control { TabIndex = 1 };
            Control second = new Control { TabIndex = 2 };
            // The help control starts collapsed and is not a tab stop, so it is reached only
            // through the gamepad help target.
            Control help = new Control { IsTabStop = false, Visibility = Visibility.Collapsed };
            StackPanel panel = new StackPanel();
            foreach (Control control in new[] { first, second, help })
            {
                panel.Children.Add(control);
            }

            this.Show(panel);
            // The value 2 is second's TabIndex, so a down press on first moves focus to second.
            GamepadHelp.SetTabIndexDown(first, 2);
            GamepadHelp.SetTarget(second, help);
            first.Focus();

            // A DPad y of -1 acts as down here, since focus goes to the TabIndexDown element.
            this.DPad(0, -1);
            Assert.Same(second, InputManager.Current.FocusedElement);
            // The mouse-over element follows the focus. The help target of the newly focused
            // element becomes visible.
            Assert.Same(second, InputManager.Current.MouseDevice.MouseOverElement);
            Assert.Equal(Visibility.Visible, help.Visibility);

            // No TabIndexUp is set (-1), so up keeps the focus.
            this.DPad(0, 1);
            Assert.Same(second, InputManager.Current.FocusedElement);
        }

        [Fact]
        public void AHeldKeyRepeatsAfterTheDelayAtTheIntervalUntilReleased()
        {
            this.Start();
            Control control = new Control();
            this.Show(control);
            control.Focus();
            List<string> log = new List<string>();
            control.KeyDown += (s, e) =>
            {
                log.Add("down " + e.Key);
                ((KeyInputListener)e.Source).EnableRepeat(400, 25);
            };
            control.KeyUp += (s, e) => log.Add("up " + e.Key);
            HashSet<KeyCode> keys = ((StandInKeyboardState)this.device.KeyboardState).PressedKeys;

            keys.Add(KeyCode.A);
            // The press is seen in this update and logs the first down.
            this.root.UpdateInput(10);
            Assert.Single(log);
            this.root.UpdateInput(399);
            Assert.Single(log);
            // The 399 and 1 updates add up to the 400 delay, so this update repeats once; the 25
            // update repeats again, and the 10 update adds nothing.
            this.root.UpdateInput(1);
            this.root.UpdateInput(25);
            this.root.UpdateInput(10);
            Assert.Equal(3, log.Count);
            keys.Remove(KeyCode.A);
            this.root.UpdateInput(10);
            keys.Add(KeyCode.A);
            // The key is pressed again in a single 500 update, which logs only one down, because
            // the delay starts again from the new press.
            this.root.UpdateInput(500);
            Assert.Equal(new[] { "down A", "down A", "down A", "up A", "down A" }, log);
        }

        private void Start()
        {
            StandInEngine engine = TestSetup.Engine();
            this.device = (StandInInputDevice)engine.InputDevice;
            this.root = new UIRoot();
        }

        /// <summary>
        /// Lays out with zero elapsed time so that the elements are arranged before any input is
        /// sent to them.
        /// </summary>
        private void Show(UIElement content)
        {
            this.root.Content = content;
            this.root.UpdateLayout(0);
        }

        /// <summary>
        /// Coordinates are normalized from 0 to 1 and scaled to the viewport. The update lets the
        /// move be seen before any press.
        /// </summary>
        private void Point(float x, float y)
        {
            this.device.MouseState.NormalizedX = x;
            this.device.MouseState.NormalizedY = y;
            this.root.UpdateInput(10);
        }

        /// <summary>
        /// The button is held for the given pause and then released for 10, so each call makes
        /// exactly one press and one release.
        /// </summary>
        private void Click(double pause)
        {
            this.device.MouseState.IsLeftButtonPressed = true;
            this.root.UpdateInput(pause);
            this.device.MouseState.IsLeftButtonPressed = false;
            this.root.UpdateInput(10);
        }

        /// <summary>
        /// The finger always stays at mid height; only x and the action change between calls.
        /// </summary>
        private void Finger(TouchAction action, float x)
        {
            TouchStateBase touch = this.device.TouchState;
            touch.IsTouched = true;
            touch.Action = action;
            touch.NormalizedX = x;
            touch.NormalizedY = 0.5f;
            this.root.UpdateInput(16);
        }

        private void Untouch()
        {
            this.device.TouchState.IsTouched = false;
            this.root.UpdateInput(16);
        }

        /// <summary>
        /// One update with the direction and one with zero, so each call counts as a single press.
        /// </summary>
        private void DPad(float x, float y)
        {
            this.device.GamepadState.DPad = new PointF(x, y);
            this.root.UpdateInput(10);
            this.device.GamepadState.DPad = default(PointF);
            this.root.UpdateInput(10);
        }
    }
}
