namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Options of a dependency property: what its changes invalidate, whether it inherits, how it binds.
    /// </summary>
    [System.Flags]
    public enum FrameworkPropertyMetadataOptions
    {
        None = 0,
        AffectsMeasure = 1,
        AffectsArrange = 2,
        AffectsParentMeasure = 4,
        AffectsRender = 8,
        Inherits = 16,
        NotDataBindable = 32,
        BindsTwoWayByDefault = 64,
    }
}
