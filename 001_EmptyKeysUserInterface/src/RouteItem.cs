using System;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// One handler on an event route, with the element it is on.
    /// </summary>
    internal class RouteItem
    {
        private readonly object target;
        private readonly Delegate handler;

        internal RouteItem(object target, Delegate handler)
        {
            this.target = target;
            this.handler = handler;
        }

        /// <summary>
        /// Calls the handler unless an earlier one handled the event.
        /// </summary>
        internal void InvokeHandler(RoutedEventArgs routedEventArgs)
        {
            if (!routedEventArgs.Handled)
            {
                routedEventArgs.InvokeHandler(this.handler, this.target);
            }
        }
    }
}
