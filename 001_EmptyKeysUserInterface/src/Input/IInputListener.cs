namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// An input listener polled once a frame.
    /// </summary>
    public interface IInputListener
    {
        /// <summary>
        /// Polls the input.
        /// </summary>
        /// <param name="elapsedGameTime">The time since the last frame, in milliseconds.</param>
        void Update(double elapsedGameTime);
    }
}
