// Stand-in for the game engine's input device: the caller sets the states before each frame.
using EmptyKeys.UserInterface.Input;

namespace EngineStandIn
{
    /// <summary>
    /// An input device whose states a caller sets.
    /// </summary>
    public class StandInInputDevice : InputDeviceBase
    {
    }
}
