namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Base of the arguments of every input event; carries the time of the frame that produced it.
    /// </summary>
    public class InputEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputEventArgs"/> class.
        /// </summary>
        /// <param name="timestamp">The time of the input, in seconds since the first input frame.</param>
        /// <param name="routedEvent">The routed event.</param>
        public InputEventArgs(double timestamp, RoutedEvent routedEvent)
            : base(routedEvent)
        {
            this.Timestamp = timestamp;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InputEventArgs"/> class.
        /// </summary>
        /// <param name="timestamp">The time of the input, in seconds since the first input frame.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source of the event.</param>
        public InputEventArgs(double timestamp, RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
            this.Timestamp = timestamp;
        }

        /// <summary>
        /// Gets the time of the input, in seconds since the first input frame.
        /// </summary>
        public double Timestamp { get; private set; }
    }
}
