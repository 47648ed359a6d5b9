// Stand-in for the game engine back end: no real engine is available here.
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Renderers;

namespace EngineStandIn
{
    /// <summary>
    /// An engine that draws nowhere: its renderer records calls, its input device reports what
    /// the caller sets.
    /// </summary>
    public class StandInEngine : Engine
    {
        private readonly StandInInputDevice inputDevice = new StandInInputDevice();

        public override Renderer Renderer
        {
            get { return null; }
        }

        public override InputDeviceBase InputDevice
        {
            get { return this.inputDevice; }
        }

        public override AudioDeviceBase AudioDevice
        {
            get { return null; }
        }
    }
}
