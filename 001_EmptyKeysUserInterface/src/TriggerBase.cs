namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Base of the triggers held by styles, templates and elements.
    /// </summary>
    public abstract class TriggerBase : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerBase"/> class.
        /// </summary>
        protected TriggerBase()
        {
        }
    }
}
