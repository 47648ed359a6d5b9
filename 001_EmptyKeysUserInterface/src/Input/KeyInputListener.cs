namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Listens to one keyboard key; it is the source of that key's events.
    /// </summary>
    public class KeyInputListener : RepeatInputListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyInputListener"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public KeyInputListener(KeyCode key)
            : base(null)
        {
            this.Key = key;
            this.getCurrentValue = () => Engine.Instance.InputDevice.KeyboardState.IsKeyPressed(key);
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public KeyCode Key { get; private set; }
    }
}
