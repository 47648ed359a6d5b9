namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Listens to a pressed/released input and can repeat a held press.
    /// </summary>
    public abstract class RepeatInputListener : InputListener<bool>
    {
        /// <summary>
        /// Whether the held press repeats; cleared on release.
        /// </summary>
        protected bool repeatEnabled;

        private double heldTime;
        private double nextRepeatTime;
        private int repeatInterval;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatInputListener"/> class.
        /// </summary>
        /// <param name="getCurrentValue">Reads whether the input is pressed.</param>
        protected RepeatInputListener(InputListenerGetCurrentValueDelegate getCurrentValue)
            : base(getCurrentValue)
        {
        }

        /// <summary>
        /// Occurs when the input is pressed, and again on each repeat.
        /// </summary>
        internal event InputListenerDelegate Pressed;

        /// <summary>
        /// Occurs when the input is released.
        /// </summary>
        internal event InputListenerDelegate Released;

        /// <summary>
        /// Repeats the press while it is held: first after <paramref name="delay"/>, then every
        /// <paramref name="interval"/> (milliseconds). Ends with the release. Handlers call this on
        /// every press, repeats included, so a call while repeating changes nothing.
        /// </summary>
        /// <param name="delay">The time before the first repeat.</param>
        /// <param name="interval">The time between repeats.</param>
        public void EnableRepeat(int delay, int interval)
        {
            if (this.repeatEnabled)
            {
                return;
            }

            this.repeatEnabled = true;
            this.heldTime = 0;
            this.nextRepeatTime = delay;
            this.repeatInterval = interval;
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            if (!this.currentValue)
            {
                this.repeatEnabled = false;
            }
            else if (this.repeatEnabled && this.lastValue)
            {
                this.heldTime += this.elapsedGameTime;
                if (this.heldTime >= this.nextRepeatTime)
                {
                    // A repeat looks like a fresh press to this class and to subclasses.
                    this.nextRepeatTime += this.repeatInterval;
                    this.lastValue = false;
                }
            }

            if (this.currentValue && !this.lastValue)
            {
                this.Pressed?.Invoke();
            }
            else if (!this.currentValue && this.lastValue)
            {
                this.Released?.Invoke();
            }
        }
    }
}
