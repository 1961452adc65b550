/*
 * Settable MIME type string with its own Clone and XML write methods, declared directly rather
 * than through ICloneable.
 */
using System;
using System.Xml;

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IMimeType
    {
        String Mimetype { get; set; }

        object Clone();

        void WriteInstanceToXml(XmlWriter xmlWriter);
    }
}
