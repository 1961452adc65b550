/*
 * Holds the identification data of a device, six single identification elements and a list of
 * identification values, which are read from XML and never written back. ProcessElement takes a
 * reader positioned on one element, matches that element's name (qualified with the given
 * namespace prefix) and either stores a new IdElement or appends IdValue entries to the list.
 * Cloning goes through the copy constructor, which gives the copy its own identification elements
 * but the same value entries. Writing to XML always throws.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Base class of Master and Slave identification.
    /// </summary>
    [Serializable]
	public class BaseIdentification : AbstractBaseElement, IBaseIdentification, ICloneable
	{
        #region Fields
        /// <summary>
        /// Each of the six elements stays null until ProcessElement meets its element; a second
        /// element of the same name replaces the first.
        /// </summary>
        private IIdElement idBusProtocol;
        private IIdElement idBusProtocolVersion;
        private IIdElement idManufacturer;
        private IIdElement idTypeID;
        private IIdElement idSoftwareRevision;
        private IIdElement idHardwareRevision;
        /// <summary>
        /// Created empty by each constructor and appended to by ProcessElement, so IdValue entries
        /// from several IdValues elements accumulate in document order and duplicates are kept.
        /// </summary>
        private readonly IList<IIdValue> idValueList;
        /// <summary>
        /// Recomputed at the start of every ProcessElement call and used only for that call's name
        /// matching, so the copy constructor does not carry it over.
        /// </summary>
        private string namespacePrefix;
        #endregion Fields

        #region Properties
        public IIdElement IdBusProtocol
        {
            get { return idBusProtocol; }
        }

        public IIdElement IdBusProtocolVersion
        {
            get { return idBusProtocolVersion; }
        }

        public IIdElement IdManufacturer
        {
            get { return idManufacturer; }
        }

        public IIdElement IdTypeID
        {
            get { return idTypeID; }
        }

        public IIdElement IdSoftwareRevision
        {
            get { return idSoftwareRevision; }
        }

        public IIdElement IdHardwareRevision
        {
            get { return idHardwareRevision; }
        }

        public IList<IIdValue> IdValueList
        {
            get { return idValueList; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Constructor for instanztiation from deserialization
        /// </summary>
        /// <param name="resourceManager">Resources with strings for error log. </param>
        /// <param name="xmlReader">reader that delivers the data to create this instance. </param>
        public BaseIdentification(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            idValueList = new List<IIdValue>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="baseIdentification">Object to copy. </param>
        public BaseIdentification(BaseIdentification baseIdentification)
            : base(baseIdentification)
        {
            // Each identification element is cloned, so the copy does not share them with the
            // source. An element that is still null, for example when the element was never read
            // from XML, stays null in the copy.
            idBusProtocol = baseIdentification.IdBusProtocol == null ? null : (IIdElement)baseIdentification.IdBusProtocol.Clone();
            idBusProtocolVersion = baseIdentification.IdBusProtocolVersion == null ? null : (IIdElement)baseIdentification.IdBusProtocolVersion.Clone();
            idManufacturer = baseIdentification.IdManufacturer == null ? null : (IIdElement)baseIdentification.IdManufacturer.Clone();
            idTypeID = baseIdentification.IdTypeID == null ? null : (IIdElement)baseIdentification.IdTypeID.Clone();
            idSoftwareRevision = baseIdentification.IdSoftwareRevision == null ? null : (IIdElement)baseIdentification.IdSoftwareRevision.Clone();
            idHardwareRevision = baseIdentification.IdHardwareRevision == null ? null : (IIdElement)baseIdentification.IdHardwareRevision.Clone();
            // Only the list is new: it holds the same IIdValue objects as the source, so adding to
            // or removing from one list leaves the other unchanged, but the entries themselves are
            // shared.
            idValueList = new List<IIdValue>(baseIdentification.IdValueList);
        }
        #endregion Constructors

        #region Private methods
        /// <summary>
        /// Example: with xmlnsPrefix "fdt" the element "fdt:IdManufacturer" matches and
        /// "IdManufacturer" does not; with a null or empty prefix it is the other way round. A name
        /// that matches none of the branches is ignored.
        /// </summary>
        protected void ProcessElement(XmlReader xmlReader, string xmlnsPrefix)
        {
            if (string.IsNullOrEmpty(xmlnsPrefix))
            {
                namespacePrefix = "";
            }
            else
            {
                namespacePrefix = xmlnsPrefix + ":";
            }

            if (xmlReader.Name.CompareTo(namespacePrefix + "IdBusProtocol") == 0)
            {
                this.idBusProtocol = new IdElement(this.resourceManager, xmlReader, false);
            }
            else if (xmlReader.Name.CompareTo(namespacePrefix + "IdBusProtocolVersion") == 0)
            {
                this.idBusProtocolVersion = new IdElement(this.resourceManager, xmlReader, false);
            }
            else if (xmlReader.Name.CompareTo(namespacePrefix + "IdManufacturer") == 0)
            {
                this.idManufacturer = new IdElement(this.resourceManager, xmlReader, false);
            }
            else if (xmlReader.Name.CompareTo(namespacePrefix + "IdTypeID") == 0)
            {
                this.idTypeID = new IdElement(this.resourceManager, xmlReader, false);
            }
            else if (xmlReader.Name.CompareTo(namespacePrefix + "IdSoftwareRevision") == 0)
            {
                this.idSoftwareRevision = new IdElement(this.resourceManager, xmlReader, false);
            }
            else if (xmlReader.Name.CompareTo(namespacePrefix + "IdHardwareRevision") == 0)
            {
                this.idHardwareRevision = new IdElement(this.resourceManager, xmlReader, false);
            }
            else if (xmlReader.Name.CompareTo(namespacePrefix + "IdValues") == 0)
            {
                // The subtree reader covers only the IdValues element and its descendants, so the
                // loop stops at its end tag instead of reading on into sibling elements.
                XmlReader xmlReaderHelp2 = xmlReader.ReadSubtree();
                while (xmlReaderHelp2.Read())
                {
                    // Like the element names above, IdValue is matched with the namespace prefix.
                    if (xmlReaderHelp2.NodeType == XmlNodeType.Element && xmlReaderHelp2.Name.Equals(namespacePrefix + "IdValue"))
                    {
                        // IdValue reads from the subtree reader while it is positioned on the
                        // matched IdValue element.
                        this.idValueList.Add(new IdValue(this.resourceManager, xmlReaderHelp2));
                    }
                }
            }
        }
        #endregion Private methods


        #region Interface implementations
        #region ICloneable implementation
		/// <summary>
		/// Returns a clone of this instance.
		/// </summary>
		/// <returns>The clone.</returns>
        public override object Clone()
        {
            // Goes through the copy constructor, so the clone has its own identification elements
            // but shares its IdValue entries with this instance.
            return new BaseIdentification(this);
        }
        #endregion ICloneable implementation

        #region IXmlWritable implementation

        #region IXmlWritable.WriteToXml
        /// <summary>
        /// BaseIdentifications can not be written to XML.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Any caller that writes a tree containing a BaseIdentification gets this exception,
            // so such instances must be left out of XML output.
            throw new System.NotImplementedException("BaseIdentifications can not be written to XML.");
        }
        #endregion IXmlWritable.WriteToXml
        #endregion IXmlWritable implementation
        #endregion Interface implementations
    }
}
