using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// <see cref="XmlWrapper.DtmDocuments">DtmDocuments</see> Contains elements needed for the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> object.
    /// </summary>
    [Serializable()]
    public class DtmDocuments : AbstractBaseElement, IDtmDocuments
    {
        /// <summary>
        /// Readonly only fixes the reference. Callers can still change the list through
        /// DtmDocumentList, and the list passed to the first constructor is kept, not copied.
        /// </summary>
        private readonly IList<IDtmDocument> dtmDocumentList;
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmDocuments.DtmDocumentList">DtmDocumentList</see> attribute. <para />
        /// </summary>
        public IList<IDtmDocument> DtmDocumentList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DtmDocumentList.Get",
                    TraceEventType.Verbose);
                return dtmDocumentList;
            }
        }
        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocuments">DtmDocuments</see> class.
        /// </summary>
        public DtmDocuments(ResourceManager resourceManager,
                            string nodeId,
                            IList<IDtmDocument> dtmDocumentList)
            : base(resourceManager, nodeId)
        {
            this.dtmDocumentList = dtmDocumentList;
            // An empty list is rejected with ArgumentNullException too, so an instance built from
            // values always holds at least one document.
            if (this.dtmDocumentList == null || this.dtmDocumentList.Count < 1)
            {
                throw new ArgumentNullException("dtmDocumentList");
            }
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocuments">DtmDocuments</see> class.
        /// </summary>
        public DtmDocuments(ResourceManager resourceManager,
                            string nodeId,
                            IDtmDocument dtmDocument)
            : base(resourceManager, nodeId)
        {
            // The list is set before the null check because a readonly field must be assigned; it
            // is then replaced by a new list of capacity 1.
            dtmDocumentList = new List<IDtmDocument>(1);
            if (dtmDocument == null)
            {
                throw new ArgumentNullException("dtmDocument");
            }
            dtmDocumentList = new List<IDtmDocument>(1);
            dtmDocumentList.Add(dtmDocument);
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocuments">DtmDocuments</see> class.
        /// </summary>
        public DtmDocuments(ResourceManager resourceManager,
                           XmlReader xmlReader) : base(resourceManager, xmlReader)
        {
            // Take the nodeId
            nodeId = xmlReader.GetAttribute("nodeId");

            // Create the list
            dtmDocumentList = new List<IDtmDocument>(5);

            // A sub-tree reader in order to make the switch statement cleaner
            XmlReader auxXmlReader = xmlReader.ReadSubtree();

            while (auxXmlReader.Read())
            {
                // The outer reader is checked because the sub-tree reader advances it; other
                // elements, including the children of each DtmDocument, are skipped.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "fdt:DtmDocument")
                    {
                        dtmDocumentList.Add(new DtmDocument(this.resourceManager, xmlReader));
                    }
                }
            }

            // Close the sub-tree reader
            auxXmlReader.Close();
        }

        /// <summary>
        /// Makes a copy of the <see cref="XmlWrapper.DtmDocuments">DtmDocuments</see> object. <para />
        /// </summary>
        public DtmDocuments(DtmDocuments dtmDocuments) : base(dtmDocuments)
        {
            // A deep copy: each document is cloned, so changes to the copy never reach the source
            // list.
            dtmDocumentList = new List<IDtmDocument>(dtmDocuments.DtmDocumentList.Count);
            foreach (IDtmDocument documentItem in dtmDocuments.DtmDocumentList)
            {
                dtmDocumentList.Add(documentItem.Clone() as IDtmDocument);
            }
        }

        /// <summary>
        /// Clone the current instance..
        /// </summary>
        public override object Clone()
        {
            return new DtmDocuments(this);
        }

        /// <summary>
        /// Write the instance attributes.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Validate parameter
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Write the start element
            xmlWriter.WriteStartElement("fdt", "DtmDocuments", "x-schema:FDTDataTypesSchema.xml");

            // Write the base attributes
            base.WriteBaseAttributes(xmlWriter, true);

            // Write the documents
            foreach (IDtmDocument entry in dtmDocumentList)
            {
                entry.WriteInstanceToXml(xmlWriter);
            }

            // Write the end element
            xmlWriter.WriteEndElement();
        }

    }
}
