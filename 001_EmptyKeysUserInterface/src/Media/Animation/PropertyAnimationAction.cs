namespace EmptyKeys.UserInterface.Media.Animation
{
    /// <summary>
    /// A trigger action that animates a float property of its host from one value to another.
    /// </summary>
    public class PropertyAnimationAction : TriggerAction
    {
        /// <summary>
        /// Gets or sets the animated property.
        /// </summary>
        public DependencyProperty Property { get; set; }

        /// <summary>
        /// Gets or sets the start value.
        /// </summary>
        public float From { get; set; }

        /// <summary>
        /// Gets or sets the end value.
        /// </summary>
        public float To { get; set; }

        /// <summary>
        /// Gets or sets the duration, in milliseconds.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Starts the animation on the host.
        /// </summary>
        public override void Invoke(UIElement uiElement)
        {
            AnimationManager.Instance.Start(uiElement, this.Property, this.From, this.To, this.Duration);
        }

        /// <summary>
        /// Stops the animation on the host.
        /// </summary>
        public override void Stop(UIElement uiElement)
        {
            AnimationManager.Instance.Stop(uiElement, this.Property);
        }
    }
}
