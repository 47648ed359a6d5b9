using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Maps keys to the characters they type: a plain US layout.
    /// </summary>
    public class KeyboardLayout
    {
        private readonly Dictionary<KeyCode, string> characters = new Dictionary<KeyCode, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardLayout"/> class with the US layout.
        /// </summary>
        public KeyboardLayout()
        {
            // Each entry holds the character without and with Shift.
            for (KeyCode key = KeyCode.A; key <= KeyCode.Z; key++)
            {
                char letter = (char)('a' + (key - KeyCode.A));
                this.characters[key] = new string(new[] { letter, char.ToUpperInvariant(letter) });
            }

            string shiftedDigits = ")!@#$%^&*(";
            for (int i = 0; i < 10; i++)
            {
                this.characters[KeyCode.D0 + i] = new string(new[] { (char)('0' + i), shiftedDigits[i] });
                this.characters[KeyCode.Keypad0 + i] = new string((char)('0' + i), 2);
            }

            this.characters[KeyCode.Space] = "  ";
            this.characters[KeyCode.Multiply] = "**";
            this.characters[KeyCode.Add] = "++";
            this.characters[KeyCode.Subtract] = "--";
            this.characters[KeyCode.Decimal] = "..";
            this.characters[KeyCode.Divide] = "//";
            this.characters[KeyCode.OemSemicolon] = ";:";
            this.characters[KeyCode.OemPlus] = "=+";
            this.characters[KeyCode.OemComma] = ",<";
            this.characters[KeyCode.OemMinus] = "-_";
            this.characters[KeyCode.OemPeriod] = ".>";
            this.characters[KeyCode.OemQuestion] = "/?";
            this.characters[KeyCode.OemTilde] = "`~";
            this.characters[KeyCode.OemOpenBrackets] = "[{";
            this.characters[KeyCode.OemPipe] = "\\|";
            this.characters[KeyCode.OemCloseBrackets] = "]}";
            this.characters[KeyCode.OemQuotes] = "'\"";
        }

        /// <summary>
        /// Gets the character a key types.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="shift">Whether Shift is held.</param>
        /// <param name="character">The character, or '\0' when the key types none.</param>
        /// <returns>True when the key types a character.</returns>
        public bool GetInputCharacter(KeyCode key, bool shift, out char character)
        {
            string pair;
            if (this.characters.TryGetValue(key, out pair))
            {
                character = pair[shift ? 1 : 0];
                return true;
            }

            character = '\0';
            return false;
        }
    }
}
