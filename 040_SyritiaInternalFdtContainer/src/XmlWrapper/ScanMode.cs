/*
 * Wraps one scan mode entry: a bus category GUID paired with a scanMode enum value, read from XML
 * attributes, copied, and written back as XML. The reader constructor and WriteInstanceToXml
 * handle the same two attributes, so an instance written out can be parsed again. The ScanMode
 * value is reachable only through an IScanMode reference, which is why the copy constructor casts
 * before reading it.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class <c>ScanMode</c>.
    /// </summary> 
    [Serializable]
    public class ScanMode : AbstractBaseElement, IScanMode
    {
        #region PrivateFields
        /// <summary>
        /// Read with the GUID string constructor and written with Guid.ToString(), which uses the
        /// hyphenated 8-4-4-4-12 hex form that constructor accepts.
        /// </summary>
        private Guid busCategory;        
        private Syritia.Fdt.Container.scanMode scanMode;
        #endregion

        #region PublicProperties
        /// <summary>
        /// Unlike IScanMode.ScanMode, this property is public on the class itself and can be set
        /// after construction.
        /// </summary>
        public Guid BusCategory
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusCategory.Get", TraceEventType.Verbose);
                return this.busCategory;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusCategory.Set", TraceEventType.Verbose);
                this.busCategory = value;
            }
        }
        
        /// <summary>
        /// Returns the scanMode value.
        /// </summary>
        Syritia.Fdt.Container.scanMode IScanMode.ScanMode
        {
            // Explicit interface implementation, so callers holding a ScanMode reference must cast
            // to IScanMode to read or set it.
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ScanMode.Get", TraceEventType.Verbose);
                return this.scanMode;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ScanMode.Set", TraceEventType.Verbose);
                this.scanMode = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary> 
        /// Default pico constructor.
        /// </summary>        
        public ScanMode(ResourceManager resourceManager, string nodeId, Guid busCategory, Syritia.Fdt.Container.scanMode scanMode)
            : base(resourceManager, nodeId)
        {
            // Neither value is checked, so Guid.Empty or any enum value is accepted here.
            this.busCategory = busCategory;
            this.scanMode = scanMode;
        }   
     
        public ScanMode(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.scanMode = (Syritia.Fdt.Container.scanMode)XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "scanMode", typeof(Syritia.Fdt.Container.scanMode), true);
            // Looked up by local name plus namespace URI, so a busCategory attribute outside that
            // namespace is not found and yields null.
            string busCategoryString = xmlReader.GetAttribute("busCategory", "x-schema:FDTDataTypesSchema.xml");
            // The GUID constructor throws ArgumentNullException when the attribute is missing and
            // FormatException when its text is not a GUID.
            this.busCategory = new Guid(busCategoryString);
        }

        /// <summary> 
        /// Copy constructor.
        /// </summary>
        public ScanMode(ScanMode scanMode)
            : base(scanMode)
        {
            // Formatting and reparsing gives a GUID equal to the source's.
            this.busCategory = new Guid(scanMode.BusCategory.ToString());
            // The cast is required because ScanMode is implemented explicitly.
            this.scanMode = ((IScanMode)scanMode).ScanMode;
        }
        #endregion

        #region Methods
        #region ICloneable stuff        
        /// <summary>
        /// Method <c>Clone</c>.
        /// </summary> 
        /// <remarks>
        /// <para> Implements the ICloneable interface. Creates a duplicate <see cref="Syritia.Internal.Fdt.Container.XmlWrapper.ScanMode"/> object which is
        /// returned as an object. If it should be qualified correct object type, the caller has to make a explicit cast.</para>
        /// </remarks> 
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new ScanMode(this); 
        }
        #endregion
        
        #region XML stuff
        /// <summary>
        /// Writes this instance as an xml element to the supplied <c>XmlWriter</c>.
        /// </summary>        
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // The element is written with no prefix or namespace, and WriteBaseAttributes is
            // called without the second argument.
            xmlWriter.WriteStartElement("ScanMode");
            base.WriteBaseAttributes(xmlWriter);

            // Enum ToString writes the member name.
            xmlWriter.WriteAttributeString("scanMode", scanMode.ToString());
            // Written in the same namespace the reader constructor queries, so the attribute is
            // found again on parsing.
            xmlWriter.WriteAttributeString("fdt", "busCategory", "x-schema:FDTDataTypesSchema.xml", busCategory.ToString());

            xmlWriter.WriteEndElement();            
        }
        #endregion
        
        #endregion
    }
}
