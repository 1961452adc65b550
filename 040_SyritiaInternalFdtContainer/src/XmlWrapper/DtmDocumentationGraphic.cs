using System;
using System.IO;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Interchange format for FDT and DTM - UML class: DtmDocumentationGraphic 
    /// </summary>
    [Serializable]
    
    public class DtmDocumentationGraphic : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IDtmDocumentationGraphic
    {
        #region data members

        /// <summary>
        /// DtmDocumentationGraphic Fields
        /// </summary>
        [NonSerialized]
        private readonly string nodeid;
        [NonSerialized]
        private readonly string title;
        [NonSerialized]
        private readonly string descriptor;
        [NonSerialized]
        private readonly string path;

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
        /// (localized)
        /// </summary>
        public string Descriptor
        {
            get
            {
                return this.descriptor;
            }
        }

        /// <summary>
        /// (optional) User readable short description.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }
        }

        public string Path
        {
            get
            {
                return this.path;
            }
        }
        #endregion

        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationGraphic"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader</param>
        public DtmDocumentationGraphic(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Only ArgumentNullException is logged. The remaining fields stay null if it occurs
            // part way through.
            try
            {
                // All four attributes use the fdt: prefix, and each is null when absent.
                this.title = xmlReader.GetAttribute("fdt:title");
                this.nodeid = xmlReader.GetAttribute("fdt:nodeId");
                this.descriptor = xmlReader.GetAttribute("fdt:descriptor");
                this.path = xmlReader.GetAttribute("fdt:path");
            }
            catch (ArgumentNullException argumentNullException)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationGraphic"/> class.
        /// </summary>
        /// <param name="documentGraphic">DtmDocumentationGraphic</param>
        public DtmDocumentationGraphic(DtmDocumentationGraphic documentGraphic)
            : base(documentGraphic)
        {
            // Every field is a string, so copying the references fully duplicates the state.
            this.nodeid = documentGraphic.nodeid;            
            this.title = documentGraphic.title;
            this.descriptor = documentGraphic.descriptor;
            this.path = documentGraphic.path;
        }
        #endregion
        #region override methods

        /// <summary>
        /// Create clone of DtmDocumentationGraphic instance
        /// </summary>
        /// <returns> Returns clone of DtmDocumentationGraphic instance</returns>
        public override object Clone()
        {
            return new DtmDocumentationGraphic(this);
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
