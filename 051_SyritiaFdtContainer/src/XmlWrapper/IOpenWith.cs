/*
 * Settable program name string with its own Clone and XML write methods.
 */
using System;
using System.Xml;

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IOpenWith
    {
        String ProgramName { get; set;}

        object Clone();

        void WriteInstanceToXml(XmlWriter xmlWriter);
    }
}
