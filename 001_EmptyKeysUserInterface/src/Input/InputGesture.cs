namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// A gesture that input events can be compared with.
    /// </summary>
    public abstract class InputGesture
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputGesture"/> class.
        /// </summary>
        protected InputGesture()
        {
        }

        /// <summary>
        /// Tells whether the input event matches this gesture.
        /// </summary>
        /// <param name="args">The input event data.</param>
        /// <returns>True when it matches.</returns>
        public abstract bool Matches(InputEventArgs args);
    }
}
