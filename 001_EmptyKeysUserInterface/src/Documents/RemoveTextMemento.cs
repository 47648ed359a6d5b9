using System;

namespace EmptyKeys.UserInterface.Documents
{
    /// <summary>
    /// Memento for RemoveText commnad
    /// </summary>
    /// <seealso cref="EmptyKeys.UserInterface.Documents.IUndoMemento{TextEditor}" />
    internal class RemoveTextMemento : IUndoMemento<TextEditor>
    {
        /// <summary>
        /// When set, AddText is asked to place the caret at Index rather than after the restored
        /// text. It defaults to false.
        /// </summary>
        private bool caretToIndex;

        /// <summary>
        /// Gets the index where text is removed
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the removed text
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveTextMemento"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="text">The text.</param>
        public RemoveTextMemento(int index, string text)
        {
            this.Index = index;
            this.Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveTextMemento"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="text">The text.</param>
        /// <param name="setCaretToIndex">if set to <c>true</c> [set caret to index].</param>
        public RemoveTextMemento(int index, string text, bool setCaretToIndex)
        {
            this.Index = index;
            this.Text = text;
            this.caretToIndex = setCaretToIndex;
        }

        /// <summary>
        /// Restores the state of the specified object that belongs to a target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>Memento object that can be used to restore Executed state</returns>
        public IUndoMemento<TextEditor> Restore(TextEditor target)
        {
            // Re-inserts the removed text at its original index, then notifies listeners of the
            // container change.
            target.AddText(this.Index, this.Text, this.caretToIndex);
            target.RaiseTextContainerChanged();

            // The returned add memento lacks the caret flag, so undoing it and redoing again
            // rebuilds a remove memento without the flag.
            return new AddTextMemento(this.Index, this.Text);
        }
    }
}
