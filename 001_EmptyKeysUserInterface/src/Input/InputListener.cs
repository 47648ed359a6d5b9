namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Polls one input value each frame and keeps the value of the frame before.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public abstract class InputListener<T> : IInputListener
    {
        /// <summary>
        /// The value of this frame.
        /// </summary>
        protected T currentValue;

        /// <summary>
        /// The value of the frame before.
        /// </summary>
        protected T lastValue;

        /// <summary>
        /// Reads the current value.
        /// </summary>
        protected InputListenerGetCurrentValueDelegate getCurrentValue;

        /// <summary>
        /// The time since the last frame, in milliseconds, as given to <see cref="Update"/>.
        /// </summary>
        protected double elapsedGameTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputListener{T}"/> class.
        /// </summary>
        /// <param name="getCurrentValue">Reads the current value.</param>
        protected InputListener(InputListenerGetCurrentValueDelegate getCurrentValue)
        {
            this.getCurrentValue = getCurrentValue;
        }

        /// <summary>
        /// Reads the current value of the input.
        /// </summary>
        /// <returns>The value.</returns>
        public delegate T InputListenerGetCurrentValueDelegate();

        /// <summary>
        /// Moves the current value to the last value, reads the new one and runs <see cref="OnUpdate"/>.
        /// </summary>
        /// <param name="elapsedGameTime">The time since the last frame, in milliseconds.</param>
        public void Update(double elapsedGameTime)
        {
            this.elapsedGameTime = elapsedGameTime;
            this.lastValue = this.currentValue;
            this.currentValue = this.getCurrentValue();
            this.OnUpdate();
        }

        /// <summary>
        /// Called after the value was read.
        /// </summary>
        protected virtual void OnUpdate()
        {
        }
    }
}
