namespace EmptyKeys.UserInterface.Documents
{
    /// <summary>
    /// One stored change that can be undone on its target.
    /// </summary>
    /// <typeparam name="T">The type of the changed object.</typeparam>
    public interface IUndoMemento<T>
    {
        /// <summary>
        /// Undoes the change on the target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>The memento that undoes this restore (redoes the change).</returns>
        IUndoMemento<T> Restore(T target);
    }
}
