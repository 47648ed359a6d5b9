using System;

namespace EmptyKeys.UserInterface.Documents
{
    /// <summary>
    /// Memento for AddText command
    /// </summary>
    internal class AddTextMemento : IUndoMemento<TextEditor>
    {
        /// <summary>
        /// Gets the index where text is added
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the added text
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddTextMemento" /> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="text">The text.</param>
        public AddTextMemento(int index, string text)
        {
            this.Index = index;
            this.Text = text;
        }

        /// <summary>
        /// Restores the state of the specified object that belongs to a target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>Memento object that can be used to restore Executed state</returns>
        public IUndoMemento<TextEditor> Restore(TextEditor target)
        {
            // Undoing an insert removes exactly Text.Length characters starting at Index, so the
            // editor text must match its state right after the insert.
            target.RemoveRange(this.Index, this.Text.Length);
            target.RaiseTextContainerChanged();

            // Returns the inverse memento, so redo re-inserts the same text at the same index.
            // Each Restore swaps add and remove.
            return new RemoveTextMemento(this.Index, this.Text);
        }
    }
}
