/*
 * Collects target and handler pairs in the order they are added, and invokes them for a routed
 * event. The routing strategy decides whether the list runs forward or backward.
 */
using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    public sealed class EventRoute
    {
        List<RouteItem> eventRoute;

        /// <summary>
        /// Initializes a new instance of EventRoute class.
        /// </summary>
        public EventRoute()
        {
            this.eventRoute = new List<RouteItem>(8);
        }

        public void Add(object target, Delegate handler)
        {
            eventRoute.Add(new RouteItem(target, handler));
        }

        /// <summary>
        /// Invokes handlers on the route for the specified source and event args.
        /// </summary>
        internal void InvokeHandlers(object source, RoutedEventArgs e)
        {
            // Bubble and Direct run the items in insertion order; any other strategy runs them
            // from the last added to the first.
            if (e.RoutedEvent.RoutingStrategy == RoutingStrategy.Bubble
                || e.RoutedEvent.RoutingStrategy == RoutingStrategy.Direct)
            {
                for (int index = 0; index < this.eventRoute.Count; index++)
                {
                    this.eventRoute[index].InvokeHandler(e);
                }
            }
            else
            {
                for (int index = this.eventRoute.Count - 1; index >= 0; index--)
                {
                    this.eventRoute[index].InvokeHandler(e);
                }
            }
        }


        /// <summary>
        /// Empties the list so the same route object can be filled again.
        /// </summary>
        internal void Clear()
        {
            this.eventRoute.Clear();
        }
    }
}
