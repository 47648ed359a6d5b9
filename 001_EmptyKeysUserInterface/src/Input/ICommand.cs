namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// An action that can be run with a parameter.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Tells whether the command can run now.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>True when the command can run.</returns>
        bool CanExecute(object parameter);

        /// <summary>
        /// Runs the command.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        void Execute(object parameter);
    }
}
