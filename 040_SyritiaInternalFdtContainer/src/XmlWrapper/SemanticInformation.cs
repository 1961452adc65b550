/*
 * Holds one semantic information entry made of an application domain, a semantic id and an
 * optional address, all plain strings. Every constructor rejects a null or empty application
 * domain or semantic id, and the properties have no setters, so these two stay non-empty for the
 * object's lifetime. Instances are built from values, from an XmlReader positioned on the element,
 * or by copying, and WriteInstanceToXml emits the same unqualified attribute names the reader
 * constructor looks up. The address is the only optional part and is left out of the XML when
 * empty.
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
    /// Class <c>SemanticInformation</c>.
    /// </summary> 
    [Serializable]     
    public class SemanticInformation : AbstractBaseElement, ISemanticInformation
    {
        #region PrivateFields
        /// <summary>
        /// Set only in constructors.
        /// </summary>
        private string applicationDomain;
        private string semanticId;
        private string address;
        #endregion

        #region PublicProperties
        /// <summary>
        /// Read-only, so the non-empty rule checked at construction cannot be broken later.
        /// </summary>
        public string ApplicationDomain
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ApplicationDomain.Get",
                    TraceEventType.Verbose);
                return this.applicationDomain;
            }
        }

        public string SemanticId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SemanticId.Get",
                    TraceEventType.Verbose);
                return this.semanticId;
            }
        }

        public string Address
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InterbusAddress.Get",
                    TraceEventType.Verbose);
                return this.address;
            }
        }
        #endregion

        #region Constructors
        public SemanticInformation(ResourceManager resourceManager, string nodeId, string applicationDomain, string semanticId, string address)
            : base(resourceManager, nodeId)
        {
            this.applicationDomain = applicationDomain;
            // An empty string is rejected like null, and both raise ArgumentNullException with no
            // trace message.
            if (this.applicationDomain == null || this.applicationDomain.Length < 1)
            {
                throw new ArgumentNullException("applicationDomain");
            }

            this.semanticId = semanticId;
            if (this.semanticId == null || this.semanticId.Length < 1)
            {
                throw new ArgumentNullException("semanticId");
            }

            // Not validated; null or empty is allowed.
            this.address = address;
        }

        /// <summary>  
        /// Constructor which creates element from information in the supplied <c>XmlReader</c>. 
        /// </summary>
        /// <param name="xmlReader">
        /// IN. Reader positioned on the element whose attributes are parsed.
        /// </param> 
        public SemanticInformation(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // The semantic id is checked before the application domain, so when both are missing
            // the exception names semanticId.
            this.semanticId = xmlReader.GetAttribute("semanticId");
            if (this.semanticId == null || this.semanticId.Length < 1)
            {
                throw new ArgumentNullException("semanticId");
            }

            this.applicationDomain = xmlReader.GetAttribute("applicationDomain");
            if (this.applicationDomain == null || this.applicationDomain.Length < 1)
            {
                throw new ArgumentNullException("applicationDomain");
            }

            // GetAttribute returns null when the attribute is absent, leaving the address null.
            this.address = xmlReader.GetAttribute("address");
        }

        /// <summary> 
        /// Copy constructor.
        /// </summary>
        public SemanticInformation(SemanticInformation semanticInformation)
            : base(semanticInformation)
        {
            // These cannot be null here, because every constructor rejects null for both.
            // String.Clone returns the same instance, which is harmless since strings are
            // immutable.
            this.applicationDomain = semanticInformation.ApplicationDomain.Clone() as string;
            this.semanticId = semanticInformation.SemanticId.Clone() as string;
            // Calling Clone on a null address would throw, so a null address leaves the field
            // null.
            if (semanticInformation.Address != null)
            {
                this.address = semanticInformation.Address.Clone() as string;
            }
        }
        #endregion

        #region Methods

        #region ICloneable stuff
        /// <summary> 
        /// Implements <see cref="ICloneable"/>. 
        /// </summary>
        /// <returns> 
        /// <para> Returns a duplicate as an <c>Object</c>. </para>
        /// </returns> 
        public override object Clone()
        {
            return new SemanticInformation(this);
        }
        #endregion

        #region write to xml stuff        
        /// <summary>
        /// Writes this instance as an xml element to the supplied <c>XmlWriter</c>.
        /// </summary>        
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Checked first so that nothing is written before the exception.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("fdt", "SemanticInformation", "x-schema:FDTDataTypesSchema.xml");
            base.WriteBaseAttributes(xmlWriter, true);
            // Attribute names carry no prefix, matching the plain-name lookups in the reader
            // constructor.
            xmlWriter.WriteAttributeString("applicationDomain", this.applicationDomain);
            xmlWriter.WriteAttributeString("semanticId", this.semanticId);
            // An empty address is omitted, so it reads back as null: an address of "" writes no
            // attribute, and GetAttribute then returns null.
            if (this.address != null && this.address.Length > 0)
            {
                xmlWriter.WriteAttributeString("address", this.address);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion

        #endregion
    }
}
