using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Arguments of key events. The source is the key's <see cref="KeyInputListener"/>, so a
    /// handler can switch on key repeat.
    /// </summary>
    public class KeyEventArgs : InputEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyEventArgs"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="source">The source.</param>
        public KeyEventArgs(KeyCode key, double timestamp, RoutedEvent routedEvent, object source)
            : base(timestamp, routedEvent, source)
        {
            this.Key = key;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public KeyCode Key { get; private set; }

        /// <inheritdoc />
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            KeyEventHandler handler = genericHandler as KeyEventHandler;
            if (handler != null)
            {
                handler(genericTarget, this);
            }
            else
            {
                base.InvokeEventHandler(genericHandler, genericTarget);
            }
        }
    }
}
