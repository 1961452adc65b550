/*
 * Holds one scan result entry read from XML: an optional configured state, an optional
 * communication error, and address, tag and serial number id elements. Any other child element is
 * passed to the base class through ProcessElement. Writing to XML throws, and Clone makes a copy
 * with cloned children through the copy constructor.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	using Syritia.Fdt.Container;
	using Syritia.Fdt.Container.XmlWrapper;
	using System;
	using System.Diagnostics;
	using System.Resources;
    using System.Xml;

	[Serializable]
	public class ScanIdentification : BaseIdentification, IScanIdentification
	{
		#region Properties

		/// <summary>
		/// Null means the configuredState attribute was absent.
		/// </summary>
		private ConfiguredState? configuredState;

		public ConfiguredState? ConfiguredState
		{
			get { return configuredState; }
		}

		private ICommunicationError communicationError;

		public ICommunicationError CommunicationError
		{
			get { return this.communicationError; }
		}

		private IIdElement idAddress;

		public IIdElement IdAddress
		{
			get { return this.idAddress; }
		}

		private IIdElement idDeviceTag;

		public IIdElement IdDeviceTag
		{
			get { return this.idDeviceTag; }
		}

		private IIdElement idSerialNumber;

		public IIdElement IdSerialNumber
		{
			get { return this.idSerialNumber; }
		}

		private string namespacePrefix;
		#endregion

		#region Constructor
		public ScanIdentification(ResourceManager resourceManager, XmlReader xmlReader, string xmlnsPrefix):
            base(resourceManager, xmlReader)
        {
			try
			{
                // When GetAttributeAsEnum returns null the state is left null.
                object configuredState = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "configuredState", typeof(ConfiguredState), false);

                if (configuredState != null)
                {
                    this.configuredState = (ConfiguredState)configuredState;
                }

                // The prefix is stored with its colon so it can be joined to element names: with
                // xmlnsPrefix ds, IdAddress is matched as ds:IdAddress, and with no prefix as
                // plain IdAddress.
                if (string.IsNullOrEmpty(xmlnsPrefix))
                {
                    this.namespacePrefix = "";
                }
                else
                {
                    this.namespacePrefix = xmlnsPrefix + ":";
                }

                XmlReader subtreeReader = xmlReader.ReadSubtree();

                while (subtreeReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // CommunicationError is matched only under the fdt prefix whatever
                        // xmlnsPrefix is, while the id elements use the stored prefix.
                        if (xmlReader.Name.CompareTo("fdt:CommunicationError") == 0)
                        {
                            this.communicationError = new CommunicationError(resourceManager, xmlReader);
                        }
                        else if (xmlReader.Name.CompareTo(this.namespacePrefix + "IdAddress") == 0)
                        {
                            this.idAddress = new IdElement(resourceManager, xmlReader, false);
                        }
                        else if (xmlReader.Name.CompareTo(this.namespacePrefix + "IdDeviceTag") == 0)
                        {
                            this.idDeviceTag = new IdElement(resourceManager, xmlReader, false);
                        }
                        else if (xmlReader.Name.CompareTo(this.namespacePrefix + "IdSerialNumber") == 0)
                        {
                            this.idSerialNumber = new IdElement(resourceManager, xmlReader, false);
                        }
                        else
                        {
                            // Unmatched elements get the raw prefix, without the colon added
                            // above.
                            ProcessElement(xmlReader, xmlnsPrefix);
                        }
                    }
                }

                subtreeReader.Close();
			}
			catch (ArgumentNullException argumentNullException)
			{
				// The exception is logged, and any field not read before it stays null.
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
			}
		}
		#endregion

		#region Copy Constructor
		public ScanIdentification(ScanIdentification scanIdentification): 
            base(scanIdentification)
        {
			// The nullable state is copied by value, and each child element that is present is
			// cloned rather than shared. namespacePrefix is not copied because it is only used
			// while parsing.
			this.configuredState = scanIdentification.ConfiguredState;
			this.communicationError = scanIdentification.CommunicationError == null ? null : (ICommunicationError) scanIdentification.CommunicationError.Clone();
			this.idAddress = scanIdentification.IdAddress == null ? null : (IIdElement) scanIdentification.IdAddress.Clone();
			this.idDeviceTag = scanIdentification.IdDeviceTag == null ? null : (IIdElement) scanIdentification.IdDeviceTag.Clone();
			this.idSerialNumber = scanIdentification.IdSerialNumber == null ? null : (IIdElement) scanIdentification.IdSerialNumber.Clone();
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return new ScanIdentification(this);
		}
		#endregion

		#region WriteInstanceToXml
		/// <summary>
		/// ScanIdentification cannot be written to XML; Scan can only be read from XML!!!
		/// </summary>
		public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
		{
			throw new NotImplementedException("ScanIdentifications can not be written to XML.");
		}
		#endregion
	}
}
