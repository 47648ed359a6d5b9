namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// How a routed event travels: down from the root (Tunnel), up to the root (Bubble) or only to its source (Direct).
    /// </summary>
    public enum RoutingStrategy
    {
        Tunnel,
        Bubble,
        Direct,
    }
}
