using System;
using System.Threading;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The identity of a routed event: its name, strategy, handler type and owner.
    /// </summary>
    public sealed class RoutedEvent
    {
        private static int globalIndexCount;

        internal RoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            this.Name = name;
            this.RoutingStrategy = routingStrategy;
            this.HandlerType = handlerType;
            this.OwnerType = ownerType;
            this.GlobalIndex = GetNextAvailableGlobalIndex();
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the routing strategy.
        /// </summary>
        public RoutingStrategy RoutingStrategy { get; private set; }

        /// <summary>
        /// Gets the type of the handler delegate.
        /// </summary>
        public Type HandlerType { get; private set; }

        /// <summary>
        /// Gets the owner type.
        /// </summary>
        public Type OwnerType { get; private set; }

        internal int GlobalIndex { get; private set; }

        /// <summary>
        /// Returns a new index, shared by routed events and private event keys.
        /// </summary>
        internal static int GetNextAvailableGlobalIndex()
        {
            return Interlocked.Increment(ref globalIndexCount);
        }

        /// <summary>
        /// Returns the name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
