namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Gamepad buttons, D-pad and thumb sticks.
    /// </summary>
    public enum GamepadInput
    {
        /// <summary>The A button.</summary>
        AButton,

        /// <summary>The B button.</summary>
        BButton,

        /// <summary>The X button.</summary>
        XButton,

        /// <summary>The Y button.</summary>
        YButton,

        /// <summary>The D-pad.</summary>
        DPad,

        /// <summary>The left thumb stick.</summary>
        LeftThumbStick,

        /// <summary>The right thumb stick.</summary>
        RightThumbStick,
    }
}
