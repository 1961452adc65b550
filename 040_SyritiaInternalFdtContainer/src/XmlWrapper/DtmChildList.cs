/*
 * Collects the system tags of a node's child DTM proxies into one DtmSystemTagList, built either
 * from live proxies or from XML. Two constructors walk the children of the given node, and one of
 * them leaves out the child whose tag matches a child about to be inserted. The tags they build
 * carry null node ids. The result is written either as a nested element into an existing writer
 * through WriteInstanceToXml or as a standalone document string through ReturnInstanceAsXml.
 * ArgumentNullExceptions in the proxy constructors and in WriteInstanceToXml are logged and not
 * rethrown.
 */
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Text;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Lists the system tags of the child devices under a channel (or the project), held as one DtmSystemTagList.
    /// </summary>
    [Serializable()]
    public class DtmChildList : AbstractBaseElement, IDtmChildList
    {
        #region Fields
        /// <summary>
        /// Stays null when a proxy constructor catches an ArgumentNullException or when the XML
        /// holds no DtmSystemTagList element; both writers check for null.
        /// </summary>
        private IDtmSystemTagList dtmSystemTagList;
        #endregion

        #region Properties
        public IDtmSystemTagList DtmSystemTagList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmSystemTagList.Get", TraceEventType.Verbose);
                return dtmSystemTagList;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A null node yields an empty tag list rather than an error. The foreach casts each child
        /// to DtmProxy, so a child of another type throws InvalidCastException, which is not caught
        /// here.
        /// </summary>
        public DtmChildList(ResourceManager resourceManager, string nodeId, IProjectNode fdtChannelProxy) :
            base(resourceManager, nodeId)
        {
            IList<IDtmSystemTag> dtmSystemTags = new List<IDtmSystemTag>();

            try
            {
                if (fdtChannelProxy != null)
                {
                    foreach (DtmProxy proxy in fdtChannelProxy.Children)
                    {
                        dtmSystemTags.Add(new DtmSystemTag(resourceManager, null, proxy.SystemTag));
                    }
                }
                // The list is built even when nothing was added, so a node with no children gives
                // an empty list, not null.
                this.dtmSystemTagList = new Syritia.Internal.Fdt.Container.XmlWrapper.DtmSystemTagList(resourceManager, null, dtmSystemTags);
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmChildList", e.Message, TraceEventType.Error);
            }
        }
        /// <summary>
        /// Lists the channel's children other than childToInsert: with children tagged "A" and "B"
        /// and childToInsert tagged "B", the list holds only "A".
        /// </summary>
        public DtmChildList(ResourceManager resourceManager, string nodeId, IFdtChannelProxy fdtChannelProxy, IDtmProxy childToInsert) :
            base(resourceManager, nodeId)
        {
            IList<IDtmSystemTag> dtmSystemTags = new List<IDtmSystemTag>();

            try
            {
                if (fdtChannelProxy != null)
                {
                    foreach (DtmProxy proxy in fdtChannelProxy.Children)
                    {
                        // string.CompareTo compares culture-sensitively and case-sensitively, so a
                        // tag that differs only in case, such as "b" against "B", is kept.
                        if (proxy.SystemTag.CompareTo(childToInsert.SystemTag) != 0)
                        {
                            dtmSystemTags.Add(new DtmSystemTag(resourceManager, null, proxy.SystemTag));
                        }
                    }
                }
                this.dtmSystemTagList = new Syritia.Internal.Fdt.Container.XmlWrapper.DtmSystemTagList(resourceManager, null, dtmSystemTags);
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmChildList", e.Message, TraceEventType.Error);
            }
        }
        /// <summary>
        /// children wraps xmlReader, so each Read on it also advances xmlReader, and testing
        /// xmlReader's node type and name sees the node just read. Only elements named
        /// DtmSystemTagList are parsed; if several appear, the last one assigned is kept.
        /// </summary>
        public DtmChildList(ResourceManager resourceManager, XmlReader xmlReader) :
            base(resourceManager, xmlReader)
        {
            XmlReader children = xmlReader.ReadSubtree();
            while (children.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "DtmSystemTagList")
                    {
                        dtmSystemTagList = new DtmSystemTagList(this.resourceManager, xmlReader);
                    }
                }
            }
            // Closing the subtree reader leaves xmlReader on the end tag of this element, so the
            // caller can continue reading after it.
            children.Close();
        }
        public DtmChildList(DtmChildList dtmChildList) :
          base(dtmChildList)
        {
            // The source must have a tag list. Its clone is cast back to the concrete
            // DtmSystemTagList, which gives null if the clone is of another type.
            this.dtmSystemTagList = dtmChildList.DtmSystemTagList.Clone() as DtmSystemTagList;
        }
        /// <summary>
        /// Produces a complete XML document string instead of writing into a caller's writer. For
        /// node id "n1" and one tag "A", the body is &lt;DtmChildList
        /// fdt:nodeId="n1"&gt;&lt;DtmSystemTagList&gt;&lt;DtmSystemTag systemTag="A"
        /// /&gt;&lt;/DtmSystemTagList&gt;&lt;/DtmChildList&gt;; null node ids and null tags are
        /// simply left out.
        /// </summary>
        public string ReturnInstanceAsXml()
        {
            StringBuilder documentStringBuilder = new StringBuilder();

            XmlTextWriter xmlWriter = XmlSupport.StartXmlDocument(documentStringBuilder,
                new string[] {"x-schema:DTMSystemTagListSchema.xml"},
                false, this.resourceManager);

            if (xmlWriter == null)
            {
                throw new System.ArgumentNullException("XmlTextWriter");
            }
            string _nodeId = null;
            _nodeId = this.nodeId;
            xmlWriter.WriteStartElement("DtmChildList");
            if (_nodeId != null)
            {
                xmlWriter.WriteAttributeString("fdt:nodeId", _nodeId);
            }
            if (this.dtmSystemTagList != null)
            {
                xmlWriter.WriteStartElement("DtmSystemTagList");
                if (this.dtmSystemTagList.NodeId != null)
                {
                    xmlWriter.WriteAttributeString("fdt:nodeId", this.dtmSystemTagList.NodeId);
                }
                foreach (IDtmSystemTag dtmSystemTag in this.dtmSystemTagList.DtmSystemTags)
                {
                    xmlWriter.WriteStartElement("DtmSystemTag");
                    if (dtmSystemTag.NodeId != null)
                    {
                        xmlWriter.WriteAttributeString("fdt:nodeId", dtmSystemTag.NodeId);
                    }
                    if (dtmSystemTag.SystemTag != null)
                    {
                        xmlWriter.WriteAttributeString("systemTag", dtmSystemTag.SystemTag);
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            XmlSupport.EndXmlDocument(documentStringBuilder, xmlWriter, this.resourceManager);
            // Removes the encoding attribute text from the XML declaration, so the returned string
            // does not claim utf-16.
            documentStringBuilder = documentStringBuilder.Replace(" encoding=\"utf-16\"", "");

            // An empty result is treated as a critical failure and thrown rather than returned.
            if ((documentStringBuilder == null) || (documentStringBuilder.Length < 1))
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", TraceEventType.Critical);
                throw new ArgumentNullException("documentStringBuilder");
            }

            return documentStringBuilder.ToString();
        }

        public override object Clone()
        {
            return new DtmChildList(this);
        }
        #endregion

        #region Interface ICloneable
        #endregion

        #region Interface IAbstractBaseElement
        /// <summary>
        /// Writes this list as one element inside whatever element the caller has open; the nested
        /// tag list writes its own element.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            try
            {
                if (xmlWriter == null)
                {
                    throw new ArgumentNullException("xmlWriter");
                }
                xmlWriter.WriteStartElement("DtmChildList");
                // Uses the one-argument form of WriteBaseAttributes, whereas the Document classes
                // pass true.
                this.WriteBaseAttributes(xmlWriter);
                if (dtmSystemTagList != null)
                {
                    dtmSystemTagList.WriteInstanceToXml(xmlWriter);
                }
                xmlWriter.WriteEndElement();
            }
            catch (ArgumentNullException e)
            {
                // A null writer is only logged, so the caller gets neither an exception nor any
                // output.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.WriteInstanceToXml", e.Message, TraceEventType.Error);
            }
        }
        #endregion
    }
}
