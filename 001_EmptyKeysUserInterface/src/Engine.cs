using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Renderers;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The game engine back end the library draws, reads input and plays sounds through. A game
    /// creates one subclass instance before it touches any control; that instance is Instance.
    /// </summary>
    public abstract class Engine
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Engine"/> class and makes it the current engine.
        /// </summary>
        protected Engine()
        {
            Instance = this;
        }

        /// <summary>
        /// Gets the current engine.
        /// </summary>
        public static Engine Instance { get; private set; }

        /// <summary>
        /// Gets the renderer.
        /// </summary>
        public abstract Renderer Renderer { get; }

        /// <summary>
        /// Gets the input device.
        /// </summary>
        public abstract InputDeviceBase InputDevice { get; }

        /// <summary>
        /// Gets the audio device.
        /// </summary>
        public abstract AudioDeviceBase AudioDevice { get; }
    }
}
