/*
 * Connects a routed event on a UIElement to an optional command and to a list of TriggerActions.
 * Triggers from a template or style are cloned for each host, and each clone is recorded in the
 * original's styleClones, so hosts do not share actions or bindings; triggers on the host itself
 * are wired without cloning. Wiring creates an EventTriggerSourceListener that acts as the
 * ICommandSource, binds to the host's DataContext when a CommandPath is given, and registers its
 * Handler on the host. DisconnectAllTriggers undoes this through the clone map by stopping the
 * actions and removing the stored handler.
 */
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Input;
using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    public class EventTrigger : TriggerBase
    {
        /// <summary>
        /// Derives from UIElement so it can carry bindings and a DataContext of its own while
        /// acting as the command source for one trigger and one host.
        /// </summary>
        internal class EventTriggerSourceListener : UIElement, ICommandSource
        {

            public static readonly DependencyProperty CommandProperty =
                DependencyProperty.Register("Command", typeof(ICommand), typeof(EventTriggerSourceListener), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

            private EventTrigger eventTrigger;
            private UIElement eventTriggerHost;

            /// <summary>
            /// Without a CommandPath, this returns the Command attached to the trigger. With a
            /// path, it returns the value bound to CommandProperty, which the constructor binds.
            /// </summary>
            public ICommand Command
            {
                get
                {
                    if (String.IsNullOrEmpty(EventTrigger.GetCommandPath(this.eventTrigger)))
                    {
                        return EventTrigger.GetCommand(this.eventTrigger);
                    }
                    return (ICommand)GetValue(CommandProperty);
                }
                set
                {
                    SetValue(CommandProperty, value);
                }
            }

            public object CommandParameter
            {
                get
                {
                    return EventTrigger.GetCommandParameter(this.eventTrigger);
                }
            }

            /// <summary>
            /// With a path, DataContext is bound first to the host's DataContext, and then Command
            /// is bound to the path without a Source, so the path is resolved against the data
            /// context copied from the host.
            /// </summary>
            internal EventTriggerSourceListener(EventTrigger trigger, UIElement host)
            {
                this.eventTrigger = trigger;
                this.eventTriggerHost = host;
                String path = EventTrigger.GetCommandPath(trigger);
                if (!String.IsNullOrEmpty(path))
                {
                    //setup binding from this to control data context
                    SetBinding(DataContextProperty, new Binding("DataContext") { Source = host });

                    //setup binding from this to control command property
                    Binding commandBinding = new Binding(path);
                    SetBinding(CommandProperty, commandBinding);
                }

                // If no CommandParameter was set, the trigger's CommandParameter is bound to the
                // host's DataContext. By default the command then receives the host's data
                // context, and the binding is placed on the trigger, which for templates and
                // styles is the per-host clone.
                if (CommandParameter == null)
                {
                    Binding dataContextBinding = new Binding(DataContextProperty) { Source = host};
                    eventTrigger.SetBinding(EventTrigger.CommandParameterProperty, dataContextBinding);
                }
            }

            /// <summary>
            /// Runs the command first, then invokes every action with the host as its target.
            /// </summary>
            internal void Handler(object sender, RoutedEventArgs e)
            {
                CommandHelpers.ExecuteCommandSource(this);
                foreach (TriggerAction action in eventTrigger.Actions)
                {
                    action.Invoke(this.eventTriggerHost);
                }
            }
        }

        /// <summary>
        /// Command, CommandPath and CommandParameter are attached properties set on the trigger
        /// object itself; Clone copies their current values to each clone.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(EventTrigger), new FrameworkPropertyMetadata(null));

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static readonly DependencyProperty CommandPathProperty =
            DependencyProperty.RegisterAttached("CommandPath", typeof(string), typeof(EventTrigger), new FrameworkPropertyMetadata(null));

        public static string GetCommandPath(DependencyObject obj)
        {
            return (string)obj.GetValue(CommandPathProperty);
        }

        public static void SetCommandPath(DependencyObject obj, string value)
        {
            obj.SetValue(CommandPathProperty, value);
        }

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(EventTrigger), new FrameworkPropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }
        /// <summary>
        /// Maps each host to the clone made for it from this trigger. Clone adds the entry and
        /// DisconnectOneTrigger removes it.
        /// </summary>
        private Dictionary<UIElement, EventTrigger> styleClones = new Dictionary<UIElement, EventTrigger>();
        /// <summary>
        /// Keeps the exact delegate that was passed to AddHandler, so the same instance can be
        /// given to RemoveHandler.
        /// </summary>
        private RoutedEventHandler routedEventHandler;

        public RoutedEvent RoutedEvent { get; set; }

        public List<TriggerAction> Actions
        {
            get;
            private set;
        }

        internal UIElement Source
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of EventTrigger class.
        /// </summary>
        public EventTrigger(RoutedEvent routedEvent)
        {
            Initialize(routedEvent);
        }

        public EventTrigger(RoutedEvent routedEvent, UIElement source)
        {
            Initialize(routedEvent);
            this.Source = source;
        }

        private void Initialize(RoutedEvent routedEvent)
        {

            this.Actions = new List<TriggerAction>();
            this.RoutedEvent = routedEvent;
        }

        /// <summary>
        /// Only EventTrigger entries in the template are handled; a fresh clone is made and wired
        /// for the given host.
        /// </summary>
        internal static void ProcessTriggers(UIElement host, ControlTemplate template)
        {
            // EventTrigger cloning
            foreach (TriggerBase trigger in template.Triggers)
            {
                EventTrigger eventTrigger = trigger as EventTrigger;
                if (eventTrigger != null)
                {
                    EventTrigger eventTriggerClone = eventTrigger.Clone(host);
                    EventTrigger.ProcessOneTrigger(host, eventTriggerClone);
                }
            }
        }

        internal static void ProcessTriggers(UIElement host, Style style)
        {
            // EventTrigger cloning
            foreach (TriggerBase trigger in style.Triggers)
            {
                EventTrigger eventTrigger = trigger as EventTrigger;
                if (eventTrigger != null)
                {
                    EventTrigger eventTriggerClone = eventTrigger.Clone(host);
                    EventTrigger.ProcessOneTrigger(host, eventTriggerClone);
                }
            }
        }

        /// <summary>
        /// Triggers declared on the host are wired directly without cloning, so they get no
        /// styleClones entry.
        /// </summary>
        internal static void ProcessTriggers(UIElement host)
        {
            foreach (TriggerBase trigger in host.Triggers)
            {
                EventTrigger eventTrigger = trigger as EventTrigger;
                if (eventTrigger != null)
                {
                    EventTrigger.ProcessOneTrigger(host, eventTrigger);
                }
            }
        }

        /// <summary>
        /// The delegate is stored on the trigger before it is added to the host. Wiring the same
        /// trigger a second time overwrites the stored delegate, after which only the newer one can
        /// be removed.
        /// </summary>
        private static void ProcessOneTrigger(UIElement host, EventTrigger eventTrigger)
        {
            eventTrigger.Source = host;
            EventTrigger.EventTriggerSourceListener source =
                new EventTrigger.EventTriggerSourceListener(eventTrigger, host);
            eventTrigger.routedEventHandler = new RoutedEventHandler(source.Handler);
            host.AddHandler(eventTrigger.RoutedEvent, eventTrigger.routedEventHandler);
        }

        /// <summary>
        /// Call this with the original template or style triggers; each one finds its clone for
        /// this host through styleClones.
        /// </summary>
        internal static void DisconnectAllTriggers(UIElement host, List<TriggerBase> triggers)
        {
            foreach (TriggerBase trigger in triggers)
            {
                EventTrigger eventTrigger = trigger as EventTrigger;
                if (eventTrigger != null)
                {
                    eventTrigger.DisconnectOneTrigger(host);
                }
            }
        }

        /// <summary>
        /// Requires an earlier Clone(host) on this trigger; otherwise the dictionary lookup throws
        /// KeyNotFoundException. Actions are stopped before the handler is removed and the clone
        /// entry is dropped.
        /// </summary>
        private void DisconnectOneTrigger(UIElement host)
        {
            EventTrigger trigger = styleClones[host];
            foreach (TriggerAction triggerAction in trigger.Actions)
            {
                triggerAction.Stop(host);
            }
            host.RemoveHandler(trigger.RoutedEvent, trigger.routedEventHandler);
            trigger.routedEventHandler = null;
            styleClones.Remove(host);
        }

        /// <summary>
        /// Each action is cloned, while the RoutedEvent is shared by reference. The attached values
        /// are copied as current values, not as bindings. Cloning again for the same host replaces
        /// the earlier map entry.
        /// </summary>
        internal EventTrigger Clone(UIElement host)
        {
            EventTrigger trigger = new EventTrigger(this.RoutedEvent);
            foreach (TriggerAction action in this.Actions)
            {
                TriggerAction clone = action.Clone();
                trigger.AddAction(clone);
            }
            EventTrigger.SetCommand(trigger, EventTrigger.GetCommand(this));
            EventTrigger.SetCommandPath(trigger, EventTrigger.GetCommandPath(this));
            EventTrigger.SetCommandParameter(trigger, EventTrigger.GetCommandParameter(this));

            this.styleClones[host] = trigger;

            return trigger;
        }

        public void AddAction(TriggerAction action)
        {
            this.Actions.Add(action);
        }

        public void RemoveAction(TriggerAction action)
        {
            this.Actions.Remove(action);
        }
    }
}
