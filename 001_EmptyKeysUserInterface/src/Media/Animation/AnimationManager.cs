using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Media.Animation
{
    /// <summary>
    /// Runs float property animations: each one moves a property's animated value linearly from a
    /// start to an end value over a duration, advanced by Update (UIRoot calls it every layout pass),
    /// and holds the end value until stopped.
    /// </summary>
    public class AnimationManager
    {
        private readonly List<Running> running = new List<Running>();

        static AnimationManager()
        {
            Instance = new AnimationManager();
        }

        /// <summary>
        /// Gets the animation manager.
        /// </summary>
        public static AnimationManager Instance { get; private set; }

        /// <summary>
        /// Starts animating a property of an element (replacing an animation already running on it);
        /// the animated value is the start value at once.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="property">The float property.</param>
        /// <param name="from">The start value.</param>
        /// <param name="to">The end value.</param>
        /// <param name="duration">The duration in milliseconds.</param>
        public void Start(UIElement element, DependencyProperty property, float from, float to, double duration)
        {
            this.running.RemoveAll(r => r.Element == element && r.Property == property);
            this.running.Add(new Running { Element = element, Property = property, From = from, To = to, Duration = duration });
            element.SetAnimatedValue(property, from);
        }

        /// <summary>
        /// Stops animating a property of an element; the property goes back to its other values.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="property">The property.</param>
        public void Stop(UIElement element, DependencyProperty property)
        {
            this.running.RemoveAll(r => r.Element == element && r.Property == property);
            element.ClearAnimatedValue(property);
        }

        /// <summary>
        /// Stops every running animation.
        /// </summary>
        public void Clear()
        {
            foreach (Running animation in this.running)
            {
                animation.Element.ClearAnimatedValue(animation.Property);
            }

            this.running.Clear();
        }

        /// <summary>
        /// Advances every running animation; one that reaches its end keeps the end value and is done.
        /// </summary>
        /// <param name="elapsedGameTime">The elapsed game time in milliseconds.</param>
        public void Update(double elapsedGameTime)
        {
            for (int i = this.running.Count - 1; i >= 0; i--)
            {
                Running animation = this.running[i];
                animation.Elapsed = Math.Min(animation.Duration, animation.Elapsed + elapsedGameTime);
                float progress = animation.Duration > 0 ? (float)(animation.Elapsed / animation.Duration) : 1f;
                animation.Element.SetAnimatedValue(animation.Property, animation.From + ((animation.To - animation.From) * progress));
                if (progress >= 1f)
                {
                    this.running.RemoveAt(i);
                }
            }
        }

        private class Running
        {
            public UIElement Element;
            public DependencyProperty Property;
            public float From;
            public float To;
            public double Duration;
            public double Elapsed;
        }
    }
}
