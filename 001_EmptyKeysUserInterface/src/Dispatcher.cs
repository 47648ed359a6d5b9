using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A queue of actions handed to the UI from any thread; the host runs them on the UI thread
    /// with ProcessQueue (UIRoot.ProcessDispatcherQueue).
    /// </summary>
    public class Dispatcher
    {
        private static readonly Dispatcher current = new Dispatcher();

        private readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// Gets the dispatcher shared by all elements.
        /// </summary>
        public static Dispatcher CurrentDispatcher
        {
            get { return current; }
        }

        /// <summary>
        /// Queues an action to run at the next ProcessQueue.
        /// </summary>
        /// <param name="action">The action.</param>
        public void BeginInvoke(Action action)
        {
            lock (this.queue)
            {
                this.queue.Enqueue(action);
            }
        }

        /// <summary>
        /// Runs the queued actions in the order they were queued, including those queued while
        /// running.
        /// </summary>
        public void ProcessQueue()
        {
            while (true)
            {
                Action action;
                lock (this.queue)
                {
                    if (this.queue.Count == 0)
                    {
                        return;
                    }

                    action = this.queue.Dequeue();
                }

                action();
            }
        }
    }
}
