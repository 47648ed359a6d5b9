using EngineStandIn;
using Xunit;

// The library keeps per-process state (the engine, the input manager, focus), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EmptyKeys.UserInterface.Tests
{
    /// <summary>
    /// Starts a fresh stand-in engine; every test that touches controls calls it first.
    /// </summary>
    internal static class TestSetup
    {
        public static StandInEngine Engine()
        {
            return new StandInEngine();
        }
    }
}
