using System;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Data of the RequestBringIntoView routed event: the element that asks to be scrolled into view.
    /// </summary>
    public class RequestBringIntoViewEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestBringIntoViewEventArgs"/> class.
        /// </summary>
        public RequestBringIntoViewEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestBringIntoViewEventArgs"/> class.
        /// </summary>
        public RequestBringIntoViewEventArgs(RoutedEvent routedEvent, object targetObject)
            : base(routedEvent, targetObject)
        {
            this.TargetObject = targetObject;
        }

        /// <summary>
        /// Gets the element to scroll to.
        /// </summary>
        public object TargetObject { get; internal set; }

        /// <inheritdoc />
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((RequestBringIntoViewEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
