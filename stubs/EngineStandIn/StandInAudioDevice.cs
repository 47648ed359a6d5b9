// Stand-in for the game engine's audio back end: it plays nothing and records what was asked.
using System.Collections.Generic;
using EmptyKeys.UserInterface.Media;

namespace EngineStandIn
{
    /// <summary>
    /// An audio device that records the sound types played, in order.
    /// </summary>
    public class StandInAudioDevice : AudioDeviceBase
    {
        /// <summary>
        /// Gets the sound types played so far.
        /// </summary>
        public List<SoundType> Played { get; } = new List<SoundType>();

        /// <summary>
        /// Records the sound.
        /// </summary>
        /// <param name="soundType">The sound.</param>
        public override void PlaySound(SoundType soundType)
        {
            this.Played.Add(soundType);
        }
    }
}
