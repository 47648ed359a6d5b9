using System;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The data of a routed event: the event, its source and whether it was handled.
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoutedEventArgs"/> class.
        /// </summary>
        public RoutedEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutedEventArgs"/> class.
        /// </summary>
        /// <param name="routedEvent">The routed event.</param>
        public RoutedEventArgs(RoutedEvent routedEvent)
        {
            this.RoutedEvent = routedEvent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutedEventArgs"/> class.
        /// </summary>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        public RoutedEventArgs(RoutedEvent routedEvent, object source)
        {
            this.RoutedEvent = routedEvent;
            this.Source = source;
        }

        /// <summary>
        /// Gets or sets the routed event.
        /// </summary>
        public RoutedEvent RoutedEvent { get; set; }

        /// <summary>
        /// Gets or sets the element that raised the event.
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a handler has handled the event; the handlers after it are not run.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Calls one handler with these arguments; subclasses call their typed delegate.
        /// </summary>
        /// <param name="genericHandler">The handler.</param>
        /// <param name="genericTarget">The element the handler is on.</param>
        protected virtual void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            RoutedEventHandler handler = genericHandler as RoutedEventHandler;
            if (handler != null)
            {
                handler(genericTarget, this);
            }
            else
            {
                genericHandler.DynamicInvoke(genericTarget, this);
            }
        }

        internal void InvokeHandler(Delegate handler, object target)
        {
            this.InvokeEventHandler(handler, target);
        }
    }
}
