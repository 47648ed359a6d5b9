using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Describes input listener that checks specified touch states
    /// </summary>
    /// <seealso cref="EmptyKeys.UserInterface.Input.RepeatInputListener" />
    public class TouchInputListener : RepeatInputListener
    {
        private PointF previousPosition;
        private TouchAction listenerAction;

        /// <summary>
        /// Occurs when [touch event].
        /// </summary>
        public event InputListenerDelegate TouchEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchInputListener"/> class.
        /// </summary>
        public TouchInputListener(TouchAction locationAction)
            : base(null)
        {
            // The delegate is assigned after the base constructor, because an instance method
            // cannot be passed to base(...).
            this.getCurrentValue = new InputListenerGetCurrentValueDelegate(this.UpdateState);
            this.listenerAction = locationAction;
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        /// <returns>is state changed</returns>
        private bool UpdateState()
        {
            var touchState = Engine.Instance.InputDevice.TouchState;
            // With repeat enabled, any touch counts, whatever its action, so a held touch can keep
            // producing events.
            return touchState.IsTouched && (touchState.Action == this.listenerAction || this.repeatEnabled);
        }

        /// <summary>
        /// Called when elapsed game time is updated.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Move events fire when the position changes while touched, not on transitions. Down
            // and up fire only on a false-to-true edge.
            if (listenerAction == TouchAction.MOVE)
            {
                if (currentValue && TouchEvent != null)
                {
                    var touchState = Engine.Instance.InputDevice.TouchState;
                    var position = new PointF(touchState.NormalizedX, touchState.NormalizedY);
                    // Compares normalized positions exactly, so any change, however small, raises
                    // a move.
                    if (!previousPosition.Equals(position))
                    {
                        this.TouchEvent();
                    }

                    // The position is updated only while a touch is active and a handler is
                    // attached, so the first move after a release compares against the last
                    // position seen during the previous touch.
                    previousPosition = position;
                }
            }
            else
            {
                if (lastValue != currentValue && currentValue && TouchEvent != null)
                {
                    this.TouchEvent();
                }
            }
        }
    }
}
