namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// A shader of the engine back end, passed to Renderer.Begin and BeginClipped.
    /// </summary>
    public abstract class EffectBase
    {
    }
}
