/*
 * Tests that routed events raised on a three-node chain reach class handlers and per-instance
 * handlers in the order their routing strategy gives, and that the event manager and handler store
 * keep their registration rules. The static fields register one event per strategy on the Node
 * type. The static constructor adds a class handler for each event that writes "class:" plus the
 * sender's name into the shared Log. The tests add instance handlers that write "own:" entries, so
 * the order of Log entries shows the route an event took.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class RoutedEventTests
    {
        /// <summary>
        /// Shared by the class handlers, which are registered once per process, and by the handlers
        /// each test adds. Every phase clears it before raising, so only entries from that raise
        /// are compared.
        /// </summary>
        private static readonly List<string> Log = new List<string>();

        private static readonly RoutedEvent BubbleEvent =
            EventManager.RegisterRoutedEvent("Bubble", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Node));

        private static readonly RoutedEvent TunnelEvent =
            EventManager.RegisterRoutedEvent("Tunnel", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(Node));

        private static readonly RoutedEvent DirectEvent =
            EventManager.RegisterRoutedEvent("Direct", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Node));

        /// <summary>
        /// The sender passed to these class handlers is the node currently on the route, not the
        /// node that raised the event. The bubble assertion shows this with class:leaf,
        /// class:middle and class:root.
        /// </summary>
        static RoutedEventTests()
        {
            foreach (RoutedEvent routedEvent in new[] { BubbleEvent, TunnelEvent, DirectEvent })
            {
                EventManager.RegisterClassHandler(typeof(Node), routedEvent,
                    new RoutedEventHandler((s, e) => Log.Add("class:" + ((Node)s).Name)));
            }
        }

        [Fact]
        public void RaiseEventFollowsTheRouteOfItsStrategy()
        {
            Node root = new Node { Name = "root" };
            Node middle = new Node { Name = "middle", Parent = root };
            Node leaf = new Node { Name = "leaf", Parent = middle };
            foreach (Node node in new[] { root, middle, leaf })
            {
                Node n = node;
                foreach (RoutedEvent routedEvent in new[] { BubbleEvent, TunnelEvent, DirectEvent })
                {
                    // Each node gets its own logging handler for all three events, so every node
                    // on a route leaves an "own:" entry.
                    n.AddHandler(routedEvent, new RoutedEventHandler((s, e) => Log.Add("own:" + n.Name)));
                }
            }

            Log.Clear();
            RoutedEventArgs args = new RoutedEventArgs(BubbleEvent);
            leaf.RaiseEvent(args);
            // Source is the element RaiseEvent was called on.
            Assert.Same(leaf, args.Source);
            // Bubble goes from the leaf up to the root, and on each node the class handler runs
            // before the instance handler.
            Assert.Equal(new[] { "class:leaf", "own:leaf", "class:middle", "own:middle", "class:root", "own:root" }, Log);

            Log.Clear();
            leaf.RaiseEvent(new RoutedEventArgs(TunnelEvent));
            // Tunnel goes from the root down to the leaf, and here the order on each node is
            // reversed: the instance handler runs before the class handler.
            Assert.Equal(new[] { "own:root", "class:root", "own:middle", "class:middle", "own:leaf", "class:leaf" }, Log);

            Log.Clear();
            middle.RaiseEvent(new RoutedEventArgs(DirectEvent));
            // Direct reaches only the raising node, even though it has a parent.
            Assert.Equal(new[] { "class:middle", "own:middle" }, Log);

            Log.Clear();
            // This handler is added after middle's logging handler, so middle still logs its entry
            // before the event is marked handled.
            middle.AddHandler(BubbleEvent, new RoutedEventHandler((s, e) => e.Handled = true));
            leaf.RaiseEvent(new RoutedEventArgs(BubbleEvent));
            // Once Handled is set on middle, root's handlers no longer run.
            Assert.Equal(new[] { "class:leaf", "own:leaf", "class:middle", "own:middle" }, Log);
        }

        [Fact]
        public void HandlerStoreAndClassHandlerRegistrationRules()
        {
            RoutedEvent first = EventManager.RegisterRoutedEvent("Same", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Node));
            RoutedEvent second = EventManager.RegisterRoutedEvent("Same", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Node));
            // Registering the same name twice for the same owner gives two distinct events rather
            // than failing or reusing the first.
            Assert.NotSame(first, second);

            RoutedEventHandler handler = (s, e) => { };
            Assert.Throws<ArgumentNullException>(() => EventManager.RegisterClassHandler(null, first, handler));
            Assert.Throws<ArgumentNullException>(() => EventManager.RegisterClassHandler(typeof(Node), null, handler));
            Assert.Throws<ArgumentNullException>(() => EventManager.RegisterClassHandler(typeof(Node), first, null));
            // string is no UIElement type, so it is rejected even though every argument is
            // non-null.
            Assert.Throws<ArgumentException>(() => EventManager.RegisterClassHandler(typeof(string), first, handler));

            int count = 0;
            Node node = new Node();
            RoutedEventHandler counter = (s, e) => count++;
            node.AddHandler(first, counter);
            node.AddHandler(first, counter);
            node.RaiseEvent(new RoutedEventArgs(first));
            // The same delegate added twice is kept twice and runs twice: count becomes 2.
            Assert.Equal(2, count);

            EventHandlersStore store = new EventHandlersStore();
            store.AddRoutedEventHandler(second, counter);
            store.RemoveRoutedEventHandler(second, counter);
            // Removing the only handler still leaves the event known to the store.
            Assert.True(store.Contains(second));
        }

        /// <summary>
        /// A bare UIElement subtype that owns the test events; all of its behaviour is inherited.
        /// </summary>
        private class Node : UIElement
        {
        }
    }
}
