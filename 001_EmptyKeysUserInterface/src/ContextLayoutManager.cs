using System;
using System.Threading;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Keeps the layout state shared by all elements: whether any element asked for a new layout
    /// pass, the layout-updated notification, and the optional lock taken around drawing.
    /// </summary>
    internal class ContextLayoutManager
    {
        private static readonly ContextLayoutManager instance = new ContextLayoutManager();

        private readonly object lockObject = new object();

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        internal static ContextLayoutManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Lock and Unlock really take a lock, for hosts that
        /// change view models from other threads.
        /// </summary>
        internal bool EnabledMultiThreadLocking { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether some element invalidated its measure or arrange
        /// since the flag was last cleared.
        /// </summary>
        internal bool IsLayoutDirty { get; set; }

        /// <summary>
        /// Occurs after each layout pass.
        /// </summary>
        internal event EventHandler LayoutUpdated;

        /// <summary>
        /// Raises LayoutUpdated.
        /// </summary>
        internal void FireLayoutUpdated()
        {
            EventHandler handler = this.LayoutUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Takes the layout lock when multi-thread locking is enabled.
        /// </summary>
        internal void Lock()
        {
            if (this.EnabledMultiThreadLocking)
            {
                Monitor.Enter(this.lockObject);
            }
        }

        /// <summary>
        /// Releases the layout lock taken by Lock.
        /// </summary>
        internal void Unlock()
        {
            if (this.EnabledMultiThreadLocking && Monitor.IsEntered(this.lockObject))
            {
                Monitor.Exit(this.lockObject);
            }
        }
    }
}
