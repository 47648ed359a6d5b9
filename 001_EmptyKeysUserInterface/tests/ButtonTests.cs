/*
 * Drives real controls through an 800x600 UIRoot by changing the StandInEngine's mouse and
 * keyboard state and then running one input-and-layout frame. PointerHost owns the root and a
 * Canvas that fills it. It places elements at absolute positions and turns pixel coordinates into
 * the normalized mouse position. Each ButtonTests case builds a fresh engine and host. It then
 * checks pressing, clicking, toggling, grouping, repeating and tooltip timing through the same
 * frame loop that a running program uses.
 */
using System;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    /// <summary>
    /// A root on an 800x600 stand-in engine showing elements on a canvas, driven by the stand-in mouse.
    /// </summary>
    internal sealed class PointerHost
    {
        private readonly StandInEngine engine;
        /// <summary>
        /// Shared with the engine's input device, so writing to it here is what the next
        /// UpdateInput reads.
        /// </summary>
        private readonly StandInMouseState mouse;

        /// <summary>
        /// Runs one frame at the end, so the empty canvas is already laid out before anything is
        /// added.
        /// </summary>
        public PointerHost(StandInEngine engine)
        {
            this.engine = engine;
            // The cast needs the engine's mouse state to be a StandInMouseState; any other type
            // throws InvalidCastException here.
            this.mouse = (StandInMouseState)engine.InputDevice.MouseState;
            this.Canvas = new Canvas();
            this.Root = new UIRoot(800, 600) { Content = this.Canvas };
            this.Frame();
        }

        public UIRoot Root { get; }

        public Canvas Canvas { get; }

        /// <summary>
        /// Sets the size and the Canvas offsets before adding the element, so the frame that
        /// follows arranges it at its final box and hit tests can use it at once.
        /// </summary>
        public T Add<T>(T element, float x, float y, float width, float height) where T : UIElement
        {
            element.Width = width;
            element.Height = height;
            Canvas.SetLeft(element, x);
            Canvas.SetTop(element, y);
            this.Canvas.Children.Add(element);
            this.Frame();
            return element;
        }

        /// <summary>
        /// Input runs before layout with the same 16 ms step, so a state change made before the
        /// call is seen and its visual effects are laid out within one frame.
        /// </summary>
        public void Frame()
        {
            this.Root.UpdateInput(16);
            this.Root.UpdateLayout(16);
        }

        /// <summary>
        /// Coordinates are in root units and are divided by the 800x600 size: (400, 300) becomes
        /// (0.5, 0.5).
        /// </summary>
        public void Move(float x, float y)
        {
            this.mouse.NormalizedX = x / 800f;
            this.mouse.NormalizedY = y / 600f;
            this.Frame();
        }

        public void Press(bool down)
        {
            this.mouse.IsLeftButtonPressed = down;
            this.Frame();
        }

        /// <summary>
        /// Each of the three steps runs its own frame, so the control sees move, press and release
        /// as separate events.
        /// </summary>
        public void Click(float x, float y)
        {
            this.Move(x, y);
            this.Press(true);
            this.Press(false);
        }
    }

    /// <summary>
    /// Button, ToggleButton, CheckBox, RadioButton and RepeatButton.
    /// </summary>
    public class ButtonTests
    {
        [Fact]
        public void ButtonClicksOnReleaseOverItOrOnEnter()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var command = new TestCommand();
            var button = host.Add(new Button { Content = "OK", Command = command, CommandParameter = "p" }, 10, 10, 100, 30);
            int clicks = 0;
            button.Click += (s, e) => clicks++;

            // (50, 20) lies inside the button's box from (10, 10) to (110, 40).
            host.Move(50, 20);
            host.Press(true);
            Assert.True(button.IsPressed);
            host.Press(false);
            Assert.False(button.IsPressed);
            Assert.Equal(1, clicks);
            Assert.Equal("p", Assert.Single(command.Executed));

            // Released elsewhere: no click.
            host.Press(true);
            host.Move(300, 300);
            host.Press(false);
            Assert.Equal(1, clicks);

            // Enter on the focused button clicks; a disabled button ignores the mouse.
            button.Focus();
            ((StandInKeyboardState)engine.InputDevice.KeyboardState).PressedKeys.Add(KeyCode.Enter);
            host.Frame();
            Assert.Equal(2, clicks);
            ((StandInKeyboardState)engine.InputDevice.KeyboardState).PressedKeys.Clear();
            button.IsEnabled = false;
            host.Click(50, 20);
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void CheckBoxCyclesTwoOrThreeStates()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var box = host.Add(new CheckBox { Content = "x" }, 10, 10, 100, 20);
            string events = "";
            box.Checked += (s, e) => events += "C";
            box.Unchecked += (s, e) => events += "U";
            box.Indeterminate += (s, e) => events += "I";

            // (20, 20) is inside the box from (10, 10) to (110, 30).
            host.Click(20, 20);
            Assert.True(box.IsChecked);
            host.Click(20, 20);
            Assert.False(box.IsChecked);

            // Starting from unchecked, three-state clicking goes to checked, then indeterminate,
            // then back to unchecked, which adds "CIU" to the "CU" from the two-state clicks.
            box.IsThreeState = true;
            host.Click(20, 20);
            host.Click(20, 20);
            Assert.Null(box.IsChecked);
            host.Click(20, 20);
            Assert.False(box.IsChecked);
            Assert.Equal("CUCIU", events);

            // Moving onto the box played its hover sound.
            Assert.Contains(SoundType.CheckBoxHover, engine.StandInAudioDevice.Played);
        }

        [Fact]
        public void RadioButtonUnchecksItsGroupBeforeChecked()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var a = host.Add(new RadioButton { GroupName = "g" }, 0, 0, 50, 20);
            var b = host.Add(new RadioButton { GroupName = "g" }, 0, 30, 50, 20);
            // Belongs to group "h", so checking a or b must leave it checked.
            var other = host.Add(new RadioButton { GroupName = "h", IsChecked = true }, 0, 60, 50, 20);
            bool? aWhenBChecked = null;
            // Records a's state at the moment b raises Checked, which shows whether a was already
            // unchecked by then.
            b.Checked += (s, e) => aWhenBChecked = a.IsChecked;

            // (10, 10) hits a and (10, 40) hits b, which sits 30 units lower.
            host.Click(10, 10);
            Assert.True(a.IsChecked);
            host.Click(10, 40);
            Assert.False(aWhenBChecked);
            Assert.True(b.IsChecked);
            Assert.True(other.IsChecked);

            // A click never unchecks.
            host.Click(10, 40);
            Assert.True(b.IsChecked);
        }

        [Fact]
        public void RepeatButtonRepeatsClicksWhileHeld()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var repeat = host.Add(new RepeatButton(), 0, 0, 50, 20);
            var plain = host.Add(new Button(), 0, 50, 50, 20);
            int repeats = 0;
            int plainClicks = 0;
            repeat.Click += (s, e) => repeats++;
            plain.Click += (s, e) => plainClicks++;

            host.Move(10, 10);
            // Pressing also gives the repeat button focus, which is checked on the next line.
            host.Press(true);
            Assert.True(repeat.IsFocused);
            // Ten more 16 ms frames held down over the button.
            for (int i = 0; i < 10; i++)
            {
                host.Frame();
            }

            host.Press(false);
            // Only a lower bound is asserted, so the exact repeat interval may vary without
            // breaking this check.
            Assert.True(repeats > 3);

            // A plain button held as long clicks once.
            host.Move(10, 60);
            host.Press(true);
            for (int i = 0; i < 10; i++)
            {
                host.Frame();
            }

            host.Press(false);
            Assert.Equal(1, plainClicks);
        }

        [Fact]
        public void ToolTipOpensAfterHoverAndClosesOnLeave()
        {
            var engine = TestSetup.Engine();
            var host = new PointerHost(engine);
            var button = host.Add(new Button(), 10, 10, 100, 30);
            var tip = new ToolTip { Content = "tip" };
            ToolTipService.SetToolTip(button, tip);

            // Moves onto the button and waits one frame to show that hovering alone does not open
            // the tooltip at once.
            host.Move(50, 20);
            host.Frame();
            Assert.False(tip.IsOpen);
            // About 40 more 16 ms frames of hovering.
            for (int i = 0; i < 40; i++)
            {
                host.Frame();
            }

            Assert.True(tip.IsOpen);
            // The tooltip is shown through the static UIRoot.PopupWindow, so it is read from there
            // and not from host.Root.
            Assert.Same(tip, UIRoot.PopupWindow.Content);
            Assert.Same(button, tip.PlacementTarget);
            Assert.Equal(Visibility.Visible, UIRoot.PopupWindow.Visibility);

            // A single move off the button closes the tooltip and collapses the popup within that
            // move's frame.
            host.Move(300, 300);
            Assert.False(tip.IsOpen);
            Assert.Equal(Visibility.Collapsed, UIRoot.PopupWindow.Visibility);
        }
    }
}
