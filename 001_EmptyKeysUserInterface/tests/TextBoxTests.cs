using System.Collections.Generic;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Mvvm;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class TextBoxTests
    {
        /// <summary>
        /// Set by Show and used by every helper. They are replaced each time Show runs.
        /// </summary>
        private StandInEngine engine;
        private StandInInputDevice device;
        private StandInClipboard clipboard;
        private UIRoot root;

        [Fact]
        public void TypingEditsTheFocusedBoxAndCopyCutPasteUseTheClipboard()
        {
            TextBox box = this.Show<TextBox>();
            this.Type(KeyCode.A, KeyCode.B, KeyCode.C);
            // Without Shift held, letter keys type lowercase.
            Assert.Equal("abc", box.Text);
            this.Type(KeyCode.Backspace);
            Assert.Equal("ab", box.Text);

            // Ctrl+A then a key replaces everything.
            this.Chord(KeyCode.LeftControl, KeyCode.A);
            this.Type(KeyCode.X);
            Assert.Equal("x", box.Text);

            this.Type(KeyCode.Y);
            this.Chord(KeyCode.LeftControl, KeyCode.A);
            this.Chord(KeyCode.LeftControl, KeyCode.C);
            // Copy writes the selected text to the clipboard service that Show registered.
            Assert.Equal("xy", this.clipboard.GetText());
            this.Chord(KeyCode.LeftControl, KeyCode.X);
            Assert.Equal(string.Empty, box.Text);
            this.Chord(KeyCode.LeftControl, KeyCode.V);
            this.Chord(KeyCode.LeftControl, KeyCode.V);
            // Cut leaves the box empty, and each paste inserts "xy" at the caret, giving "xyxy".
            Assert.Equal("xyxy", box.Text);
        }

        [Fact]
        public void MaxLengthCutsTextDropsTypingAndCutsPaste()
        {
            TextBox box = this.Show<TextBox>();
            box.MaxLength = 4;
            box.Text = "abcdef";
            // Text set from code is cut to the first MaxLength characters.
            Assert.Equal("abcd", box.Text);

            // At the limit typing is dropped, and not stored for undo.
            this.Type(KeyCode.End, KeyCode.E);
            Assert.Equal("abcd", box.Text);
            this.Type(KeyCode.Backspace, KeyCode.Backspace);
            this.clipboard.SetText("xyz");
            this.Chord(KeyCode.LeftControl, KeyCode.V);
            // Two backspaces leave "ab", so only 2 of the 4 places are free and the pasted "xyz"
            // is cut to "xy".
            Assert.Equal("abxy", box.Text);
            this.Chord(KeyCode.LeftControl, KeyCode.Z);
            // The paste is undone as a single step.
            Assert.Equal("ab", box.Text);

            // A numeric box takes digits, and a minus only at the start.
            NumericTextBox numeric = this.Show<NumericTextBox>();
            this.Type(KeyCode.OemMinus, KeyCode.D1, KeyCode.A, KeyCode.OemMinus, KeyCode.Keypad2);
            // Trace: the first minus is accepted at the start, D1 types 1, A is rejected, the
            // second minus is rejected because it is not at the start, and Keypad2 types 2.
            Assert.Equal("-12", numeric.Text);
        }

        [Fact]
        public void UndoAndRedoRestoreTextAndCaret()
        {
            TextBox box = this.Show<TextBox>();
            this.Type(KeyCode.A, KeyCode.B, KeyCode.C);
            this.Chord(KeyCode.LeftControl, KeyCode.Z);
            // Each typed key is a separate undo step here, so one undo removes only the c.
            Assert.Equal("ab", box.Text);
            this.Chord(KeyCode.LeftControl, KeyCode.Y);
            Assert.Equal("abc", box.Text);

            this.Type(KeyCode.Home, KeyCode.Right, KeyCode.Delete);
            Assert.Equal("ac", box.Text);
            this.Chord(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal("abc", box.Text);
            // Home then Right put the caret at 1 and Delete removes the b. Undo restores the b and
            // puts the caret back at 1.
            Assert.Equal(1, box.TextEditor.CaretIndex);

            // A new edit drops the redo history.
            this.Type(KeyCode.D);
            this.Chord(KeyCode.LeftControl, KeyCode.Y);
            // D is typed at caret 1, and the following redo changes nothing.
            Assert.Equal("adbc", box.Text);

            // Text set from code clears the history.
            box.Text = "new";
            this.Chord(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal("new", box.Text);
        }

        [Fact]
        public void UndoLimitDropsTheOldestAndDisablingUndoClearsTheHistory()
        {
            TextBox box = this.Show<TextBox>();
            box.UndoLimit = 2;
            this.Type(KeyCode.A, KeyCode.B, KeyCode.C);
            for (int i = 0; i < 3; i++)
            {
                this.Chord(KeyCode.LeftControl, KeyCode.Z);
            }

            // With a limit of 2, only the steps for b and c are kept, so the third undo has
            // nothing left to take back.
            Assert.Equal("a", box.Text);

            this.Type(KeyCode.End, KeyCode.D);
            box.IsUndoEnabled = false;
            // Turning undo off and on again clears the history, so the next undo leaves "ad".
            box.IsUndoEnabled = true;
            this.Chord(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal("ad", box.Text);
        }

        [Fact]
        public void AClickPlacesTheCaretADragSelectsAndADoubleClickSelectsAll()
        {
            TextBox box = this.Show<TextBox>();
            box.Text = "abcdef";
            float charWidth = box.Font.MeasureString("a", 1, 1).Width;
            float left = box.ScrollViewer.VisualPosition.X;

            // The caret goes before the character whose right edge passes x.
            this.MouseTo(left + (charWidth * 1.5f));
            this.Press(true);
            this.Press(false);
            // A click 1.5 characters in lands past the right edge of the a, which puts the caret
            // at 1.
            Assert.Equal(1, box.TextEditor.CaretIndex);

            // A 600 ms pause, so the next press does not count as a second click.
            this.UpdateInput(600);
            this.MouseTo(left + (charWidth * 4.5f));
            this.Press(true);
            this.MouseTo(left + (charWidth * 1.5f));
            this.Press(false);
            // Pressing at 4.5 characters and releasing at 1.5 selects from index 1 to 4, even
            // though the drag went right to left.
            Assert.Equal("bcd", box.SelectedText);

            // A double-click selects all.
            this.UpdateInput(600);
            this.Press(true);
            this.Press(false);
            this.Press(true);
            this.Press(false);
            // Two press-and-release pairs 10 ms apart at the same point count as a double-click.
            Assert.Equal("abcdef", box.SelectedText);

            // The view scrolls to keep the caret at the end of a long text in sight.
            box.Text = new string('a', 50);
            this.root.UpdateLayout(0);
            this.Type(KeyCode.End);
            // After End, the caret's position minus the scroll offset lies inside the viewport.
            Assert.InRange((50 * charWidth) - box.HorizontalOffset, 1, box.ViewportWidth);
        }

        [Fact]
        public void PasswordBoxMasksTextAndCopiesTheMask()
        {
            PasswordBox box = this.Show<PasswordBox>();
            this.Type(KeyCode.A, KeyCode.B, KeyCode.C);
            Assert.Equal("abc", box.Password);
            Assert.Equal("abc", box.Text);
            // Password and Text both hold the real text, and FakeText has one asterisk per
            // character.
            Assert.Equal("***", box.FakeText);

            this.Chord(KeyCode.LeftControl, KeyCode.A);
            this.Chord(KeyCode.LeftControl, KeyCode.C);
            // Copy takes the mask, not the password.
            Assert.Equal("***", this.clipboard.GetText());

            box.Password = "xy";
            Assert.Equal("xy", box.Text);
            // Setting Password from code updates both Text and the mask.
            Assert.Equal("**", box.FakeText);
        }

        [Fact]
        public void GamepadAAsksTheDeviceKeyboardAndItsAnswerBecomesTheText()
        {
            TextBox box = this.Show<TextBox>();
            box.MaxLength = 5;
            this.Type(KeyCode.A);
            this.device.GamepadState.IsAButtonPressed = true;
            this.UpdateInput(10);
            this.device.GamepadState.IsAButtonPressed = false;
            this.UpdateInput(10);
            Assert.Equal("a", this.device.VirtualKeyboardText);
            // A press and release of the gamepad A button opens the device keyboard with the
            // current text and the MaxLength.
            Assert.Equal(5, this.device.VirtualKeyboardMaxLength);

            this.device.AnswerVirtualKeyboard("xyz");
            Assert.Equal("xyz", box.Text);
            Assert.Equal(0, box.TextEditor.SelectionLength);
            this.Chord(KeyCode.LeftControl, KeyCode.Z);
            // The answer replaces the text with no selection, and it is not undoable.
            Assert.Equal("xyz", box.Text);
        }

        [Fact]
        public void VirtualKeyboardKeysTypeIntoTheFocusedBoxWithShiftAndModes()
        {
            TextBox box = this.Show<TextBox>();
            VirtualKeyboard keyboard = new VirtualKeyboard();
            this.root.VirtualKeyboard = keyboard;

            // Touch on the box shows the keyboard; losing focus hides it.
            this.device.TouchState.IsTouched = true;
            this.device.TouchState.Action = TouchAction.DOWN;
            // 0.01 of the 800x600 viewport is pixel (8, 6), which lies inside the box at the top
            // left.
            this.device.TouchState.NormalizedX = 0.01f;
            this.device.TouchState.NormalizedY = 0.01f;
            this.UpdateInput(16);
            this.device.TouchState.IsTouched = false;
            this.UpdateInput(16);
            Assert.Equal(Visibility.Visible, keyboard.Visibility);
            // Lays out the shown keyboard so its keys have positions before they are clicked.
            this.root.UpdateLayout(0);

            // Shift shows and types the next key shifted.
            this.ClickKey(keyboard, "q");
            this.ClickKey(keyboard, "Shift");
            this.ClickKey(keyboard, "W");
            this.ClickKey(keyboard, "123");
            this.ClickKey(keyboard, "1");
            this.ClickKey(keyboard, "!");
            this.ClickKey(keyboard, "Back");
            // Trace: q is typed, then Shift makes the keys show uppercase so W can be found and
            // typed. 123 switches to the number keys, 1 and ! are typed, and Back removes the !.
            Assert.Equal("qW1", box.Text);
            // Clicking the keyboard's buttons does not take focus away from the box.
            Assert.Same(box, InputManager.Current.FocusedElement);

            InputManager.Current.ClearFocus();
            Assert.Equal(Visibility.Collapsed, keyboard.Visibility);
        }

        [Fact]
        public void ScrollingToTheCaretIsClampedAgainstTheExtentOfTheNewText()
        {
            TextBox box = this.Show<TextBox>();
            for (int i = 0; i < 30; i++)
            {
                this.Type(KeyCode.A);
                this.root.UpdateLayout(10);
            }

            // The caret at the end of the text asks for more than the last full viewport.
            Assert.Equal(box.ExtentWidth - box.ViewportWidth, box.HorizontalOffset);

            box.Text = new string('b', 50);
            this.Type(KeyCode.End);
            this.root.UpdateLayout(10);
            // The clamp uses the extent of the new, longer text.
            Assert.Equal(box.ExtentWidth - box.ViewportWidth, box.HorizontalOffset);
        }

        [Fact]
        public void OpacityAppliesOnceAndTheCaretBlinks()
        {
            TextBox box = this.Show<TextBox>();
            box.Text = "ab";
            box.Opacity = 0.5f;
            this.root.UpdateLayout(0);
            this.engine.StandInRenderer.Calls.Clear();
            this.root.Draw(16);
            var text = this.engine.StandInRenderer.Calls.First(c => c.Text == "ab");
            // 0.5 of 255 is about 127. If the opacity were applied twice, the alpha would be about
            // 64.
            Assert.InRange(text.Color.A, 126, 128);

            // The 1 pixel caret of the focused box shows for 30 of every 61 frames.
            int caretFrames = 0;
            // Counts width-1 draws over 61 frames of 16 ms each.
            for (int i = 0; i < 61; i++)
            {
                this.engine.StandInRenderer.Calls.Clear();
                this.root.Draw(16);
                caretFrames += this.engine.StandInRenderer.Calls.Count(c => c.Kind == RenderCallKind.Draw && c.Size.Width == 1);
            }

            Assert.Equal(30, caretFrames);
        }

        [Fact]
        public void TextAndCaretKeepTheBoxPadding()
        {
            TextBox box = this.Show<TextBox>();
            box.Text = "ab";
            this.Type(KeyCode.End);
            this.root.UpdateLayout(0);
            this.engine.StandInRenderer.Calls.Clear();
            this.root.Draw(16);
            var text = this.engine.StandInRenderer.Calls.First(c => c.Text == "ab");
            var caret = this.engine.StandInRenderer.Calls.First(c => c.Kind == RenderCallKind.Draw && c.Size.Width == 1);
            // The text starts at the scroll viewer's left edge plus the box's left padding.
            Assert.Equal(box.ScrollViewer.VisualPosition.X + box.Padding.Left, text.Position.X);
            // With the caret at the end, it is drawn exactly the width of "ab" to the right of the
            // text.
            Assert.Equal(text.Position.X + box.Font.MeasureString("ab", 1, 1).Width, caret.Position.X);
        }

        [Fact]
        public void SelectionOfScrolledTextIsDrawnUnderItsCharacters()
        {
            TextBox box = this.Show<TextBox>();
            box.Text = new string('a', 50);
            this.root.UpdateLayout(0);
            this.Type(KeyCode.End);
            this.Chord(KeyCode.LeftShift, KeyCode.Left);
            this.Chord(KeyCode.LeftShift, KeyCode.Left);
            var (selection, caret, text) = this.DrawBox();
            Assert.Equal(caret.Position.X, selection.Position.X);
            // Two Shift+Left presses from the end select the last two characters. The caret is
            // then at the selection's left edge, and the highlight is two characters wide.
            Assert.Equal(2 * box.Font.MeasureString("a", 1, 1).Width, selection.Size.Width);

            // All selected, the highlight covers just the visible text.
            this.Chord(KeyCode.LeftControl, KeyCode.A);
            (selection, caret, text) = this.DrawBox();
            // With the scrolled text fully selected, the highlight matches the text's clip
            // rectangle rather than the full text width.
            Assert.Equal(text.Clip.Value.X, selection.Position.X);
            Assert.Equal(text.Clip.Value.Width, selection.Size.Width);
        }

        [Fact]
        public void AClickInRightAlignedTextPlacesTheCaretAsTheTextDoes()
        {
            TextBox box = this.Show<TextBox>();
            box.TextAlignment = TextAlignment.Right;
            float left = box.ScrollViewer.VisualPosition.X;

            // Stand-in characters are all as wide, but a line break has no width; the long text
            // is wider than the view and ends at the right of its extent.
            var cases = new[] { ("abc\n", 179f, "abxc\n"), ("abcdefghijabcdefghijabcdefghij", 99f, "abcdefghijxabcdefghijabcdefghij") };
            foreach (var (text, x, typed) in cases)
            {
                box.Text = text;
                this.root.UpdateLayout(0);
                this.Type(KeyCode.Home);
                // Home resets the caret, and the pause keeps the click from counting as a
                // double-click.
                this.UpdateInput(600);
                this.MouseTo(left + x);
                this.Press(true);
                this.Press(false);
                float clicked = this.DrawBox().Caret.Position.X;
                this.Type(KeyCode.Left, KeyCode.Right);
                // Left then Right must bring the caret back to where the click drew it, so the
                // click and the keys agree on caret positions.
                Assert.Equal(clicked, this.DrawBox().Caret.Position.X);
                this.Type(KeyCode.X);
                Assert.Equal(typed, box.Text);
            }
        }

        /// <summary>
        /// Calling Show again within a test, as the numeric case does, replaces the engine, the
        /// device, the clipboard and the root. The box sits at the top left so that the pixel
        /// positions in MouseTo and in the touch test land on it.
        /// </summary>
        private T Show<T>() where T : TextBox, new()
        {
            this.engine = TestSetup.Engine();
            T box = new T();
            this.device = (StandInInputDevice)this.engine.InputDevice;
            this.clipboard = new StandInClipboard();
            // Copy, cut and paste go through this service, so the tests can read and set the
            // clipboard text.
            ServiceManager.Instance.AddService<IClipboardService>(this.clipboard);
            this.root = new UIRoot();
            box.Width = 200;
            box.Height = 30;
            box.HorizontalAlignment = HorizontalAlignment.Left;
            box.VerticalAlignment = VerticalAlignment.Top;
            this.root.Content = box;
            this.root.UpdateLayout(0);
            // Focus makes keyboard input go to the box.
            box.Focus();
            return box;
        }

        private (RenderCall Selection, RenderCall Caret, RenderCall Text) DrawBox()
        {
            this.root.UpdateLayout(0);
            this.engine.StandInRenderer.Calls.Clear();
            this.root.Draw(16);
            var draws = this.engine.StandInRenderer.Calls.Where(c => c.Kind == RenderCallKind.Draw).ToList();
            // Relies on the selection and caret being the last two Draw calls of the frame, and on
            // the box's text being the first DrawText call.
            return (draws[draws.Count - 2], draws[draws.Count - 1], this.engine.StandInRenderer.Calls.First(c => c.Kind == RenderCallKind.DrawText));
        }

        private void UpdateInput(double elapsed)
        {
            this.root.UpdateInput(elapsed);
        }

        /// <summary>
        /// Each key gets one 10 ms frame down and one up, so every key counts as a separate press.
        /// </summary>
        private void Type(params KeyCode[] keys)
        {
            HashSet<KeyCode> pressed = ((StandInKeyboardState)this.device.KeyboardState).PressedKeys;
            foreach (KeyCode key in keys)
            {
                pressed.Add(key);
                this.UpdateInput(10);
                pressed.Remove(key);
                this.UpdateInput(10);
            }
        }

        /// <summary>
        /// The modifier stays held across the key's down and up frames and is released in a frame
        /// of its own.
        /// </summary>
        private void Chord(KeyCode modifier, KeyCode key)
        {
            HashSet<KeyCode> pressed = ((StandInKeyboardState)this.device.KeyboardState).PressedKeys;
            pressed.Add(modifier);
            this.Type(key);
            pressed.Remove(modifier);
            this.UpdateInput(10);
        }

        private void MouseTo(float x)
        {
            // The stand-in viewport is 800x600 pixels; the box sits at the top left.
            this.device.MouseState.NormalizedX = x / 800;
            // 15 pixels is the vertical middle of the 30-pixel box.
            this.device.MouseState.NormalizedY = 15f / 600;
            this.UpdateInput(10);
        }

        private void Press(bool down)
        {
            this.device.MouseState.IsLeftButtonPressed = down;
            this.UpdateInput(10);
        }

        /// <summary>
        /// Finds the visible key button with this label in the keyboard template's grid. It pauses
        /// 600 ms at the key's centre so the click is not merged with the previous one, then
        /// presses and releases.
        /// </summary>
        private void ClickKey(VirtualKeyboard keyboard, string label)
        {
            this.root.UpdateLayout(0);
            Grid grid = (Grid)StyleHelper.FindNameInTemplateContent(keyboard, VirtualKeyboard.KeyGridName, keyboard.Template);
            Button key = Enumerable.Range(0, grid.Children.Count).Select(i => (Button)grid.Children[i])
                .First(k => k.Visibility == Visibility.Visible && (string)k.Content == label);
            PointF center = new PointF(key.VisualPosition.X + (key.RenderSize.Width / 2), key.VisualPosition.Y + (key.RenderSize.Height / 2));
            this.device.MouseState.NormalizedX = center.X / 800;
            this.device.MouseState.NormalizedY = center.Y / 600;
            this.UpdateInput(600);
            this.Press(true);
            this.Press(false);
        }
    }
}
