namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A property and the value a style or trigger gives it.
    /// </summary>
    public class Setter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Setter"/> class.
        /// </summary>
        public Setter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Setter"/> class.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public Setter(DependencyProperty property, object value)
        {
            this.Property = property;
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the property.
        /// </summary>
        public DependencyProperty Property { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value { get; set; }
    }
}
