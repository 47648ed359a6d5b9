namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Which layers contributed to an effective value.
    /// </summary>
    [System.Flags]
    internal enum ValueSource
    {
        Unknown = 0,
        Local = 1,
        Expression = 2,
        Animated = 4,
        Coerced = 8,
        Modified = 16,
    }
}
