namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Listens to a mouse button, a gamepad button or the D-pad.
    /// </summary>
    internal sealed class ButtonInputListener : RepeatInputListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonInputListener"/> class.
        /// </summary>
        /// <param name="getCurrentValue">Reads whether the input is pressed.</param>
        public ButtonInputListener(InputListenerGetCurrentValueDelegate getCurrentValue)
            : base(getCurrentValue)
        {
        }
    }
}
