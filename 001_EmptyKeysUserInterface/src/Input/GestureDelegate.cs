namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Receives a touch gesture from the gesture listener.
    /// </summary>
    /// <param name="gestureType">The gesture.</param>
    /// <param name="position">The normalized position (0..1).</param>
    /// <param name="delta">The movement of the gesture.</param>
    public delegate void GestureDelegate(TouchGestures gestureType, PointF position, PointF delta);
}
