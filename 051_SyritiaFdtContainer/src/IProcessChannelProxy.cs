/*
 * Wraps a process channel object exposed as EncapsulatedObject, together with its path, type, data
 * and parent node. Parameters can be read or written either as a typed wrapper or as an XML
 * string.
 */
using Syritia.Fdt.Container.XmlWrapper;
using System;

namespace Syritia.Fdt.Container
{
    public interface IProcessChannelProxy : IDisposable, ICloneable
    {
        object EncapsulatedObject { get; }
        string ChannelPath { get; set; }
        IFdtChannelType FdtChannelType { get; }
        IProjectNode Parent { get; }
        IFdtChannelData FdtChannelData { get; }
        double? SchemaVersion { get; }

        IFdtChannelParameters GetParameters();
        string GetParametersAsString();
        bool SetParameters(IFdtChannelParameters fdtChannelParameters);
        bool SetParameters(string fdtXmlDocument);
    }
}
