namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Keyboard keys, numbered as Windows virtual-key codes.
    /// </summary>
    public enum KeyCode
    {
        /// <summary>No key.</summary>
        None = 0,

        /// <summary>Backspace.</summary>
        Backspace = 8,

        /// <summary>Tab.</summary>
        Tab = 9,

        /// <summary>Enter.</summary>
        Enter = 13,

        /// <summary>Pause.</summary>
        Pause = 19,

        /// <summary>Caps Lock.</summary>
        CapsLock = 20,

        /// <summary>Escape.</summary>
        Escape = 27,

        /// <summary>Space.</summary>
        Space = 32,

        /// <summary>Page Up.</summary>
        PageUp = 33,

        /// <summary>Page Down.</summary>
        PageDown = 34,

        /// <summary>End.</summary>
        End = 35,

        /// <summary>Home.</summary>
        Home = 36,

        /// <summary>Left arrow.</summary>
        Left = 37,

        /// <summary>Up arrow.</summary>
        Up = 38,

        /// <summary>Right arrow.</summary>
        Right = 39,

        /// <summary>Down arrow.</summary>
        Down = 40,

        /// <summary>Print Screen.</summary>
        PrintScreen = 44,

        /// <summary>Insert.</summary>
        Insert = 45,

        /// <summary>Delete.</summary>
        Delete = 46,

        /// <summary>Digit 0.</summary>
        D0 = 48,

        /// <summary>Digit 1.</summary>
        D1 = 49,

        /// <summary>Digit 2.</summary>
        D2 = 50,

        /// <summary>Digit 3.</summary>
        D3 = 51,

        /// <summary>Digit 4.</summary>
        D4 = 52,

        /// <summary>Digit 5.</summary>
        D5 = 53,

        /// <summary>Digit 6.</summary>
        D6 = 54,

        /// <summary>Digit 7.</summary>
        D7 = 55,

        /// <summary>Digit 8.</summary>
        D8 = 56,

        /// <summary>Digit 9.</summary>
        D9 = 57,

        /// <summary>Letter A.</summary>
        A = 65,

        /// <summary>Letter B.</summary>
        B = 66,

        /// <summary>Letter C.</summary>
        C = 67,

        /// <summary>Letter D.</summary>
        D = 68,

        /// <summary>Letter E.</summary>
        E = 69,

        /// <summary>Letter F.</summary>
        F = 70,

        /// <summary>Letter G.</summary>
        G = 71,

        /// <summary>Letter H.</summary>
        H = 72,

        /// <summary>Letter I.</summary>
        I = 73,

        /// <summary>Letter J.</summary>
        J = 74,

        /// <summary>Letter K.</summary>
        K = 75,

        /// <summary>Letter L.</summary>
        L = 76,

        /// <summary>Letter M.</summary>
        M = 77,

        /// <summary>Letter N.</summary>
        N = 78,

        /// <summary>Letter O.</summary>
        O = 79,

        /// <summary>Letter P.</summary>
        P = 80,

        /// <summary>Letter Q.</summary>
        Q = 81,

        /// <summary>Letter R.</summary>
        R = 82,

        /// <summary>Letter S.</summary>
        S = 83,

        /// <summary>Letter T.</summary>
        T = 84,

        /// <summary>Letter U.</summary>
        U = 85,

        /// <summary>Letter V.</summary>
        V = 86,

        /// <summary>Letter W.</summary>
        W = 87,

        /// <summary>Letter X.</summary>
        X = 88,

        /// <summary>Letter Y.</summary>
        Y = 89,

        /// <summary>Letter Z.</summary>
        Z = 90,

        /// <summary>Left Windows key.</summary>
        LWin = 91,

        /// <summary>Right Windows key.</summary>
        RWin = 92,

        /// <summary>Menu key.</summary>
        Apps = 93,

        /// <summary>Keypad 0.</summary>
        Keypad0 = 96,

        /// <summary>Keypad 1.</summary>
        Keypad1 = 97,

        /// <summary>Keypad 2.</summary>
        Keypad2 = 98,

        /// <summary>Keypad 3.</summary>
        Keypad3 = 99,

        /// <summary>Keypad 4.</summary>
        Keypad4 = 100,

        /// <summary>Keypad 5.</summary>
        Keypad5 = 101,

        /// <summary>Keypad 6.</summary>
        Keypad6 = 102,

        /// <summary>Keypad 7.</summary>
        Keypad7 = 103,

        /// <summary>Keypad 8.</summary>
        Keypad8 = 104,

        /// <summary>Keypad 9.</summary>
        Keypad9 = 105,

        /// <summary>Keypad *.</summary>
        Multiply = 106,

        /// <summary>Keypad +.</summary>
        Add = 107,

        /// <summary>Separator.</summary>
        Separator = 108,

        /// <summary>Keypad -.</summary>
        Subtract = 109,

        /// <summary>Keypad ..</summary>
        Decimal = 110,

        /// <summary>Keypad /.</summary>
        Divide = 111,

        /// <summary>F1.</summary>
        F1 = 112,

        /// <summary>F2.</summary>
        F2 = 113,

        /// <summary>F3.</summary>
        F3 = 114,

        /// <summary>F4.</summary>
        F4 = 115,

        /// <summary>F5.</summary>
        F5 = 116,

        /// <summary>F6.</summary>
        F6 = 117,

        /// <summary>F7.</summary>
        F7 = 118,

        /// <summary>F8.</summary>
        F8 = 119,

        /// <summary>F9.</summary>
        F9 = 120,

        /// <summary>F10.</summary>
        F10 = 121,

        /// <summary>F11.</summary>
        F11 = 122,

        /// <summary>F12.</summary>
        F12 = 123,

        /// <summary>Num Lock.</summary>
        NumLock = 144,

        /// <summary>Scroll Lock.</summary>
        ScrollLock = 145,

        /// <summary>Left Shift.</summary>
        LeftShift = 160,

        /// <summary>Right Shift.</summary>
        RightShift = 161,

        /// <summary>Left Control.</summary>
        LeftControl = 162,

        /// <summary>Right Control.</summary>
        RightControl = 163,

        /// <summary>Left Alt.</summary>
        LeftAlt = 164,

        /// <summary>Right Alt.</summary>
        RightAlt = 165,

        /// <summary>; and :.</summary>
        OemSemicolon = 186,

        /// <summary>= and +.</summary>
        OemPlus = 187,

        /// <summary>, and &lt;.</summary>
        OemComma = 188,

        /// <summary>- and _.</summary>
        OemMinus = 189,

        /// <summary>. and &gt;.</summary>
        OemPeriod = 190,

        /// <summary>/ and ?.</summary>
        OemQuestion = 191,

        /// <summary>` and ~.</summary>
        OemTilde = 192,

        /// <summary>[ and {.</summary>
        OemOpenBrackets = 219,

        /// <summary>\ and |.</summary>
        OemPipe = 220,

        /// <summary>] and }.</summary>
        OemCloseBrackets = 221,

        /// <summary>' and ".</summary>
        OemQuotes = 222,
    }
}
