namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Pages of the virtual keyboard.
    /// </summary>
    public enum VirtualKeyboardMode
    {
        /// <summary>Letters.</summary>
        Letters,

        /// <summary>Digits and symbols.</summary>
        Numbers,
    }
}
