/*
 * Maps integer keys, which are the global indexes of routed events or private event keys, to
 * multicast delegates. Handlers added under an existing key are combined into its delegate, and
 * each handler can be removed on its own. Add, Remove and the indexer lock lockObject, while Count
 * and Contains read the dictionary without taking the lock.
 */
using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{

    public class EventHandlersStore
    {
        private Dictionary<int, Delegate> events = new Dictionary<int, Delegate>();
        private object lockObject = new object();

        /// <summary>
        /// Returns null for a key that has never been added. Remove calls this while it already
        /// holds the lock; Monitor locks are reentrant on the same thread, so the nested lock does
        /// not block.
        /// </summary>
        internal Delegate this[int key]
        {
            get
            {
                Delegate handlersList;

                lock (lockObject)
                {
                    handlersList = null;
                    events.TryGetValue(key, out handlersList);
                    return handlersList;
                }
            }
        }

        internal int Count
        {
            get
            {
                return events.Count;
            }
        }
       
        public void AddRoutedEventHandler(RoutedEvent routedEvent, Delegate handler)
        {
            Add(routedEvent.GlobalIndex, handler);
        }

        /// <summary>
        /// Delegate.Combine appends the handler, so adding the same handler twice makes it run
        /// twice.
        /// </summary>
        private void Add(int key, Delegate handler)
        {
            Delegate handlerList;

            lock (lockObject)
            {
                handlerList = null;
                if (events.TryGetValue(key, out handlerList))
                {
                    events[key] = Delegate.Combine(handlerList, handler);
                }
                else
                {
                    events[key] = handler;
                }
            }
        }

        public bool Contains(RoutedEvent key)
        {
            return events.ContainsKey(key.GlobalIndex);
        }

        public void RemoveRoutedEventHandler(RoutedEvent routedEvent, Delegate handler)
        {
            Remove(routedEvent.GlobalIndex, handler);
        }

        /// <summary>
        /// Once the last handler is removed, Delegate.Remove yields null and the key stays in the
        /// dictionary with a null value, so Contains still reports true and Count does not drop.
        /// </summary>
        private void Remove(int key, Delegate handler)
        {
            Delegate handlerList;

            lock (lockObject)
            {
                handlerList = this[key];
                if (handlerList != null)
                {
                    handlerList = Delegate.Remove(handlerList, handler);
                    events[key] = handlerList;
                }
            }

        }

        /// <summary>
        /// Private keys draw their index from the same counter as routed events, so the two kinds
        /// of key share one dictionary without colliding.
        /// </summary>
        internal void Add(EventPrivateKey privateKey, Delegate handler)
        {
            Add(privateKey.GlobalIndex, handler);
        }

        internal void Remove(EventPrivateKey privateKey, Delegate handler)
        {
            Remove(privateKey.GlobalIndex, handler);
        }

    }
}
