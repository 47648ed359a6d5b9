using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Describes touch gesture event listener
    /// </summary>
    /// <seealso cref="EmptyKeys.UserInterface.Input.InputListener{System.Boolean}" />
    public class TouchGestureInputListener : InputListener<bool>
    {
        /// <summary>
        /// Occurs when [on touch gesture].
        /// </summary>
        public event GestureDelegate OnTouchGesture;

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchGestureInputListener"/> class.
        /// </summary>
        public TouchGestureInputListener()
            : base(() => Engine.Instance.InputDevice.TouchState.HasGesture)
        {
        }

        /// <summary>
        /// Called when elapsed game time is updated.
        /// </summary>
        protected override void OnUpdate()
        {
            // currentValue holds the HasGesture flag read by the base class in this update. The
            // event fires on every update in which a gesture is present, not only when the flag
            // changes.
            if (currentValue)
            {
                var touchState = Engine.Instance.InputDevice.TouchState;

                if (this.OnTouchGesture != null)
                {
                    this.OnTouchGesture(touchState.Gesture, new PointF(touchState.NormalizedX, touchState.NormalizedY), new PointF(touchState.MoveX, touchState.MoveY));
                }
            }
        }
    }
}
