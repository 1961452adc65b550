namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// DtmParentList represents a DtmParentList node in an Fdt tree
    /// </summary>
    /// <remarks>
    /// DtmParentList is a mapping to an Fdt DtmParentList schema,
    /// and is used to hold all relevant data of an Fdt DtmParentList instance.
    ///
    /// DtmParentList act as a cache for data, if we did no see it, it's improbable that
    /// anyone will.
    /// </remarks>
    [Serializable]
    public class DtmParentList : AbstractBaseElement, IDtmParentList
    {
        private IDtmSystemTagList dtmSystemTagList;

        private IDtmPrimaryParentSystemTag dtmPrimaryParentSystemTag;

        /// <summary>
        /// Gets the DtmSystemTagList object.
        /// See and implement the <c>IDtmParentList</c> interface.
        /// </summary>
        public IDtmSystemTagList DtmSystemTagList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmSystemTagList.Get");
                return this.dtmSystemTagList;
            }
        }

        /// <summary>
        /// Gets the DtmPrimaryParentSystemTag object.
        /// See and implement the <c>IDtmParentList</c> interface.
        /// </summary>
        public IDtmPrimaryParentSystemTag DtmPrimaryParentSystemTag
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmPrimaryParentSystemTag.Get");
                return this.dtmPrimaryParentSystemTag;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmParentList"/> class
        /// under program (hard-coded) control.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="dtmProxy">The Dtm proxy to be used together with the parentlist</param>
        public DtmParentList(System.Resources.ResourceManager resourceManager, string nodeId, IDtmProxy dtmProxy)
            : base(resourceManager, nodeId)
        {
            // A null dtmProxy is only logged, never rethrown, so the instance is still built with
            // both the primary parent tag and the tag list left null; callers must handle both
            // being null.
            try
            {
                IList<IDtmSystemTag> parentTags = new List<IDtmSystemTag>();

                IDtmProxy parentDtm = null;

                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                // The direct parent becomes the primary parent and is kept out of the tag list;
                // the list starts one level further up.
                if (dtmProxy.ParentDtm != null)
                {
                    parentDtm = dtmProxy.ParentDtm;

                    this.dtmPrimaryParentSystemTag = new DtmPrimaryParentSystemTag(resourceManager, null, parentDtm.SystemTag);
                }

                // The walk steps up before adding, so with a chain device, A, B, C the primary
                // parent is A and the list holds B then C, nearest first. A device without a
                // parent gets no primary tag and an empty list, not a null one.
                while (parentDtm != null)
                {
                    parentDtm = parentDtm.ParentDtm;

                    if (parentDtm != null)
                    {
                        parentTags.Add(new DtmSystemTag(resourceManager, null, parentDtm.SystemTag));
                    }
                }

                // The list is built even when parentTags is empty, so a proxy that is present
                // always yields a non-null list.
                this.dtmSystemTagList = new DtmSystemTagList(resourceManager, null, parentTags);
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmParentList", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmParentList"/> class
        /// from a XmlReader instance. Subnode elements are also read in by the constructor.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="xmlReader">The XmlReader, which are connected to a text stream
        /// which contains the actual node</param>
        public DtmParentList(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // This class new XmlReader instance from the xmlReader
            // - only element nodes in sub-tree considered
            XmlReader innerReader = xmlReader.ReadSubtree();

            // The inner reader only limits the walk to this element's subtree; the element tests
            // below read the outer reader, which sits on the same node while the subtree reader is
            // open.
            while (innerReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        // The child constructors read from the shared reader and may move it, so
                        // elements are matched by name in any order; a repeated element replaces
                        // the one read before it.
                        case "DtmPrimaryParentSystemTag":
                            this.dtmPrimaryParentSystemTag = new DtmPrimaryParentSystemTag(this.resourceManager, xmlReader);
                            break;
                        case "DtmSystemTagList":
                            this.dtmSystemTagList = new DtmSystemTagList(this.resourceManager, xmlReader);
                            break;
                    }
                }
            }
            // Closing the subtree reader leaves the outer reader on the end of this element, so
            // the caller's reading can go on from there.
            innerReader.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmParentList"/> class
        /// from another <c>DtmParentList</c> instance. This is used when the Clone-method
        /// is called upon to make a clone of the instance.
        /// </summary>
        /// <param name="dtmParentList">The DtmParentList to make a deep-copy of</param>
        public DtmParentList(DtmParentList dtmParentList)
            : base(dtmParentList)
        {
            // The "as" casts give null when the source holds an interface implementation other
            // than these concrete classes, so the clone can lose a member that the source had.
            this.dtmPrimaryParentSystemTag = dtmParentList.DtmPrimaryParentSystemTag == null ? null : dtmParentList.DtmPrimaryParentSystemTag.Clone() as DtmPrimaryParentSystemTag;

            this.dtmSystemTagList = dtmParentList.DtmSystemTagList == null ? null : dtmParentList.DtmSystemTagList.Clone() as DtmSystemTagList;
        }

        /// <summary>
        /// ReturnInstanceAsXml is used when the tree-structure wants to retrieve
        /// the actual xml document pointed to by the node.
        /// </summary>
        /// <returns>The xml document given as a <seealso cref="System.String"/></returns>
        public string ReturnInstanceAsXml()
        {
            StringBuilder documentStringBuilder = new StringBuilder();

            // This writer is checked for null right below, and everything written after depends on
            // it being non-null.
            XmlTextWriter xmlTextWriter = XmlSupport.StartXmlDocument(documentStringBuilder, new[] { "x-schema:DTMSystemTagListSchema.xml" }, false, this.resourceManager);

            if (xmlTextWriter == null)
            {
                throw new ArgumentNullException("XmlTextWriter");
            }

            xmlTextWriter.WriteStartElement("DtmParentList");

            if (this.nodeId != null)
            {
                xmlTextWriter.WriteAttributeString("fdt:nodeId", this.nodeId);
            }

            // In this document form the primary parent tag is written inside DtmSystemTagList,
            // ahead of the list entries, and it is left out entirely when the list is null.
            // WriteInstanceToXml instead writes the two as siblings.
            if (this.dtmSystemTagList != null)
            {
                xmlTextWriter.WriteStartElement("DtmSystemTagList");

                if (this.dtmSystemTagList.NodeId != null)
                {
                    xmlTextWriter.WriteAttributeString("fdt:nodeId", this.dtmSystemTagList.NodeId);
                }

                if (this.dtmPrimaryParentSystemTag != null)
                {
                    xmlTextWriter.WriteStartElement("DtmPrimaryParentSystemTag");

                    if (this.dtmPrimaryParentSystemTag.NodeId != null)
                    {
                        xmlTextWriter.WriteAttributeString("fdt:nodeId", this.dtmPrimaryParentSystemTag.NodeId);
                    }

                    if (this.dtmPrimaryParentSystemTag.SystemTag != null)
                    {
                        xmlTextWriter.WriteAttributeString("systemTag", this.dtmPrimaryParentSystemTag.SystemTag);
                    }

                    xmlTextWriter.WriteEndElement();
                }

                foreach (IDtmSystemTag temp in this.dtmSystemTagList.DtmSystemTags)
                {
                    xmlTextWriter.WriteStartElement("DtmSystemTag");

                    if (temp.NodeId != null)
                    {
                        xmlTextWriter.WriteAttributeString("fdt:nodeId", temp.NodeId);
                    }

                    if (temp.SystemTag != null)
                    {
                        xmlTextWriter.WriteAttributeString("systemTag", temp.SystemTag);
                    }

                    xmlTextWriter.WriteEndElement();
                }

                xmlTextWriter.WriteEndElement();
            }

            xmlTextWriter.WriteEndElement();

            XmlSupport.EndXmlDocument(documentStringBuilder, xmlTextWriter, this.resourceManager);

            // The writer targets a StringBuilder, so the declaration says utf-16. Removing that
            // attribute leaves a declaration with no encoding, which suits callers that re-encode
            // the string.
            documentStringBuilder = documentStringBuilder.Replace(" encoding=\"utf-16\"", string.Empty);

            if (documentStringBuilder == null || documentStringBuilder.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DocumentStringBuilder", TraceEventType.Critical);
                throw new ArgumentNullException("documentStringBuilder");
            }

            return documentStringBuilder.ToString();
        }

        /// <summary>
        /// Obsolete; does nothing.
        /// </summary>
        /// <param name="xmlTextWriter">The XmlTextWriter to append the instance to</param>
        [Obsolete]
        public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
        {
        }

        /// <summary>
        /// Returns a deep copy of a DtmParentList
        /// </summary>
        /// <returns>A clone of the instance - as a deep copy</returns>
        public override object Clone()
        {
            return new DtmParentList(this);
        }

        /// <summary>
        /// Write this instance as xml to the given xml stream
        /// </summary>
        /// <param name="xmlWriter">The xmlWriter to write this instance as xml</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            try
            {
                if (xmlWriter == null)
                {
                    throw new ArgumentNullException("xmlWriter");
                }

                xmlWriter.WriteStartElement("DtmParentList");

                // Base attributes have to be written before any child element is started, because
                // an XmlWriter cannot add attributes to an element once its content has begun.
                this.WriteBaseAttributes(xmlWriter);

                if (this.dtmPrimaryParentSystemTag != null)
                {
                    this.dtmPrimaryParentSystemTag.WriteInstanceToXml(xmlWriter);
                }

                if (this.dtmSystemTagList != null)
                {
                    this.dtmSystemTagList.WriteInstanceToXml(xmlWriter);
                }

                xmlWriter.WriteEndElement();
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.WriteInstanceToXml", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
    }
}
