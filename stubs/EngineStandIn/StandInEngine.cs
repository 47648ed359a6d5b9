// Stand-in for the game engine back end: no real engine is available here.
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Renderers;

namespace EngineStandIn
{
    /// <summary>
    /// An engine that draws nowhere: its renderer records the calls, its input device reports what
    /// the caller sets, its audio device records the sounds played. Creating one makes it
    /// Engine.Instance.
    /// </summary>
    public class StandInEngine : Engine
    {
        private readonly StandInRenderer renderer;
        private readonly StandInInputDevice inputDevice = new StandInInputDevice();
        private readonly StandInAudioDevice audioDevice = new StandInAudioDevice();

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInEngine"/> class with an 800x600 viewport.
        /// </summary>
        public StandInEngine()
            : this(800, 600)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInEngine"/> class.
        /// </summary>
        /// <param name="width">The viewport width in pixels.</param>
        /// <param name="height">The viewport height in pixels.</param>
        public StandInEngine(int width, int height)
        {
            this.renderer = new StandInRenderer(width, height);
        }

        /// <summary>
        /// Gets the recording renderer.
        /// </summary>
        public override Renderer Renderer
        {
            get { return this.renderer; }
        }

        /// <summary>
        /// Gets the recording renderer.
        /// </summary>
        public StandInRenderer StandInRenderer
        {
            get { return this.renderer; }
        }

        /// <summary>
        /// Gets the input device.
        /// </summary>
        public override InputDeviceBase InputDevice
        {
            get { return this.inputDevice; }
        }

        /// <summary>
        /// Gets the recording audio device.
        /// </summary>
        public override AudioDeviceBase AudioDevice
        {
            get { return this.audioDevice; }
        }

        /// <summary>
        /// Gets the recording audio device.
        /// </summary>
        public StandInAudioDevice StandInAudioDevice
        {
            get { return this.audioDevice; }
        }
    }
}
