using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Singleton input device class that raises touch events.
    /// </summary>
    public sealed class Touch
    {
        /// <summary>
        /// The typeof this
        /// </summary>
        private static Type typeOfThis = typeof(Touch);

        /// <summary>
        /// Identifies the <see cref="PreviewTouchDownEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent PreviewTouchDownEvent =
            EventManager.RegisterRoutedEvent("PreviewTouchDown", RoutingStrategy.Tunnel,
                typeof(TouchEventHandler), typeOfThis);

        /// <summary>
        /// Identifies the <see cref="TouchDownEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent TouchDownEvent =
            EventManager.RegisterRoutedEvent("TouchDown", RoutingStrategy.Bubble,
                typeof(TouchEventHandler), typeOfThis);

        /// <summary>
        /// Identifies the <see cref="PreviewTouchUpEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent PreviewTouchUpEvent =
            EventManager.RegisterRoutedEvent("PreviewTouchUp", RoutingStrategy.Tunnel,
                typeof(TouchEventHandler), typeOfThis);

        /// <summary>
        /// Identifies the <see cref="TouchUpEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent TouchUpEvent =
            EventManager.RegisterRoutedEvent("TouchUp", RoutingStrategy.Bubble,
                typeof(TouchEventHandler), typeOfThis);

        /// <summary>
        /// Identifies the <see cref="PreviewTouchMoveEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent PreviewTouchMoveEvent =
            EventManager.RegisterRoutedEvent("PreviewTouchMove", RoutingStrategy.Tunnel,
                typeof(TouchEventHandler), typeOfThis);

        /// <summary>
        /// Identifies the <see cref="TouchMoveEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent TouchMoveEvent =
            EventManager.RegisterRoutedEvent("TouchMove", RoutingStrategy.Bubble,
                typeof(TouchEventHandler), typeOfThis);

        /// <summary>
        /// Identifies the <see cref="PreviewTouchGestureEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent PreviewTouchGestureEvent =
            EventManager.RegisterRoutedEvent("PreviewTouchGesture", RoutingStrategy.Tunnel,
                typeof(TouchGestureEventHandler), typeOfThis);

        /// <summary>
        /// Identifies the <see cref="TouchGestureEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent TouchGestureEvent =
            EventManager.RegisterRoutedEvent("TouchGesture", RoutingStrategy.Bubble,
                typeof(TouchGestureEventHandler), typeOfThis);

        /// <summary>
        /// Total game time from the latest Update call; every event raised before the next Update
        /// carries this value as its timestamp.
        /// </summary>
        private double lastGameTime;
        /// <summary>
        /// Root used for hit testing. It stays null until the first Update, and while it is null no
        /// touch or gesture event is raised.
        /// </summary>
        private UIRoot container;
        private TouchInputListener listenerTouchDown;
        private TouchInputListener listenerTouchUp;
        private TouchInputListener listenerTouchMove;
        /// <summary>
        /// Listeners are updated in the order they are added, so within one frame down is checked
        /// before up, then move, then gesture.
        /// </summary>
        private List<IInputListener> inputListeners = new List<IInputListener>();
        /// <summary>
        /// While this is set, every touch and gesture event goes to this element instead of the
        /// element under the finger.
        /// </summary>
        private UIElement capturedElement;

        /// <summary>
        /// Gets the captured element.
        /// </summary>
        /// <value>
        /// The captured element.
        /// </value>
        public UIElement Captured
        {
            get
            {
                return this.capturedElement;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Touch"/> class.
        /// </summary>
        public Touch()
        {
            // Each listener watches for a single touch action, and its handler forwards the
            // matching pair of routed events.
            this.listenerTouchDown = new TouchInputListener(TouchAction.DOWN);
            this.listenerTouchDown.TouchEvent += OnTouchDownEvent;
            this.inputListeners.Add(this.listenerTouchDown);

            this.listenerTouchUp = new TouchInputListener(TouchAction.UP);
            this.listenerTouchUp.TouchEvent += this.OnTouchUpEvent;
            this.inputListeners.Add(this.listenerTouchUp);

            this.listenerTouchMove = new TouchInputListener(TouchAction.MOVE);
            this.listenerTouchMove.TouchEvent += this.OnTouchMoveEvent;
            this.inputListeners.Add(this.listenerTouchMove);

            // The gesture listener raises no generic event and is not kept in a field, so it stays
            // reachable only through the listener list.
            var listenTouchGesture = new TouchGestureInputListener();
            listenTouchGesture.OnTouchGesture += this.OnTouchGesture;
            this.inputListeners.Add(listenTouchGesture);
        }

        /// <summary>
        /// Called when [touch gesture].
        /// </summary>
        /// <param name="gestureType">Type of the gesture.</param>
        /// <param name="position">The position.</param>
        /// <param name="delta">The delta.</param>
        private void OnTouchGesture(TouchGestures gestureType, PointF position, PointF delta)
        {
            // Gestures use the same capture and hit-test rule as plain touch events, applied to
            // the gesture's normalized position.
            var source = this.FindInputSource(position.X, position.Y);

            if (source != null)
            {
                var previewArg = new TouchGestureEventArgs(gestureType, position, delta, this.lastGameTime, PreviewTouchGestureEvent, source);
                source.RaiseEvent(previewArg);

                // A handled preview stops the bubbling event, so a parent can take a gesture
                // before any child sees it.
                if (!previewArg.Handled)
                {
                    var arg = new TouchGestureEventArgs(gestureType, position, delta, this.lastGameTime, TouchGestureEvent, source);
                    source.RaiseEvent(arg);
                }
            }
        }

        private void OnTouchMoveEvent()
        {
            this.RaiseTouchEvents(PreviewTouchMoveEvent, TouchMoveEvent, this.listenerTouchMove);
        }

        private void OnTouchUpEvent()
        {
            this.RaiseTouchEvents(PreviewTouchUpEvent, TouchUpEvent, this.listenerTouchUp);
        }
        private void OnTouchDownEvent()
        {
            this.RaiseTouchEvents(PreviewTouchDownEvent, TouchDownEvent, this.listenerTouchDown);
        }

        /// <summary>
        /// Raises the touch events.
        /// </summary>
        /// <param name="preview">The preview.</param>
        /// <param name="normal">The normal.</param>
        /// <param name="listener">The listener.</param>
        private void RaiseTouchEvents(RoutedEvent preview, RoutedEvent normal, TouchInputListener listener)
        {
            // Data is read from the shared touch state at raise time, so the preview and bubbling
            // args refer to the same state object.
            var state = Engine.Instance.InputDevice.TouchState;
            // Hit testing uses normalized coordinates, which are the values handed to InputHitTest
            // on the root.
            var source = this.FindInputSource(state.NormalizedX, state.NormalizedY);

            if (source != null)
            {
                var previewArg = new TouchEventArgs(state, this.lastGameTime, preview, source);
                // Handlers can reach the listener that fired through the args, for example to
                // inspect its repeat settings.
                previewArg.InputListener = listener;
                source.RaiseEvent(previewArg);

                // The bubbling event is created only when no preview handler marked the preview
                // args handled.
                if (!previewArg.Handled)
                {
                    var arg = new TouchEventArgs(state, this.lastGameTime, normal, source);
                    arg.InputListener = listener;
                    source.RaiseEvent(arg);
                }
            }
        }

        /// <summary>
        /// Finds the input source.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>Input element under cursor</returns>
        private UIElement FindInputSource(float x, float y)
        {
            if (this.container == null)
            {
                return null;
            }

            // Capture takes precedence over hit testing, so an element can keep getting move and
            // up events after the finger leaves its bounds.
            if (this.capturedElement != null)
            {
                return this.capturedElement;
            }

            return this.container.InputHitTest(x, y);
        }

        /// <summary>
        /// Sets the captured element reference.
        /// </summary>
        /// <param name="inputElement">The element.</param>
        public void Capture(UIElement inputElement)
        {
            // The previous holder is cleared only when capture moves to another element, so
            // capturing the same element twice keeps the flag set.
            if (this.capturedElement != null && this.capturedElement != inputElement)
            {
                this.capturedElement.IsTouchCaptured = false;
            }

            // Passing null releases capture, and hit testing then picks the source again.
            this.capturedElement = inputElement;

            if (this.capturedElement != null)
            {
                this.capturedElement.IsTouchCaptured = true;
            }
        }

        /// <summary>
        /// Updates the specified UI container.
        /// </summary>
        /// <param name="uiContainer">The UI container.</param>
        /// <param name="elapsedGameTime">The elapsed game time.</param>
        /// <param name="totalGameTime">The total game time.</param>
        public void Update(UIRoot uiContainer, double elapsedGameTime, double totalGameTime)
        {
            // Container and time are stored before the listeners run, because the listener
            // callbacks use them to find the source and stamp events.
            this.container = uiContainer;
            lastGameTime = totalGameTime;

            // update touch state
            Engine.Instance.InputDevice.TouchState.Update();

            // update listeners
            foreach (IInputListener inputListener in this.inputListeners)
            {
                inputListener.Update(elapsedGameTime);
            }
        }
    }
}
