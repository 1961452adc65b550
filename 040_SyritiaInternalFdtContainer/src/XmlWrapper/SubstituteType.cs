using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class <c>SubstituteType</c>.
    /// </summary>
    /// <remarks>
    ///  This class defines a substitute type element
    ///  as defined in the qualified file FDTDatatypesSchema.xsd. The 
    ///  class is based on the class <see cref="AbstractBaseElement"/> and add the member 
    ///  variables as defined by FDTDatatypesSchema.xsd.
    /// </remarks>    
    [Serializable]
    public class SubstituteType : AbstractBaseElement, ISubstituteType
    {
        #region PrivateFields
        /// <summary>
        /// Holds the enum default when the XML attribute is absent.
        /// </summary>
        private Syritia.Fdt.Container.SubstituteType substituteTypeValue;
        #endregion

        #region PublicProperties 
        public Syritia.Fdt.Container.SubstituteType SubstituteTypeValue
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.substituteTypeValue.Get",
                    TraceEventType.Verbose);
                return this.substituteTypeValue;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SubstituteType(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.SubstituteType substituteTypeValue)
            : base(resourceManager, nodeId)
        {
            this.substituteTypeValue = substituteTypeValue;
        }

        /// <summary>  
        /// Constructor which creates element from information in the supplied <c>XmlReader</c>. 
        /// </summary> 
        public SubstituteType(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Passing false makes the attribute optional. A null result leaves the default value
            // in place instead of failing.
            object substituteTypeAttributeValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "fdt:substituteType", typeof(Syritia.Fdt.Container.SubstituteType), false);
            if(substituteTypeAttributeValue != null)
            {
                this.substituteTypeValue = (Syritia.Fdt.Container.SubstituteType) substituteTypeAttributeValue;
            }
        }

        /// <summary> 
        /// Copy Constructor. Implements
        /// a deep copy.. 
        /// </summary>
        public SubstituteType(SubstituteType substituteType)
            : base(substituteType)
        {
            // A plain assignment is a full copy here, because the value is an enum.
            this.substituteTypeValue = substituteType.SubstituteTypeValue;
        }
        #endregion

        #region Methods
        #region ICloneable stuff
        /// <summary>
        /// Method <c>Clone</c>.
        /// </summary> 
        /// <remarks>
        /// <para> Implements the ICloneable interface. Creates a duplicate <see cref="Syritia.Internal.Fdt.Container.XmlWrapper.SubstituteType"/> object which is
        /// returned as an object. If it should be qualified correct object type, the caller has to make a explicit cast.</para>
        /// </remarks> 
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new SubstituteType(this);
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

            xmlWriter.WriteStartElement("fdt", "SubstituteType", "x-schema:FDTDataTypesSchema.xml");
            base.WriteBaseAttributes(xmlWriter, true);
            // Written as the enum member name through ToString. An undefined numeric value would
            // be written as its number.
            xmlWriter.WriteAttributeString("substituteType", this.substituteTypeValue.ToString());
            xmlWriter.WriteEndElement();
        }
        #endregion
        #endregion
    }
}
