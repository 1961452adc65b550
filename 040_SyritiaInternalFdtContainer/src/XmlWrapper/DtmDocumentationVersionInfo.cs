using System;
using System.Xml;
using System.Resources;
using System.Diagnostics;
using System.Linq;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Interchange format for FDT and DTM - UML class: DtmDocumentationVersionInfo 
    /// </summary>
    [Serializable]
    
    public class DtmDocumentationVersionInfo : AbstractBaseElement, IDtmDocumentationVersionInfo
    {
        #region data members

        /// <summary>
        /// DtmDocumentationVersionInfo Fields
        /// </summary>
        [NonSerialized]
        private readonly string name;
         [NonSerialized]
        private readonly string vendor;
        [NonSerialized]
        private readonly string version;
        [NonSerialized]
        private readonly string descriptor;
        [NonSerialized]
        private readonly string date;
        #endregion

        #region properties
        /// <summary>
        /// Name of the DTM
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Vendor of the DTM
        /// </summary>
        public string Vendor
        {
            get
            {
                return vendor;
            }
        }

        /// <summary>
        /// Version of the DTM
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }
        }

        /// <summary>
        /// Unique descriptor of the DTM (GUID)
        /// </summary>
        public string Descriptor
        {
            get
            {
                return descriptor;
            }
        }

        /// <summary>
        /// Creation date of the DTM
        /// </summary>
        public string Date
        {
            get
            {
                return date;
            }
        }
        #endregion
        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationVersionInfo"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader</param>
        public DtmDocumentationVersionInfo(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Only ArgumentNullException is logged. The remaining fields stay null if it occurs.
            try
            {
                // These attribute names have no fdt: prefix, unlike those of the other
                // documentation elements. A prefixed attribute would read as null here.
                this.name = xmlReader.GetAttribute("name");
                this.vendor = xmlReader.GetAttribute("vendor");
                this.version = xmlReader.GetAttribute("version");
                this.date = xmlReader.GetAttribute("date");
                this.descriptor = xmlReader.GetAttribute("descriptor");

            }
            catch (ArgumentNullException argumentNullException)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentationVersionInfo"/> class.
        /// </summary>
        /// <param name="documentVersionInfo">DtmDocumentationVersionInfo</param>
        public DtmDocumentationVersionInfo(DtmDocumentationVersionInfo documentVersionInfo)
            : base(documentVersionInfo)
        {
            // Every field is a string, so this copy duplicates the whole state.
            this.name = documentVersionInfo.name;
            this.vendor = documentVersionInfo.vendor;
            this.version = documentVersionInfo.version;
            this.date = documentVersionInfo.date;
            this.descriptor = documentVersionInfo.descriptor;
        }
        #endregion
        #region override methods

        /// <summary>
        /// Create clone of DtmDocumentationVersionInfo instance
        /// </summary>
        /// <returns> Returns clone of DtmDocumentationVersionInfo instance</returns>
        public override object Clone()
        {
            return new DtmDocumentationVersionInfo(this);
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
