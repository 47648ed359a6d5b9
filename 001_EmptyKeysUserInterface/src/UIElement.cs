using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Themes;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The element tree and routed events: parent, name, data context, resources, handlers.
    /// </summary>
    public partial class UIElement : DependencyObject
    {
        /// <summary>
        /// Identifies the DataContext dependency property; children inherit it.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(UIElement),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly List<UIElement> treeChildren = new List<UIElement>();
        private UIElement parent;
        private string name = string.Empty;
        private Dictionary<object, object> resources;
        private EventHandlersStore eventHandlers;
        private DependencyObjectType dependencyObjectType;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIElement"/> class.
        /// </summary>
        public UIElement()
        {
        }

        /// <summary>
        /// Gets or sets the parent element. Setting it moves the element under the new parent, and
        /// the values it inherits follow.
        /// </summary>
        public UIElement Parent
        {
            get
            {
                return this.parent;
            }

            set
            {
                if (this.parent == value)
                {
                    return;
                }

                List<DependencyProperty> inheriting = DependencyProperty.InheritingProperties;
                object[] oldValues = new object[inheriting.Count];
                for (int i = 0; i < oldValues.Length; i++)
                {
                    oldValues[i] = this.HasOwnValue(inheriting[i]) ? null : this.GetValue(inheriting[i]);
                }

                if (this.parent != null)
                {
                    this.parent.treeChildren.Remove(this);
                }

                this.parent = value;
                if (value != null)
                {
                    value.treeChildren.Add(this);
                }

                for (int i = 0; i < oldValues.Length; i++)
                {
                    DependencyProperty property = inheriting[i];
                    if (!this.HasOwnValue(property))
                    {
                        object newValue = this.GetValue(property);
                        if (!Equals(oldValues[i], newValue))
                        {
                            this.NotifyPropertyChange(property, oldValues[i], newValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the control whose template created this element.
        /// </summary>
        public UIElement TemplatedParent { get; set; }

        /// <summary>
        /// Gets or sets the name; empty by default.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets any object the host wants to keep with the element.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets or sets the data context; children inherit it.
        /// </summary>
        public object DataContext
        {
            get { return this.GetValue(DataContextProperty); }
            set { this.SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// Gets the resources of this element, found by FindResource here and below.
        /// </summary>
        public Dictionary<object, object> Resources
        {
            get
            {
                if (this.resources == null)
                {
                    this.resources = new Dictionary<object, object>();
                }

                return this.resources;
            }
        }

        /// <summary>
        /// Gets the elements whose parent is this element, in the order they were attached.
        /// </summary>
        internal List<UIElement> TreeChildren
        {
            get { return this.treeChildren; }
        }

        internal override DependencyObject InheritanceParent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// Finds a resource by key in this element, then its ancestors, then the default theme.
        /// </summary>
        /// <param name="key">The key; a type finds the style or template of that type.</param>
        /// <returns>The resource, or null when there is none.</returns>
        public object FindResource(object key)
        {
            object value;
            for (UIElement element = this; element != null; element = element.parent)
            {
                if (element.resources != null && element.resources.TryGetValue(key, out value))
                {
                    return value;
                }
            }

            if (DefaultTheme.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Adds a handler for a routed event on this element.
        /// </summary>
        public void AddHandler(RoutedEvent routedEvent, Delegate handler)
        {
            if (this.eventHandlers == null)
            {
                this.eventHandlers = new EventHandlersStore();
            }

            this.eventHandlers.AddRoutedEventHandler(routedEvent, handler);
        }

        /// <summary>
        /// Removes a handler of a routed event from this element.
        /// </summary>
        public void RemoveHandler(RoutedEvent routedEvent, Delegate handler)
        {
            if (this.eventHandlers != null)
            {
                this.eventHandlers.RemoveRoutedEventHandler(routedEvent, handler);
            }
        }

        /// <summary>
        /// Raises a routed event from this element: on this element alone (Direct), or on it and
        /// each ancestor (Bubble upwards, Tunnel downwards). On each element the class handlers run
        /// before its own; once a handler sets Handled the rest are skipped.
        /// </summary>
        /// <param name="e">The event data; Source is set to this element when unset.</param>
        public void RaiseEvent(RoutedEventArgs e)
        {
            if (e.Source == null)
            {
                e.Source = this;
            }

            RoutedEvent routedEvent = e.RoutedEvent;
            EventRoute route = new EventRoute();
            for (UIElement element = this; element != null; element = element.parent)
            {
                element.AddToEventRoute(route, routedEvent);
                if (routedEvent.RoutingStrategy == RoutingStrategy.Direct)
                {
                    break;
                }
            }

            route.InvokeHandlers(this, e);
        }

        internal override void OnInheritedValueChanged(DependencyProperty property, object oldValue, object newValue)
        {
            UIElement[] children = this.treeChildren.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                if (!children[i].HasOwnValue(property))
                {
                    children[i].NotifyPropertyChange(property, oldValue, newValue);
                }
            }
        }

        private void AddToEventRoute(EventRoute route, RoutedEvent routedEvent)
        {
            if (this.dependencyObjectType == null)
            {
                this.dependencyObjectType = DependencyObjectType.FromSystemTypeInternal(this.GetType());
            }

            Delegate classHandlers = EventManager.GetClassDelegates(this.dependencyObjectType, routedEvent);
            if (classHandlers != null)
            {
                foreach (Delegate handler in classHandlers.GetInvocationList())
                {
                    route.Add(this, handler);
                }
            }

            if (this.eventHandlers != null)
            {
                Delegate handlers = this.eventHandlers[routedEvent.GlobalIndex];
                if (handlers != null)
                {
                    foreach (Delegate handler in handlers.GetInvocationList())
                    {
                        route.Add(this, handler);
                    }
                }
            }
        }
    }
}
