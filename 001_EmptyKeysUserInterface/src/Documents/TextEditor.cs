/*
 * Holds a text box's text in a StringBuilder, along with caret and selection indices, and edits it
 * in response to key presses. OnKeyDown sends each key to caret movement, deletion, copy, cut,
 * paste, undo, redo or character insertion. Most edits store a memento in the undo manager the
 * caller passes in, then raise TextContainerChanged so the owner can refresh. The owner element
 * supplies the read-only, enabled and max-length values, and when it is a TextBoxBase its font,
 * alignment and scroll viewer. Those are used to map between a pointer position and a caret index,
 * and from an index to a horizontal pixel offset.
 */
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Mvvm;
using EmptyKeys.UserInterface.Media;
using System;
using System.Text;

namespace EmptyKeys.UserInterface.Documents
{
    internal class TextEditor
    {
        /// <summary>
        /// The constructor stores the editor on its owner element through this attached property.
        /// </summary>
        private static readonly DependencyProperty TextEditorProperty =
                DependencyProperty.RegisterAttached("TextEditor", typeof(TextEditor), typeof(TextEditor), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The owner element. It supplies IsReadOnly, IsEnabled and MaxLength, and, when it is a
        /// TextBoxBase, the font and layout used for caret positioning.
        /// </summary>
        private UIElement uiScope;
        /// <summary>
        /// SetText replaces this builder outright; every other edit changes it in place.
        /// </summary>
        private StringBuilder textContainer;

        /// <summary>
        /// Raised after text edits and after caret moves from Left, Right, Home and End, but not by
        /// Select, SelectAll, copy, SetText, RemoveRange or AddText.
        /// </summary>
        internal event EventHandler TextContainerChanged;

        internal bool IsReadOnly
        {
            get
            {
                return uiScope != null && (bool)uiScope.GetValue(TextBoxBase.IsReadOnlyProperty);
            }
        }

        internal bool IsEnabled
        {
            get
            {
                return uiScope != null && (bool)uiScope.GetValue(UIElement.IsEnabledProperty);
            }
        }

        /// <summary>
        /// A value of 0 means no length limit; this is also the result when there is no owner
        /// element.
        /// </summary>
        internal int MaxLength
        {
            get
            {
                if (uiScope != null)
                {
                    return (int)uiScope.GetValue(EmptyKeys.UserInterface.Controls.TextBox.MaxLengthProperty);
                }

                return 0;
            }
        }

        /// <summary>
        /// A position between characters, from 0 before the first to the text length after the
        /// last; only the editor moves it.
        /// </summary>
        internal int CaretIndex { get; private set; }
        /// <summary>
        /// The selection is a start plus a length, kept apart from the caret; these setters write
        /// directly without the range checks that Select applies.
        /// </summary>
        internal int SelectionStartIndex { get; set; }
        internal int SelectionLength { get; set; }
        internal bool PasswordMode { get; set; }
        internal char PasswordChar { get; set; }


        internal TextEditor(UIElement parent)
        {
            this.uiScope = parent;
            this.uiScope.SetValue(TextEditorProperty, this);
            this.textContainer = new StringBuilder();
        }

        /// <summary>
        /// Cuts the text to MaxLength, so MaxLength 5 turns "abcdefg" into "abcde". It pulls the
        /// caret back if it now lies past the end and collapses the selection at the caret. It
        /// stores no memento and raises no event.
        /// </summary>
        internal void SetText(string text)
        {
            if (this.MaxLength != 0)
            {
                if (text.Length > this.MaxLength)
                {
                    text = text.Substring(0, this.MaxLength);
                }
            }

            this.textContainer = new StringBuilder(text);

            if (this.CaretIndex > this.textContainer.Length)
            {
                this.CaretIndex = this.textContainer.Length;
            }

            this.SelectionStartIndex = this.CaretIndex;
            this.SelectionLength = 0;
        }

        internal string GetText()
        {
            return this.textContainer.ToString();
        }

        internal void OnKeyDown(KeyEventArgs e, UndoManager<TextEditor> undoManager)
        {
            // Read-only and disabled editors return before e.Handled is set, so the key stays
            // unhandled.
            if (this.IsReadOnly || !this.IsEnabled)
            {
                return;
            }

            KeyInputListener listener = e.Source as KeyInputListener;
            if (listener != null)
            {
                // Modifier keys pressed alone do not turn on key repeat on the listener.
                if (e.Key != KeyCode.LeftShift && e.Key != KeyCode.RightShift &&
                    e.Key != KeyCode.LeftControl && e.Key != KeyCode.RightControl &&
                    e.Key != KeyCode.LeftAlt && e.Key != KeyCode.RightAlt)
                {
                    listener.EnableRepeat(400, 25);
                }
            }

            // Every key that reaches here is marked handled, even one that ends up doing nothing.
            e.Handled = true;

            // Caret movement, deletion and selection commands need existing text; paste, undo,
            // redo and typing are also handled on empty text.
            if (this.textContainer.Length != 0)
            {
                if (this.CaretIndex > 0)
                {
                    // With the caret at 3 in "abcd", Backspace removes 'c' at index 2 and moves
                    // the caret to 2. The memento records the index and character before removal.
                    // When a selection exists, Backspace falls through to the selection branch
                    // instead.
                    if (e.Key == KeyCode.Backspace && this.SelectionLength == 0)
                    {
                        int index = this.CaretIndex - 1;
                        char c = this.textContainer[index];
                        RemoveTextMemento removeText = new RemoveTextMemento(index, c.ToString());
                        undoManager.Store(removeText);
                        this.textContainer.Remove(index, 1);
                        this.CaretIndex = this.CaretIndex - 1;
                        this.RaiseTextContainerChanged();
                        return;
                    }

                    // Left moves only the caret; the selection is unchanged, and the event is
                    // raised even though the text is not.
                    if (e.Key == KeyCode.Left)
                    {
                        this.CaretIndex = this.CaretIndex - 1;
                        this.RaiseTextContainerChanged();
                        return;
                    }
                }

                // True when a character sits at the caret index; for length 4, caret 3 passes and
                // caret 4 does not.
                if (this.textContainer.Length >= this.CaretIndex + 1)
                {
                    // Forward delete removes the character at the caret and leaves the caret where
                    // it is.
                    if (e.Key == KeyCode.Delete && this.SelectionLength == 0)
                    {
                        int index = this.CaretIndex;
                        char c = this.textContainer[this.CaretIndex];
                        RemoveTextMemento removeText = new RemoveTextMemento(index, c.ToString(), true);
                        undoManager.Store(removeText);
                        this.textContainer.Remove(this.CaretIndex, 1);
                        this.RaiseTextContainerChanged();
                        return;
                    }

                    if (e.Key == KeyCode.Right)
                    {
                        this.CaretIndex = this.CaretIndex + 1;
                        this.RaiseTextContainerChanged();
                        return;
                    }
                }

                // These commands act on the whole selection. Delete is excluded with Shift held
                // because Shift+Delete is the cut shortcut further down.
                if (this.SelectionLength > 0)
                {
                    if (e.Key == KeyCode.Backspace)
                    {
                        this.RemoveSelection(undoManager);
                        this.RaiseTextContainerChanged();
                        return;
                    }

                    if (e.Key == KeyCode.Delete && !Keyboard.IsShiftPressed)
                    {
                        this.RemoveSelection(undoManager);
                        this.RaiseTextContainerChanged();
                        return;
                    }

                    // Copy changes neither the text nor the caret, so no event is raised.
                    if (Keyboard.IsControlPressed && (e.Key == KeyCode.Insert || e.Key == KeyCode.C))
                    {
                        this.CopySelectedText();
                        return;
                    }

                    // Cut copies first, then removes the selection with its own undo memento.
                    if ((e.Key == KeyCode.X && Keyboard.IsControlPressed) ||
                        (Keyboard.IsShiftPressed && e.Key == KeyCode.Delete))
                    {
                        this.CopySelectedText();
                        this.RemoveSelection(undoManager);
                        this.RaiseTextContainerChanged();
                        return;
                    }
                }

                // Home and End move only the caret and do not change the selection.
                if (e.Key == KeyCode.Home)
                {
                    this.CaretIndex = 0;
                    this.RaiseTextContainerChanged();
                    return;
                }

                if (e.Key == KeyCode.End)
                {
                    this.CaretIndex = this.textContainer.Length;
                    this.RaiseTextContainerChanged();
                    return;
                }

                // Selects every character; no change event is raised.
                if (Keyboard.IsControlPressed && e.Key == KeyCode.A)
                {
                    this.SelectAll();
                    return;
                }
            }

            // Paste accepts both Shift+Insert and Ctrl+V.
            if (Keyboard.IsShiftPressed && e.Key == KeyCode.Insert)
            {
                this.PasteFromClipboard(undoManager);
                return;
            }

            if (Keyboard.IsControlPressed && e.Key == KeyCode.V)
            {
                this.PasteFromClipboard(undoManager);
                return;
            }

            if (Keyboard.IsControlPressed && e.Key == KeyCode.Z)
            {
                undoManager.Undo();
                return;
            }

            if (Keyboard.IsControlPressed && e.Key == KeyCode.Y)
            {
                undoManager.Redo();
                return;
            }

            char character = '\0';
            bool shift = Keyboard.IsShiftPressed;
            // Keypad digits are mapped by their offset from Keypad0, so Keypad7 gives '0' + 7 =
            // '7'. This needs Keypad0 to Keypad9 to be consecutive in KeyCode; other keys go
            // through the current keyboard layout.
            if (e.Key >= KeyCode.Keypad0 && e.Key <= KeyCode.Keypad9)
            {
                character = (char)('0' + (e.Key - KeyCode.Keypad0));
            }
            else
            {
                InputLanguageManager.Current.GetCurrentKeyboardLayout().GetInputCharacter(e.Key, shift, out character);
            }

            // A NumericTextBox accepts only digits, plus '-' when the caret is at index 0. The
            // caret check comes before any selection is removed.
            if ((this.uiScope is NumericTextBox) && (character < '0' || character > '9') &&
                !((character == '-') && this.CaretIndex == 0))
            {
                return;
            }

            if (character == '\0')
            {
                return;
            }

            // A typed character replaces the selection. RemoveSelection stores its own memento, so
            // the replacement becomes two undo entries.
            if (this.SelectionLength > 0)
            {
                this.RemoveSelection(undoManager);
            }

            AddTextMemento addText = null;

            // Read after RemoveSelection, which moved the caret to the selection start.
            int caretIndex = this.CaretIndex;
            if (caretIndex >= 0 && caretIndex <= this.textContainer.Length)
            {
                // When the text already holds MaxLength characters, the character is dropped with
                // no memento or event, though a selection removed above stays removed.
                if (this.MaxLength == 0 || textContainer.Length < this.MaxLength)
                {
                    this.textContainer.Insert(caretIndex, character);
                    addText = new AddTextMemento(caretIndex, character.ToString());
                }
            }
            else
            {
                if (this.MaxLength == 0 || textContainer.Length < this.MaxLength)
                {
                    this.textContainer.Append(character);
                    // An index of -1 marks an append, matching AddText, which appends for any
                    // negative index.
                    addText = new AddTextMemento(-1, character.ToString());
                }
            }

            if (addText != null)
            {
                undoManager.Store(addText);
                // The caret moves to just after the inserted character, computed from the captured
                // index.
                this.CaretIndex = caretIndex + 1;
                this.RaiseTextContainerChanged();
            }
        }

        /// <summary>
        /// Inserts clipboard text at the caret in place of any selection. It does nothing when the
        /// clipboard service is missing or returns null or empty text.
        /// </summary>
        private void PasteFromClipboard(UndoManager<TextEditor> undoManager)
        {
            IClipboardService clipSrv = ServiceManager.Instance.GetService<IClipboardService>();
            if (clipSrv != null)
            {
                string text = clipSrv.GetText();
 
                if (!string.IsNullOrEmpty(text))
                {
                    if (this.SelectionLength > 0)
                    {
                        this.RemoveSelection(undoManager);
                    }

                    if (this.MaxLength != 0)
                    {
                        // Trims the paste to the remaining room: MaxLength 10 with 7 characters
                        // present cuts "abcdef" to "abc". A full box trims to empty and returns
                        // below, after the selection was already removed.
                        if (this.textContainer.Length + text.Length > MaxLength)
                        {
                            text = text.Substring(0, this.MaxLength - this.textContainer.Length);
                        }
                    }

                    if (string.IsNullOrEmpty(text))
                    {
                        return;
                    }

                    int caretIndex = this.CaretIndex;
                    AddTextMemento addTextMemento = null;
                    if (caretIndex >= 0 && caretIndex <= this.textContainer.Length)
                    {
                        this.textContainer.Insert(caretIndex, text);
                        addTextMemento = new AddTextMemento(caretIndex, text);
                    }
                    else
                    {
                        this.textContainer.Append(text);
                        addTextMemento = new AddTextMemento(-1, text);
                    }

                    undoManager.Store(addTextMemento);
                    // The caret moves past the whole pasted text in one step, matching the single
                    // memento stored for it.
                    this.CaretIndex += text.Length;

                    this.RaiseTextContainerChanged();
                }
            }
        }

        /// <summary>
        /// Goes through GetSelectedText, so in password mode the clipboard receives PasswordChar
        /// repeated rather than the real characters.
        /// </summary>
        private void CopySelectedText()
        {
            IClipboardService clipSrv = ServiceManager.Instance.GetService<IClipboardService>();
            if (clipSrv != null)
            {
                clipSrv.SetText(this.GetSelectedText());
            }
        }

        /// <summary>
        /// Records the selection's start and removed substring before deleting them. The change
        /// event is left for the callers to raise.
        /// </summary>
        private void RemoveSelection(UndoManager<TextEditor> undoManager)
        {
            RemoveTextMemento removeText = new RemoveTextMemento(this.SelectionStartIndex,
                this.textContainer.ToString(this.SelectionStartIndex, this.SelectionLength));

            undoManager.Store(removeText);
            this.RemoveRange(this.SelectionStartIndex, this.SelectionLength);
        }

        /// <summary>
        /// Deletes without storing a memento, puts the caret at the range start and zeroes
        /// SelectionLength; SelectionStartIndex is left as it was.
        /// </summary>
        internal void RemoveRange(int index, int length)
        {
            this.textContainer.Remove(index, length);
            this.CaretIndex = index;
            this.SelectionLength = 0;
        }

        internal void RaiseTextContainerChanged()
        {
            if (this.TextContainerChanged != null)
            {
                this.TextContainerChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Moves the caret to the index nearest the pointer's X and returns in visualOffset the X
        /// where the caret should be drawn; Y is always 0. Alignments other than Left and Right
        /// leave the caret unchanged and the offset at zero.
        /// </summary>
        internal void SetCaretPositionFromPoint(PointF point, float dpiScaleX, float dpiScaleY, out PointF visualOffset)
        {
            visualOffset = new PointF();

            TextBoxBase parent = this.uiScope as TextBoxBase;
            if (parent == null || parent.Font == null)
            {
                return;
            }

            FontBase font = parent.Font;
            PointF offset = new PointF();
            PointF caretLocation = new PointF();
            Size originalSize = new Size();
            StringBuilder text = new StringBuilder(this.textContainer.Length);
            float viewSize;

            switch (parent.TextAlignment)
            {
                case TextAlignment.Left:
                    // Left alignment grows the text one character at a time and stops at the first
                    // character whose span, from the previous width to the current one, contains
                    // point.X, putting the caret before it. With widths 8, 16, 24 for "abc" and
                    // point.X 12, i=0 fails (8 < 12), caret 1, offset 8; i=1 passes (12 > 8 and 16
                    // >= 12), so caret 1 and visualOffset.X 8.
                    for (int i = 0; i < this.textContainer.Length; i++)
                    {
                        // in password mode all characters are replaced with the password char
                        if (this.PasswordMode)
                        {
                            text.Append(this.PasswordChar);
                        }
                        else
                        {
                            text.Append(this.textContainer[i]);
                        }

                        originalSize = font.MeasureString(text, dpiScaleX, dpiScaleY);
                        caretLocation.X = originalSize.Width;
                        caretLocation.Y = originalSize.Height;

                        if (point.X > offset.X && caretLocation.X >= point.X)
                        {
                            this.CaretIndex = i;
                            visualOffset = offset;
                            break;
                        }

                        // If no span matches, the loop ends with the caret after the last
                        // character and the offset at the full text width.
                        this.CaretIndex = i + 1;
                        visualOffset = caretLocation;
                        offset = caretLocation;
                    }

                    break;
                case TextAlignment.Right:
                    // Text wider than the viewport ends at the extent's right edge, as in
                    // GetIndexVisualOffset; viewSize plus the scroll offset is that edge.
                    viewSize = Math.Max(parent.ScrollViewer.ViewportWidth, parent.ScrollViewer.ExtentWidth) - parent.HorizontalOffset;

                    // in password mode all characters are replaced with the password char
                    if (this.PasswordMode)
                    {
                        text.Append(string.Empty.PadLeft(this.textContainer.Length, this.PasswordChar));
                    }
                    else
                    {
                        text.Append(this.textContainer.ToString());
                    }

                    // Empty text places the caret offset at the right edge.
                    if (this.textContainer.Length == 0)
                    {
                        visualOffset.X = viewSize;
                    }

                    // Right alignment starts from the full text and drops the first char each
                    // step, since the text after the caret is measured leftward from the right
                    // edge.
                    for (int i = 0; i < this.textContainer.Length; i++)
                    {
                        originalSize = font.MeasureString(text, dpiScaleX, dpiScaleY);
                        caretLocation.X = originalSize.Width;
                        caretLocation.Y = originalSize.Height;

                        // Adding HorizontalOffset back to viewSize gives the right edge, and
                        // subtracting the suffix width gives the suffix's left edge. With edge 100
                        // and suffix widths 24, 16, 8 for "abc", point.X 80 fails at i=0 (76) and
                        // passes at i=1 (84), so caret 1 and visualOffset.X 84.
                        if (viewSize + parent.HorizontalOffset - caretLocation.X >= point.X)
                        {
                            this.CaretIndex = i;
                            visualOffset.X = viewSize - caretLocation.X + parent.HorizontalOffset;
                            break;
                        }

                        this.CaretIndex = i + 1;
                        visualOffset.X = viewSize + parent.HorizontalOffset;
                        text.Remove(0, 1);
                    }

                    break;
                default:
                    break;
            }

            visualOffset.Y = 0;
        }

        /// <summary>
        /// The caret, selection start and selection end offsets all come from GetIndexVisualOffset;
        /// the selection end is start plus length.
        /// </summary>
        internal PointF GetCaretVisualOffset(float dpiScaleX, float dpiScaleY)
        {
            return GetIndexVisualOffset(dpiScaleX, dpiScaleY, CaretIndex);
        }

        internal PointF GetSelectionStartVisualOffset(float dpiScaleX, float dpiScaleY)
        {
            return GetIndexVisualOffset(dpiScaleX, dpiScaleY, SelectionStartIndex);
        }

        internal PointF GetSelectionEndVisualOffset(float dpiScaleX, float dpiScaleY)
        {
            return GetIndexVisualOffset(dpiScaleX, dpiScaleY, SelectionStartIndex + SelectionLength);
        }

        /// <summary>
        /// With Left alignment, the offset is the width of the first index characters, capped at
        /// the text length. With Right, it is the width of the text after index, measured back from
        /// the viewport's right edge. Password mode measures the mask characters instead. A zero
        /// point is returned when the owner is not a TextBoxBase or has no font.
        /// </summary>
        internal PointF GetIndexVisualOffset(float dpiScaleX, float dpiScaleY, int index)
        {
            TextBoxBase parent = this.uiScope as TextBoxBase;
            if (parent != null && parent.Font != null)
            {
                FontBase font = parent.Font;
                int length = index;
                int startOffset = 0;

                if (parent.TextAlignment == TextAlignment.Right)
                {
                    startOffset = index;
                    length = this.textContainer.Length - index;
                }

                if (length > this.textContainer.Length)
                {
                    length = this.textContainer.Length;
                }

                string subString = this.textContainer.ToString().Substring(startOffset, length);
                if (PasswordMode)
                {
                    subString = string.Empty.PadLeft(subString.Length, PasswordChar);
                }

                PointF point = new PointF();
                point.X = font.MeasureString(subString, dpiScaleX, dpiScaleY).Width;

                if (parent.TextAlignment == TextAlignment.Right)
                {
                    // When the content is wider than the viewport, the overflow not yet scrolled
                    // past is taken off first. For viewport 100, extent 150, scroll offset 20 and
                    // suffix width 30: 30 - (150 - 100 - 20) = 0, then X = 100 - 0 + 20 = 120.
                    if (parent.ScrollViewer.ExtentWidth > parent.ScrollViewer.ViewportWidth)
                    {
                        point.X -= (parent.ScrollViewer.ExtentWidth - parent.ScrollViewer.ViewportWidth - parent.ScrollViewer.HorizontalOffset);
                    }

                    point.X = parent.ScrollViewer.ViewportWidth - point.X + parent.ScrollViewer.HorizontalOffset;
                }

                point.Y = 0;
                return point;
            }

            return new PointF();
        }

        /// <summary>
        /// Returns an empty string when nothing is selected. Password mode gives SelectionLength
        /// copies of PasswordChar. A range that runs past the end of the text also returns
        /// PasswordChar repeated SelectionLength times.
        /// </summary>
        internal string GetSelectedText()
        {
            if (this.SelectionLength != 0)
            {
                if (this.SelectionStartIndex + this.SelectionLength <= this.textContainer.Length)
                {
                    return this.PasswordMode ?
                        string.Empty.PadLeft(this.SelectionLength, this.PasswordChar) :
                        this.textContainer.ToString(this.SelectionStartIndex, this.SelectionLength);
                }
                else
                {
                    return string.Empty.PadLeft(this.SelectionLength, this.PasswordChar);
                }
            }

            return string.Empty;
        }

        internal void SelectAll()
        {
            this.SelectionStartIndex = 0;
            this.SelectionLength = this.textContainer.Length;
        }

        /// <summary>
        /// Ignores negative arguments, a start that is not an existing character index, and ranges
        /// that run past the end. For a length of 5, Select(4, 1) is accepted and Select(5, 0) is
        /// ignored, so nothing can be selected in empty text.
        /// </summary>
        internal void Select(int start, int length)
        {
            if (start >= 0 && length >= 0)
            {
                if (start > this.textContainer.Length - 1 || start + length > this.textContainer.Length)
                {
                    return;
                }

                this.SelectionStartIndex = start;
                this.SelectionLength = length;
            }
        }

        /// <summary>
        /// Inserts with no MaxLength check, memento or event. A negative index appends and puts the
        /// caret at the end. Otherwise setCaretToIndex puts the caret before the inserted text, and
        /// false puts it after: "abc" with AddText(1, "xy", false) becomes "axybc" with the caret
        /// at 3.
        /// </summary>
        internal void AddText(int index, string text, bool setCaretToIndex)
        {
            if (index < 0)
            {
                this.textContainer.Append(text);
                this.CaretIndex = this.textContainer.Length;
            }
            else
            {
                this.textContainer.Insert(index, text);
                if (setCaretToIndex)
                {
                    this.CaretIndex = index;
                }
                else
                {
                    this.CaretIndex = index + text.Length;
                }
            }
        }
    }
}
