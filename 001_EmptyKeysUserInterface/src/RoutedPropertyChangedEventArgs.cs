namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The data of a routed event that reports a property's old and new value.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoutedPropertyChangedEventArgs{T}"/> class.
        /// </summary>
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue, RoutedEvent routedEvent)
            : base(routedEvent)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public T OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public T NewValue { get; private set; }

        /// <summary>
        /// Calls a typed handler.
        /// </summary>
        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            RoutedPropertyChangedEventHandler<T> handler = genericHandler as RoutedPropertyChangedEventHandler<T>;
            if (handler != null)
            {
                handler(genericTarget, this);
            }
            else
            {
                base.InvokeEventHandler(genericHandler, genericTarget);
            }
        }
    }
}
