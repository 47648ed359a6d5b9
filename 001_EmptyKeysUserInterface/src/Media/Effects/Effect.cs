namespace EmptyKeys.UserInterface.Media.Effects
{
    /// <summary>
    /// An effect an element draws with (UIElement.Effect): each frame the element calls
    /// UpdateEffectParameters, then draws with EffectInstance.
    /// </summary>
    public abstract class Effect : DependencyObject
    {
        /// <summary>
        /// Gets or sets the back-end shader this effect draws with.
        /// </summary>
        public EffectBase EffectInstance { get; protected set; }

        /// <summary>
        /// Copies this effect's property values into the shader before it draws.
        /// </summary>
        public virtual void UpdateEffectParameters()
        {
        }
    }
}
