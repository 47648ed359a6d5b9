using System;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The property whose effective value changed, with its old and new values.
    /// </summary>
    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="property">The property.</param>
        public DependencyPropertyChangedEventArgs(object newValue, object oldValue, DependencyProperty property)
        {
            this.NewValue = newValue;
            this.OldValue = oldValue;
            this.Property = property;
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public object NewValue { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public object OldValue { get; private set; }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public DependencyProperty Property { get; private set; }
    }
}
