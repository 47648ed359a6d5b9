namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// A property value that stands for a resource, looked up by key when it is read.
    /// </summary>
    public class ResourceReferenceExpression
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceReferenceExpression"/> class.
        /// </summary>
        /// <param name="resourceKey">The resource key.</param>
        public ResourceReferenceExpression(object resourceKey)
        {
            this.ResourceKey = resourceKey;
        }

        /// <summary>
        /// Gets the resource key.
        /// </summary>
        public object ResourceKey { get; private set; }

        /// <summary>
        /// Finds the resource for d, null when it is not an element or has no such resource.
        /// </summary>
        /// <param name="d">The object the value belongs to.</param>
        public object GetValue(DependencyObject d)
        {
            UIElement element = d as UIElement;
            return element == null ? null : element.FindResource(this.ResourceKey);
        }
    }
}
