using System;
using System.Resources;
using System.Xml;
using System.Diagnostics;
using System.Linq;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Interchange format for FDT and DTM - UML class: DtmDocumentationVariable 
    /// </summary>
    [Serializable]    
    public class DtmDocumentationVariable : AbstractBaseElement, IDtmDocumentationVariable
    {
        #region data members

        /// <summary>
        /// DtmDocumentationVariable Fields
        /// </summary>
        [NonSerialized]
        private readonly string nodeid;
        [NonSerialized]
        private readonly string name;
        [NonSerialized]
        private readonly string descriptor;
        [NonSerialized]
        private readonly string display;
        [NonSerialized]
        private readonly string statusFlag;
        [NonSerialized]
        private readonly Syritia.Fdt.Container.XmlWrapper.IUnit unit;
        [NonSerialized]
        private readonly Syritia.Fdt.Container.XmlWrapper.IRanges ranges;

        #endregion
        #region properties

        public Syritia.Fdt.Container.XmlWrapper.IRanges Ranges { 
            get { return this.ranges;}
        }
        public Syritia.Fdt.Container.XmlWrapper.IUnit Unit
        {
            get { return this.unit; }
        }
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


        public string Display
        {
            get
            {
                return this.display;
            }
        }

        public string StatusFlag
        {
            get
            {
                return this.statusFlag;
            }
        }
        #endregion

        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationVariable"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader</param>
        public DtmDocumentationVariable(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // An ArgumentNullException is logged and leaves the later fields null. Other
            // exceptions propagate to the caller.
            try
            {
                // All attributes are read before the subtree is walked, while the reader still
                // sits on the DocumentVariable element.
                this.name = xmlReader.GetAttribute("fdt:name");
                this.nodeid = xmlReader.GetAttribute("fdt:nodeId");
                this.descriptor = xmlReader.GetAttribute("fdt:descriptor");
                this.display = xmlReader.GetAttribute("fdt:display");
                this.statusFlag = xmlReader.GetAttribute("fdt:statusFlag");
                // ReadSubtree keeps the loop inside this DocumentVariable, so Unit and Ranges of
                // sibling variables are not picked up.
                var subReader = xmlReader.ReadSubtree();
                while (subReader.Read())
                {
                    // Only detect start elements.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                        switch (xmlReader.Name)
                        {
                            // StatusInformation children are recognised but deliberately not
                            // stored.
                            case "fdt:StatusInformation":
                                continue;
                            case "fdt:Unit":
                                // If several fdt:Unit elements appear, the last one wins. The same
                                // applies to fdt:Ranges.
                                this.unit = new Unit(this.resourceManager, xmlReader);
                                continue;
                            case "fdt:Ranges":
                                this.ranges = new Ranges(this.resourceManager, xmlReader);
                                continue;
                        }
                }
                subReader.Close();
            }
            catch (ArgumentNullException argumentNullException)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationVariable"/> class.
        /// </summary>
        /// <param name="documentVariable">DtmDocumentationVariable</param>
        public DtmDocumentationVariable(DtmDocumentationVariable documentVariable)
            : base(documentVariable)
        {
            this.nodeid = documentVariable.nodeid;
            this.name = documentVariable.name;
            this.descriptor = documentVariable.descriptor;
            this.display = documentVariable.display;
            this.statusFlag = documentVariable.statusFlag;
            // Unit and ranges are shared with the source, not cloned. The strings are copied by
            // reference.
            this.unit = documentVariable.unit;
            this.ranges = documentVariable.ranges;
        }
        #endregion
        #region override methods

        /// <summary>
        /// Create clone of DtmDocumentationVariable instance
        /// </summary>
        /// <returns> Returns clone of DtmDocumentationVariable instance</returns>
        public override object Clone()
        {
            return new DtmDocumentationVariable(this);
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
