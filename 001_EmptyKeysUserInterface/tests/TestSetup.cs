using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Input;
using EngineStandIn;
using Xunit;

// The library keeps per-process state (the engine, the input manager, focus), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EmptyKeys.UserInterface.Tests
{
    /// <summary>
    /// Starts a fresh stand-in engine; every test that touches controls calls it first. Also feeds
    /// input through the stand-in device as a host would, one frame per change.
    /// </summary>
    internal static class TestSetup
    {
        public static StandInEngine Engine()
        {
            return new StandInEngine();
        }

        /// <summary>
        /// Moves the mouse over the centre of an element (after a pause, so no click counts on).
        /// </summary>
        public static void MoveTo(UIRoot root, UIElement element)
        {
            MouseStateBase mouse = UserInterface.Engine.Instance.InputDevice.MouseState;
            mouse.NormalizedX = (element.VisualPosition.X + (element.RenderSize.Width / 2)) / 800;
            mouse.NormalizedY = (element.VisualPosition.Y + (element.RenderSize.Height / 2)) / 600;
            root.UpdateInput(600);
        }

        /// <summary>
        /// Clicks the centre of an element with the left button while the modifier keys are held.
        /// </summary>
        public static void Click(UIRoot root, UIElement element, params KeyCode[] modifiers)
        {
            HashSet<KeyCode> keys = Keys();
            keys.UnionWith(modifiers);
            MoveTo(root, element);
            MouseStateBase mouse = UserInterface.Engine.Instance.InputDevice.MouseState;
            mouse.IsLeftButtonPressed = true;
            root.UpdateInput(10);
            mouse.IsLeftButtonPressed = false;
            root.UpdateInput(10);
            keys.Clear();
        }

        /// <summary>
        /// Presses and releases a key.
        /// </summary>
        public static void Key(UIRoot root, KeyCode key)
        {
            HashSet<KeyCode> keys = Keys();
            keys.Add(key);
            root.UpdateInput(10);
            keys.Remove(key);
            root.UpdateInput(10);
        }

        /// <summary>
        /// Makes an object, drops it and tells whether a garbage collection then frees it.
        /// </summary>
        public static bool IsCollectedOnceDropped(Func<object> make)
        {
            WeakReference reference = MakeWeak(make);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            return !reference.IsAlive;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference MakeWeak(Func<object> make)
        {
            return new WeakReference(make());
        }

        private static HashSet<KeyCode> Keys()
        {
            return ((StandInKeyboardState)UserInterface.Engine.Instance.InputDevice.KeyboardState).PressedKeys;
        }
    }

    /// <summary>
    /// A command that records each parameter it runs with, and its line in an optional log.
    /// </summary>
    internal sealed class TestCommand : ICommand
    {
        private readonly List<string> log;

        public TestCommand(List<string> log = null)
        {
            this.log = log;
        }

        public bool Allowed { get; set; } = true;

        public List<object> Executed { get; } = new List<object>();

        public bool CanExecute(object parameter)
        {
            return this.Allowed;
        }

        public void Execute(object parameter)
        {
            this.Executed.Add(parameter);
            this.log?.Add("command " + parameter);
        }
    }

    /// <summary>
    /// A trigger action that logs the name of each host it runs or stops on.
    /// </summary>
    internal sealed class LogAction : TriggerAction
    {
        private readonly List<string> log;

        public LogAction(List<string> log)
        {
            this.log = log;
        }

        public override void Invoke(UIElement uiElement)
        {
            this.log.Add("action " + uiElement.Name);
        }

        public override void Stop(UIElement uiElement)
        {
            this.log.Add("stop " + uiElement.Name);
        }
    }
}
