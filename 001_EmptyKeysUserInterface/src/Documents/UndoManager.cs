using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Documents
{
    /// <summary>
    /// Keeps the undo and redo history of a target as mementos.
    /// </summary>
    /// <typeparam name="T">The type of the target.</typeparam>
    internal class UndoManager<T>
    {
        private readonly T target;
        private readonly LinkedList<IUndoMemento<T>> undoList = new LinkedList<IUndoMemento<T>>();
        private readonly Stack<IUndoMemento<T>> redoStack = new Stack<IUndoMemento<T>>();
        private int undoLimit;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoManager{T}"/> class.
        /// </summary>
        /// <param name="target">The target the mementos restore.</param>
        /// <param name="undoLimit">The most mementos kept; -1 means no limit.</param>
        internal UndoManager(T target, int undoLimit)
        {
            this.target = target;
            this.undoLimit = undoLimit;
            this.IsEnabled = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether new mementos are stored.
        /// </summary>
        internal bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the most mementos kept (-1 means no limit); the oldest are dropped first.
        /// </summary>
        internal int UndoLimit
        {
            get
            {
                return this.undoLimit;
            }

            set
            {
                this.undoLimit = value;
                this.TrimToLimit();
            }
        }

        /// <summary>
        /// Stores a memento of a change just made; the redo history is dropped.
        /// </summary>
        /// <param name="memento">The memento.</param>
        internal void Store(IUndoMemento<T> memento)
        {
            if (!this.IsEnabled)
            {
                return;
            }

            this.undoList.AddLast(memento);
            this.redoStack.Clear();
            this.TrimToLimit();
        }

        /// <summary>
        /// Undoes the newest change and keeps its inverse for redo.
        /// </summary>
        internal void Undo()
        {
            if (this.undoList.Count == 0)
            {
                return;
            }

            IUndoMemento<T> memento = this.undoList.Last.Value;
            this.undoList.RemoveLast();
            this.redoStack.Push(memento.Restore(this.target));
        }

        /// <summary>
        /// Redoes the newest undone change and keeps its inverse for undo.
        /// </summary>
        internal void Redo()
        {
            if (this.redoStack.Count == 0)
            {
                return;
            }

            IUndoMemento<T> memento = this.redoStack.Pop();
            this.undoList.AddLast(memento.Restore(this.target));
            this.TrimToLimit();
        }

        /// <summary>
        /// Drops the whole undo and redo history.
        /// </summary>
        internal void Clear()
        {
            this.undoList.Clear();
            this.redoStack.Clear();
        }

        private void TrimToLimit()
        {
            while (this.undoLimit >= 0 && this.undoList.Count > this.undoLimit)
            {
                this.undoList.RemoveFirst();
            }
        }
    }
}
