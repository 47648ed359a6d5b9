namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Base of <see cref="RowDefinition"/> and <see cref="ColumnDefinition"/>: the size a grid
    /// row or column asks for, with its bounds.
    /// </summary>
    public abstract class DefinitionBase : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionBase"/> class.
        /// </summary>
        protected DefinitionBase()
        {
        }

        /// <summary>
        /// Gets or sets the name (used to find the definition in a template).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the upper bound of the size.
        /// </summary>
        internal abstract float UserMaxSize { get; }

        /// <summary>
        /// Gets the lower bound of the size.
        /// </summary>
        internal abstract float UserMinSize { get; }

        /// <summary>
        /// Gets the requested size.
        /// </summary>
        internal abstract GridLength UserSize { get; }

        /// <summary>
        /// Gets or sets the grid that owns this definition.
        /// </summary>
        internal UIElement Parent { get; set; }

        /// <summary>
        /// Gets or sets the size the grid gave this definition in the last layout pass.
        /// </summary>
        internal float ActualSize { get; set; }

        /// <summary>
        /// Gets or sets the start of this definition in the grid in the last arrange pass.
        /// </summary>
        internal float Offset { get; set; }

        /// <summary>
        /// Asks the owning grid to measure again when a property marked AffectsParentMeasure changes.
        /// </summary>
        /// <param name="property">The changed property.</param>
        protected override void OnPropertyChanged(DependencyProperty property)
        {
            base.OnPropertyChanged(property);
            if (this.Parent != null && (property.DefaultMetadata.Options & FrameworkPropertyMetadataOptions.AffectsParentMeasure) != 0)
            {
                this.Parent.InvalidateMeasure();
            }
        }
    }
}
