namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// The keyboard state of the current frame; the engine refreshes it in <see cref="Update"/>.
    /// </summary>
    public abstract class KeyboardStateBase
    {
        /// <summary>
        /// Tells whether a key is held down.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True when the key is down.</returns>
        public abstract bool IsKeyPressed(KeyCode key);

        /// <summary>
        /// Reads the state of this frame.
        /// </summary>
        public abstract void Update();
    }
}
