namespace EmptyKeys.UserInterface.Data
{
    /// <summary>
    /// Static helpers for bindings.
    /// </summary>
    public static class BindingOperations
    {
        /// <summary>
        /// Removes every binding of the target; its properties fall back to their other values.
        /// </summary>
        /// <param name="target">The target object.</param>
        public static void ClearAllBindings(DependencyObject target)
        {
            target.ClearAllBindings();
        }
    }
}
