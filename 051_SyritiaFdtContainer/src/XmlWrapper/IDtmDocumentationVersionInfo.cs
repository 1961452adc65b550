/*
 * Read-only contract for documentation version data. All five members, Date included, are plain
 * strings, so this contract imposes no format on them.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDocumentationVersionInfo
    /// description: Provides necessary IDtmDocumentationVersionInfo Element.
    public interface IDtmDocumentationVersionInfo : IAbstractBaseElement, System.ICloneable
    {
        string Name { get; }

        string Vendor { get; }

        string Version { get; }

        string Descriptor { get; }

        string Date { get; }
    }
}
