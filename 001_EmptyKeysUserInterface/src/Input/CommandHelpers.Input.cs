namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Input translation of the command helpers.
    /// </summary>
    public static partial class CommandHelpers
    {
        internal static void TranslateInput(UIElement target, InputEventArgs args)
        {
        }
    }
}
