/*
 * Creates routed events and records per-class handlers in one static ClassHandlersStore.
 * GetClassDelegates later looks those handlers up by DependencyObjectType.
 */
using System;
using System.Reflection;

namespace EmptyKeys.UserInterface
{
    public static class EventManager
    {
 
        private static ClassHandlersStore classHandlersStore = new ClassHandlersStore();

        /// <summary>
        /// Only constructs the event; nothing here checks whether the name or owner is already
        /// registered.
        /// </summary>
        public static RoutedEvent RegisterRoutedEvent(
            string name,
            RoutingStrategy routingStrategy,
            Type handlerType,
            Type ownerType)
        {
            return new RoutedEvent(name, routingStrategy, handlerType, ownerType);
        }

        /// <summary>
        /// Each argument is checked for null, in this order, before the type check. classType must
        /// be UIElement or a type derived from it.
        /// </summary>
        public static void RegisterClassHandler(Type classType, RoutedEvent routedEvent, Delegate handler)
        {
            if (classType == null)
                throw new ArgumentNullException("classType");

            if (routedEvent == null)
                throw new ArgumentNullException("routedEvent");

            if (handler == null)
                throw new ArgumentNullException("handler");

            //validate that classType is inherited from UIElement
            if (!typeof(UIElement).GetTypeInfo().IsAssignableFrom(classType.GetTypeInfo()))
            {
                throw new ArgumentException("Wrong classType. Only types based on UIElement are allowed.");
            }

            classHandlersStore.AddRoutedEventHandler(classType, routedEvent, handler);
        }

        /// <summary>
        /// Returns whatever the store's TryGetValue writes to the out parameter; its bool result is
        /// ignored.
        /// </summary>
        internal static Delegate GetClassDelegates(DependencyObjectType dependencyObjectType, RoutedEvent routedEvent)
        {
            Delegate handlers = null;
            classHandlersStore.TryGetValue(dependencyObjectType, routedEvent, out handlers);
            return handlers;
        }
    }
}
