namespace battlelogic.handler
{
    /// <summary>
    /// Common base of the battle hooks. Army keeps its registered hooks in sets keyed by the hook
    /// interface, so each hook interface extends this one and adds its own callback.
    /// </summary>
    public interface Handler
    {
    }
}
