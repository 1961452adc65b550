namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Holder of the data that a DTM persists in its frame (its stream or property bag); the
    /// project store saves it with the proxy.
    /// </summary>
    public interface IPersistenceContainer
    {
    }
}
