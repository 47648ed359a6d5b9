using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A property trigger: while Property has Value on the host, the setters apply; when it stops,
    /// they are undone (the host's earlier local values, or its bound values, come back).
    /// </summary>
    public class Trigger : TriggerBase
    {
        /// <summary>
        /// The local values the setters replaced, per host on which the trigger holds.
        /// </summary>
        private readonly ConditionalWeakTable<UIElement, Dictionary<DependencyProperty, object>> applied =
            new ConditionalWeakTable<UIElement, Dictionary<DependencyProperty, object>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Trigger"/> class.
        /// </summary>
        public Trigger()
        {
            this.Setters = new List<Setter>();
        }

        /// <summary>
        /// Gets or sets the watched property.
        /// </summary>
        public DependencyProperty Property { get; set; }

        /// <summary>
        /// Gets or sets the value that makes the trigger apply.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets the setters applied while the trigger holds.
        /// </summary>
        public List<Setter> Setters { get; private set; }

        /// <summary>
        /// Applies or undoes the setters on a host, whichever its current value of Property calls for.
        /// </summary>
        /// <param name="host">The host.</param>
        internal void Evaluate(UIElement host)
        {
            if (Equals(host.GetValue(this.Property), this.Property.ConvertValue(this.Value)))
            {
                this.Apply(host);
            }
            else
            {
                this.Undo(host);
            }
        }

        /// <summary>
        /// Undoes the setters on a host, if they were applied there.
        /// </summary>
        /// <param name="host">The host.</param>
        internal void Undo(UIElement host)
        {
            Dictionary<DependencyProperty, object> oldValues;
            if (!this.applied.TryGetValue(host, out oldValues))
            {
                return;
            }

            this.applied.Remove(host);
            foreach (KeyValuePair<DependencyProperty, object> pair in oldValues)
            {
                host.SetValue(pair.Key, pair.Value);
                host.RefreshBinding(pair.Key);
            }
        }

        private void Apply(UIElement host)
        {
            Dictionary<DependencyProperty, object> oldValues;
            if (this.applied.TryGetValue(host, out oldValues))
            {
                return;
            }

            oldValues = new Dictionary<DependencyProperty, object>();
            this.applied.Add(host, oldValues);
            for (int i = 0; i < this.Setters.Count; i++)
            {
                Setter setter = this.Setters[i];
                if (!oldValues.ContainsKey(setter.Property))
                {
                    oldValues.Add(setter.Property, host.ReadLocalValue(setter.Property));
                }

                host.SetValue(setter.Property, setter.Value);
            }
        }
    }
}
