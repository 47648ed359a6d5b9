namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Forwarding of input to other elements.
    /// </summary>
    public static partial class CommandHelpers
    {
        /// <summary>
        /// Raises a gamepad button press again on another element (PreviewGamepadDown, then
        /// GamepadDown); the original args become handled when the element handles it.
        /// </summary>
        /// <param name="target">The element.</param>
        /// <param name="args">The input event data; only gamepad button args are forwarded.</param>
        internal static void TranslateInput(UIElement target, InputEventArgs args)
        {
            GamepadButtonEventArgs buttonArgs = args as GamepadButtonEventArgs;
            if (buttonArgs != null && InputManager.RaiseGamepadDown(target, buttonArgs.ChangeButton, buttonArgs.Timestamp, buttonArgs.InputListener))
            {
                args.Handled = true;
            }
        }
    }
}
