namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// An object that runs a command with a parameter.
    /// </summary>
    public interface ICommandSource
    {
        /// <summary>
        /// Gets the command.
        /// </summary>
        ICommand Command { get; }

        /// <summary>
        /// Gets the parameter passed to the command.
        /// </summary>
        object CommandParameter { get; }
    }
}
