namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// An action an event trigger runs on its host.
    /// </summary>
    public abstract class TriggerAction
    {
        /// <summary>
        /// Runs the action on the host.
        /// </summary>
        /// <param name="uiElement">The host element.</param>
        public abstract void Invoke(UIElement uiElement);

        /// <summary>
        /// Stops the action on the host, when its trigger is disconnected.
        /// </summary>
        /// <param name="uiElement">The host element.</param>
        public virtual void Stop(UIElement uiElement)
        {
        }

        /// <summary>
        /// Makes the copy a cloned trigger uses for one host.
        /// </summary>
        /// <returns>The copy.</returns>
        public virtual TriggerAction Clone()
        {
            return (TriggerAction)this.MemberwiseClone();
        }
    }
}
