namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The default value, options and callbacks of a dependency property.
    /// </summary>
    public class FrameworkPropertyMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameworkPropertyMetadata"/> class.
        /// </summary>
        public FrameworkPropertyMetadata(object defaultValue)
            : this(defaultValue, FrameworkPropertyMetadataOptions.None, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameworkPropertyMetadata"/> class.
        /// </summary>
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags)
            : this(defaultValue, flags, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameworkPropertyMetadata"/> class.
        /// </summary>
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback)
            : this(defaultValue, flags, propertyChangedCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameworkPropertyMetadata"/> class.
        /// </summary>
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback)
        {
            this.DefaultValue = defaultValue;
            this.Options = flags;
            this.PropertyChangedCallback = propertyChangedCallback;
            this.CoerceValueCallback = coerceValueCallback;
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public object DefaultValue { get; internal set; }

        internal FrameworkPropertyMetadataOptions Options { get; private set; }

        internal PropertyChangedCallback PropertyChangedCallback { get; private set; }

        internal CoerceValueCallback CoerceValueCallback { get; private set; }

        internal bool Inherits
        {
            get { return (this.Options & FrameworkPropertyMetadataOptions.Inherits) != 0; }
        }
    }
}
