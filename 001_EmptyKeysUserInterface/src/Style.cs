using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A set of property values (setters) and triggers applied together to an element; a style
    /// keyed by a type is that type's implicit style.
    /// </summary>
    public class Style
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class.
        /// </summary>
        public Style()
        {
            this.Setters = new List<Setter>();
            this.Triggers = new List<TriggerBase>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class for a target type.
        /// </summary>
        /// <param name="targetType">The type the style is meant for.</param>
        public Style(Type targetType)
            : this()
        {
            this.TargetType = targetType;
        }

        /// <summary>
        /// Gets or sets the type the style is meant for.
        /// </summary>
        public Type TargetType { get; set; }

        /// <summary>
        /// Gets the setters.
        /// </summary>
        public List<Setter> Setters { get; private set; }

        /// <summary>
        /// Gets the triggers.
        /// </summary>
        public List<TriggerBase> Triggers { get; private set; }
    }
}
