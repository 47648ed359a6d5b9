using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A property trigger: while Property has Value on the host, the setters apply; when it stops,
    /// they are undone.
    /// </summary>
    public class Trigger : TriggerBase
    {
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
    }
}
