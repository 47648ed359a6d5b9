namespace EmptyKeys.UserInterface.Data
{
    /// <summary>
    /// Direction of the data flow of a binding.
    /// </summary>
    public enum BindingMode
    {
        /// <summary>
        /// Two-way when the target property's metadata has BindsTwoWayByDefault, else one-way.
        /// </summary>
        Default,

        /// <summary>
        /// Source changes update the target.
        /// </summary>
        OneWay,

        /// <summary>
        /// Source changes update the target and target changes are written back to the source.
        /// </summary>
        TwoWay,
    }
}
