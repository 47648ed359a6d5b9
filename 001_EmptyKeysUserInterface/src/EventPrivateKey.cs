/*
 * Reserves an index from the routed-event counter so that a private event key can act as an
 * EventHandlersStore key beside routed events.
 */
namespace EmptyKeys.UserInterface
{
    internal class EventPrivateKey
    {
        internal int GlobalIndex { get; set; }

        public EventPrivateKey()
        {
            GlobalIndex = RoutedEvent.GetNextAvailableGlobalIndex();
        }
    }
}
