using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Class handlers of routed events, per type; a type also gets the handlers of its base types, after its own.
    /// </summary>
    internal class ClassHandlersStore
    {
        private readonly Dictionary<Type, EventHandlersStore> stores = new Dictionary<Type, EventHandlersStore>();

        internal void AddRoutedEventHandler(Type classType, RoutedEvent routedEvent, Delegate handler)
        {
            lock (this.stores)
            {
                EventHandlersStore store;
                if (!this.stores.TryGetValue(classType, out store))
                {
                    store = new EventHandlersStore();
                    this.stores.Add(classType, store);
                }

                store.AddRoutedEventHandler(routedEvent, handler);
            }
        }

        /// <summary>
        /// Gets the handlers of the type and its base types for the event, the most derived type first.
        /// </summary>
        internal bool TryGetValue(DependencyObjectType type, RoutedEvent routedEvent, out Delegate handlers)
        {
            handlers = null;
            lock (this.stores)
            {
                for (DependencyObjectType current = type; current != null; current = current.BaseType)
                {
                    EventHandlersStore store;
                    if (this.stores.TryGetValue(current.SystemType, out store))
                    {
                        Delegate found = store[routedEvent.GlobalIndex];
                        if (found != null)
                        {
                            handlers = Delegate.Combine(handlers, found);
                        }
                    }
                }
            }

            return handlers != null;
        }
    }
}
