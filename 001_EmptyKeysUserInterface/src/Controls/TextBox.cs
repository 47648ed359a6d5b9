using System;
using System.Diagnostics;
using EmptyKeys.UserInterface.Input;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Represents a control that allows user to view and modify text
    /// </summary>
    [DebuggerDisplay("TextBox Text = {Text}")]
    public class TextBox : Primitives.TextBoxBase
    {
        private static readonly System.Type typeOfThis;
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// The text property
        /// </summary>
        public static readonly DependencyProperty TextProperty;

        /// <summary>
        /// The maximum length property
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty;

        /// <summary>
        /// Set while Text is being copied back from the editor, so OnTextPropertyChanged does not
        /// push the same text back into the editor and clear undo history.
        /// </summary>
        private bool textContainerChange;

        private static object CoerceText(DependencyObject d, object baseValue)
        {
            if (baseValue == null)
            {
                return string.Empty;
            }

            string baseString = baseValue as string;
            int maxLength = (d as TextBox).MaxLength;

            // A MaxLength of 0 means no limit. Longer text is cut, for example "abcdef" with
            // MaxLength 4 becomes "abcd".
            if (baseString.Length > maxLength && maxLength != 0)
            {
                baseValue = baseString.Substring(0, maxLength);
            }

            return baseValue;
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox textBox = d as TextBox;
            textBox.OnTextPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Called when [text property changed].
        /// </summary>
        /// <param name="oldText">The old text.</param>
        /// <param name="newText">The new text.</param>
        protected virtual void OnTextPropertyChanged(string oldText, string newText)
        {
            // Only outside changes to Text replace the editor contents and reset undo; edits made
            // in the editor keep their undo history.
            if (!textContainerChange)
            {
                TextEditor.SetText(newText);
                UndoManager.Clear();
            }
        }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets the selected text.
        /// </summary>
        /// <value>
        /// The selected text.
        /// </value>
        public string SelectedText
        {
            get
            {
                return TextEditor.GetSelectedText();
            }
        }

        private static object CoerceMaxLength(DependencyObject d, object baseValue)
        {
            if (baseValue != null)
            {
                // Negative lengths become 0, which means no limit.
                if ((int)baseValue < 0)
                {
                    baseValue = 0;
                }
            }

            return baseValue;
        }

        private static void OnMaxLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // A new positive limit re-runs CoerceText, so text already there is cut to the new
                // length.
                if ((int)e.NewValue > 0)
                {
                    d.CoerceValue(TextProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a maximal length of a text in the text box.
        /// </summary>
        /// <value>
        /// The maximal length of a text in the text box.
        /// </value>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        static TextBox()
        {
            typeOfThis = typeof(TextBox);

            TextProperty = DependencyProperty.Register("Text",
                typeof(string),
                typeOfThis,
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged, CoerceText));

            MaxLengthProperty = DependencyProperty.Register("MaxLength",
                typeof(int),
                typeOfThis,
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.None, OnMaxLengthChanged, CoerceMaxLength));

            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox"/> class.
        /// </summary>
        public TextBox(): 
            base()
        {

        }

        /// <summary>
        /// Called when text container has changed. The TextContainer is an event source.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event parameters</param>
        internal override void OnTextContainerChanged(object sender, EventArgs e)
        {
            // The flag must be set before Text is assigned and cleared after the base call,
            // because OnTextChanged runs inside the assignment.
            textContainerChange = true;
            Text = TextEditor.GetText();
            base.OnTextContainerChanged(sender, e);
            textContainerChange = false;
        }

        /// <summary>
        /// Selects a range of text in the text box.
        /// </summary>
        /// <param name="start">The zero-based character index of the first character in the current text box to select.</param>
        /// <param name="length">The number of characters to select.</param>
        public void Select(int start, int length)
        {
            if (TextEditor != null)
            {
                TextEditor.Select(start, length);
            }
        }

        /// <summary>
        /// Invoked when an unhandled GamepadDown routed event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The GamepadButtonEventArgs that contains the event data.</param>
        protected override void OnGamepadDown(GamepadButtonEventArgs e)
        {
            base.OnGamepadDown(e);

            if (!e.Handled)
            {
                if (!IsReadOnly)
                {
                    if (IsEnabled)
                    {
                        Focus();
                        // The virtual keyboard opens only for the A button, and only once the
                        // template has supplied a ScrollViewer and an editor; it starts from the
                        // current Text and is limited by MaxLength.
                        if (e.ChangeButton == GamepadInput.AButton && ScrollViewer != null)
                        {
                            if (TextEditor != null)
                            {
                                Engine.Instance.InputDevice.ShowVirtualKeyboard(OnVirtualKeyboardDataReceived, null, Text, null, MaxLength);
                            }
                        }
                    }
                }
            }
        }

        private void OnVirtualKeyboardDataReceived(string text)
        {
            // The selection is reset before the text is replaced so it cannot point past the end
            // of shorter incoming text.
            TextEditor.SelectionStartIndex = 0;
            TextEditor.SelectionLength = 0;
            Text = text;
            // Here textContainerChange is not set, so the Text assignment also sets the editor
            // text and clears undo; the base notification then runs without copying text back
            // again.
            base.OnTextContainerChanged(this, EventArgs.Empty);
        }
    }
}
