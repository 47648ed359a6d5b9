namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Helpers that run commands.
    /// </summary>
    public static partial class CommandHelpers
    {
        /// <summary>
        /// Runs the source's command with its parameter, if there is a command and it can execute.
        /// </summary>
        /// <param name="commandSource">The command source.</param>
        internal static void ExecuteCommandSource(ICommandSource commandSource)
        {
            ICommand command = commandSource.Command;
            if (command == null)
            {
                return;
            }

            object parameter = commandSource.CommandParameter;
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
