/*
 * Minimal channel contract with a settable tag and id string.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IFdtBasicChannel
    {
        string Tag { get; set; }
        string Id { get; set; }
    }
}
