namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// The engine's sound output.
    /// </summary>
    public abstract class AudioDeviceBase
    {
        /// <summary>
        /// Plays the sound of a type.
        /// </summary>
        /// <param name="soundType">The type of the sound.</param>
        public abstract void PlaySound(SoundType soundType);
    }
}
