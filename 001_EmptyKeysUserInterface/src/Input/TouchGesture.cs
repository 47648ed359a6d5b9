using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Describes gesture of touch
    /// </summary>
    public class TouchGesture : InputGesture
    {
        /// <summary>
        /// Gets the type of the gesture.
        /// </summary>
        /// <value>
        /// The type of the gesture.
        /// </value>
        public TouchGestures GestureType { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchGesture"/> class.
        /// </summary>
        /// <param name="gestureType">Type of the gesture.</param>
        public TouchGesture(TouchGestures gestureType)
        {
            this.GestureType = gestureType;
        }

        /// <summary>
        /// Determines whether passed arguments [matches] with current gesture.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>
        ///   <c>true</c> if [matches] [the specified args]; otherwise, <c>false</c>.
        /// </returns>
        public override bool Matches(InputEventArgs args)
        {
            // Args that are not gesture args never match, so a touch gesture cannot be triggered
            // by keyboard or mouse input.
            TouchGestureEventArgs touchArgs = args as TouchGestureEventArgs;
            return touchArgs != null && touchArgs.GestureType == GestureType;
        }
    }
}
