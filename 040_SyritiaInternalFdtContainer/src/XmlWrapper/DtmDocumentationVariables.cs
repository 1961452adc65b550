using System;
using System.Collections.Generic;
using System.Xml;
using System.Resources;
using System.Diagnostics;
using System.Linq;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Interchange format for FDT and DTM - UML class: DtmDocumentationVariables 
    /// </summary>
    [Serializable]    
    public class DtmDocumentationVariables : AbstractBaseElement, IDtmDocumentationVariables
    {
        #region data members

        /// <summary>
        /// DtmDocumentationVariables Fields
        /// </summary>
        [NonSerialized]
        private readonly string nodeid;
        [NonSerialized]
        private readonly string name;
        [NonSerialized]
        private readonly string descriptor;
        [NonSerialized]
        private readonly IList<IDtmDocumentationVariables> documentVariablesList;
        [NonSerialized]
        private readonly IList<IDtmDocumentationVariable> documentVariableList;
      
        #endregion

        #region properties

        /// <summary>
        /// Unique system label for the variable.
        /// </summary>
        public string NodeID
        {
            get
            {
                return this.nodeid;
            }
        }

        /// <summary>
        /// Unique system label for the variable.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// (localized) short identification for UI.
        /// </summary>
        public string Descriptor
        {
            get
            {
                return this.descriptor;
            }
        }

        public IList<IDtmDocumentationVariables> DtmDocumentationVariablesList
        {
            get
            {
                // Every read of this property writes a verbose trace entry, so hot loops produce
                // many log lines.
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.documentVariablesList.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.documentVariablesList;
            }


        }

        public IList<IDtmDocumentationVariable> DtmDocumentationVariableList
        {
            get
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.scanIdentificationList.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.documentVariableList;
            }
        }

        #endregion

        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationVariables"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader</param>
        public DtmDocumentationVariables(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Only ArgumentNullException is logged. Whatever was parsed up to that point stays in
            // the lists.
            try
            {
                this.name = xmlReader.GetAttribute("fdt:name");
                this.nodeid = xmlReader.GetAttribute("fdt:nodeId");
                this.descriptor = xmlReader.GetAttribute("fdt:descriptor");
                // The capacity of 5 is only an initial size; the lists grow as needed. Both lists
                // are never null after this point.
                this.documentVariablesList = new List<IDtmDocumentationVariables>(5);
                this.documentVariableList = new List<IDtmDocumentationVariable>(5);
                
                // This reads the shared reader directly until this element's end tag. Nested
                // DocumentVariables elements recurse through the same reader and advance it for
                // this loop too.
                int startDepth = xmlReader.Depth;
                bool isEmptyElement = xmlReader.IsEmptyElement;
                while (!isEmptyElement && xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Depth == startDepth)
                    {
                        break;
                    }
                    // Only detect start elements.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "DocumentVariables":
                                // A nested group is added in document order, and
                                // DtmDocumentation.InternalToString prints it after this group's
                                // own variables.
                                this.documentVariablesList.Add(new DtmDocumentationVariables(this.resourceManager, xmlReader));
                                continue;
                           
                            case "DocumentVariable":
                                this.documentVariableList.Add(new DtmDocumentationVariable(this.resourceManager, xmlReader));
                                continue;
                        }
                    }
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationVariables"/> class.
        /// </summary>
        /// <param name="documentVariables">DtmDocumentationVariables</param>
        public DtmDocumentationVariables(DtmDocumentationVariables documentVariables)
            : base(documentVariables)
        {
            this.nodeid = documentVariables.nodeid;
            this.name = documentVariables.name;
            this.descriptor = documentVariables.descriptor;
            // New lists are created, but the child groups and variables inside them are shared
            // with the source.
            this.documentVariablesList = new List<IDtmDocumentationVariables>(documentVariables.documentVariablesList);
            this.documentVariableList = new List<IDtmDocumentationVariable>(documentVariables.documentVariableList);
        }
        #endregion
        #region override methods

        /// <summary>
        /// Create clone of DtmDocumentationVariables instance
        /// </summary>
        /// <returns> Returns clone of DtmDocumentationVariables instance</returns>
        public override object Clone()
        {
            return new DtmDocumentationVariables(this);
        }

        /// <summary>
        /// This method can not be implemented as this class is readonly from XML. Therefore 
        /// this method throws NotImplementedException.
        /// </summary>        
        /// <param name="xmlWriter">XML Writer instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // The object is read-only from XML, so writing always throws.
            throw new NotImplementedException("ScanIdentifications can not be written to XML.");
        }
        #endregion

        
    }
}
