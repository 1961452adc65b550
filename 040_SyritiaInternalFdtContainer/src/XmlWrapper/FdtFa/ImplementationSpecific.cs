/*
 * Represents an ImplementationSpecific element: an fdt:id attribute plus an ordered list of
 * ImplementationSpecificData children, each of which keeps its markup as raw text. Both
 * constructors create the list, so it is not null after construction. The XmlReader constructor
 * also reads the id and appends one data entry for each matching child. Writing emits the element,
 * the fdt id and the entries in list order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class ImplementationSpecific : AbstractBaseElement, IFdtFaImplementationSpecific
    {
        public const string XmlElementTag = "ImplementationSpecific";
        private const string XmlFdtIdAttribute = "id";

        #region Public members

        public string Id { get; private set;}
        /// <summary>
        /// The setter is private but the list itself is handed out, so callers can add or remove
        /// entries that are then written.
        /// </summary>
        public IList<IFdtFaImplementationSpecificData> ImplementationSpecificData { get; private set;}
        #endregion

        public ImplementationSpecific(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {
            this.ImplementationSpecificData = new List<IFdtFaImplementationSpecificData>();
        }

        public ImplementationSpecific(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.ImplementationSpecificData = new List<IFdtFaImplementationSpecificData>();

            // Read in the data-types namespace; a missing or empty value leaves Id null.
            var value = xmlReader.GetAttribute(XmlFdtIdAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Id = value;

            var xr = xmlReader.ReadSubtree();
            while (xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element) continue;

                // Each entry is added in the order the reader meets it.
                if (xr.Name == "ImplementationSpecificData")
                {
                    var faImplementationSpecificData = new ImplementationSpecificData(this.resourceManager, xr);
                    this.ImplementationSpecificData.Add(faImplementationSpecificData);
                }
            }
            xr.Close();
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            
            xmlWriter.WriteStartElement(XmlElementTag);
        
            base.WriteBaseAttributes(xmlWriter, true);

            // Written even when Id is null; the null value then gives an empty fdt:id attribute.
            xmlWriter.WriteAttributeString("fdt", XmlFdtIdAttribute, null, this.Id);

            if (this.ImplementationSpecificData != null)
            {
                foreach (var faImplementationSpecificData in this.ImplementationSpecificData)
                {
                    faImplementationSpecificData.WriteInstanceToXml(xmlWriter);
                }
            }

            xmlWriter.WriteEndElement();
        }

        #region ICloneable members

        public override object Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
