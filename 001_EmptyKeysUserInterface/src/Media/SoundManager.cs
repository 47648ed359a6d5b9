using System;

namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Plays the user interface sounds through the engine's audio device; an element turns its
    /// sounds off with the attached IsSoundEnabled flag.
    /// </summary>
    public class SoundManager
    {
        private static readonly Type typeOfThis = typeof(SoundManager);

        /// <summary>
        /// The attached IsSoundEnabled property (default true).
        /// </summary>
        public static readonly DependencyProperty IsSoundEnabledProperty;

        static SoundManager()
        {
            IsSoundEnabledProperty = DependencyProperty.RegisterAttached("IsSoundEnabled", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(true));
            Instance = new SoundManager();
        }

        /// <summary>
        /// Gets the sound manager.
        /// </summary>
        public static SoundManager Instance { get; private set; }

        /// <summary>
        /// Gets whether an element plays sounds.
        /// </summary>
        /// <param name="obj">The element.</param>
        /// <returns>True when it does.</returns>
        public static bool GetIsSoundEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSoundEnabledProperty);
        }

        /// <summary>
        /// Sets whether an element plays sounds.
        /// </summary>
        /// <param name="obj">The element.</param>
        /// <param name="value">Whether it does.</param>
        public static void SetIsSoundEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSoundEnabledProperty, value);
        }

        /// <summary>
        /// Plays a sound for an element through the engine's audio device, unless the element's
        /// IsSoundEnabled is false.
        /// </summary>
        /// <param name="source">The element.</param>
        /// <param name="soundType">The sound.</param>
        public void PlaySoundSource(DependencyObject source, SoundType soundType)
        {
            if (GetIsSoundEnabled(source))
            {
                Engine.Instance.AudioDevice.PlaySound(soundType);
            }
        }
    }
}
