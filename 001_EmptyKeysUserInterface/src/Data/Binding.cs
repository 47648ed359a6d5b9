namespace EmptyKeys.UserInterface.Data
{
    /// <summary>
    /// Describes how a target property follows a source value: the path (a property name) read from
    /// <see cref="Source"/>, or from the target's DataContext when no source is set.
    /// </summary>
    public class Binding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Binding"/> class for a dependency property
        /// of the source; the path is the property's name.
        /// </summary>
        /// <param name="property">The source property.</param>
        public Binding(DependencyProperty property)
        {
            this.SourceProperty = property;
            this.PropertyName = property.Name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Binding"/> class.
        /// </summary>
        /// <param name="path">The name of the source property.</param>
        public Binding(string path)
        {
            this.PropertyName = path;
        }

        /// <summary>
        /// Gets or sets the direction of the data flow. Default binds two-way where the target
        /// property's metadata asks for it, else one-way.
        /// </summary>
        public BindingMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the name of the source property (the path).
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the source object; when null the target's DataContext is the source.
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// Gets the source dependency property given to the constructor, if any.
        /// </summary>
        internal DependencyProperty SourceProperty { get; private set; }
    }
}
