using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class <c>StringData</c>.
    /// </summary>
    /// <remarks>
    ///  This class defines an entry in the list of String's
    ///  as defined in the qualified file FDTDatatypesSchema.xsd. The 
    ///  class is based on the class <see cref="AbstractBaseElement"/> and add the member 
    ///  variables as defined by FDTDatatypesSchema.xsd.
    /// </remarks>    
    [Serializable]
    public class StringData : AbstractBaseElement, IStringData
    {
        #region PrivateFields
        /// <summary>
        /// May be null when set through the constructor or setter, but the XML constructor never
        /// produces null.
        /// </summary>
        private string stringValue;
        #endregion

        #region PublicProperties 
        public string StringValue
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StringValue.Get",
                    TraceEventType.Verbose);
                return this.stringValue;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StringValue.Set",
                    TraceEventType.Verbose);
                this.stringValue = value;
            }
        }        
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public StringData(ResourceManager resourceManager, string nodeId, string stringValue)
            : base(resourceManager, nodeId)
        {
            this.stringValue = stringValue;
        }

        /// <summary>  
        /// Constructor which creates element from information in the supplied <c>XmlReader</c>. 
        /// </summary> 
        public StringData(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Only a missing attribute is rejected. string="" is kept as an empty value.
            this.stringValue = xmlReader.GetAttribute("string");

            if (stringValue == null)
            {
                throw new ArgumentNullException("stringValue");
            }
        }

        /// <summary> 
        /// Copy Constructor. Implements
        /// a deep copy.. 
        /// </summary>
        public StringData(StringData stringData)
            : base(stringData)
        {
            // A null StringValue in the source is copied as null.
            this.stringValue = stringData.StringValue == null ? null : stringData.StringValue.Clone() as string;
        }
        #endregion

        #region Methods
        #region ICloneable stuff
        /// <summary>
        /// Method <c>Clone</c>.
        /// </summary> 
        /// <remarks>
        /// <para> Implements the ICloneable interface. Creates a duplicate <see cref="Syritia.Internal.Fdt.Container.XmlWrapper.StringData"/> object which is
        /// returned as an object. If it should be qualified correct object type, the caller has to make a explicit cast.</para>
        /// </remarks> 
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new StringData(this);
        }
        #endregion

        #region write to xml stuff        

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("fdt", "StringData", "x-schema:FDTDataTypesSchema.xml");
            base.WriteBaseAttributes(xmlWriter, true);
            // The string is written as-is and XmlWriter escapes it. An empty value round-trips as
            // string="".
            xmlWriter.WriteAttributeString("string", this.stringValue);
            xmlWriter.WriteEndElement();
        }
        #endregion

        #endregion
    }
}
