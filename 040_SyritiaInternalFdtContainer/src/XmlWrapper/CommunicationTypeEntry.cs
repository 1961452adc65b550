/*
 * Holds one communication-type value for an element and moves it to and from XML. An entry is
 * built from a given value, read from an XmlReader's "communicationType" attribute, or copied from
 * another entry, and Clone uses that copy path. WriteInstanceToXml writes a prefixed fdt element
 * with the base attributes and then the enum name. The obsolete AddInstanceAsXmlTo writes an
 * unprefixed element instead, with a capitalized attribute name.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable]
	public class CommunicationTypeEntry : AbstractBaseElement, ICommunicationTypeEntry, ICloneable
	{		
		public Syritia.Fdt.Container.CommunicationType CommunicationType
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.CommunicationType.Get", TraceEventType.Verbose);
				return communicationType;
			}
		}

		private CommunicationType communicationType;

		/// <summary>
		/// Constructor for this class
		/// </summary>
		/// <param name="resourceManager">This object contains all Messages to use</param>
		/// <param name="nodeId">This id is used to verify DeviceTypeNodeIds</param>
		/// <param name="communicationType">Shows the communication type of the element the CommunicationTypeEntry belongs to.</param>
		public CommunicationTypeEntry(ResourceManager resourceManager, string nodeId, CommunicationType communicationType) : base(resourceManager, nodeId)
		{
			this.communicationType = communicationType;
		}
        public CommunicationTypeEntry(ResourceManager resourceManager, XmlReader xmlReader):base(resourceManager, xmlReader)
        {
            // If GetAttributeAsEnum returns null, the field is left at the enum's default value
            // rather than raising an error here.
            object attributeValue = Syritia.Fdt.Container.XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "communicationType", typeof(CommunicationType), false);
            if (attributeValue != null)
            {
                this.communicationType = (CommunicationType)attributeValue;
            }
        }

		public CommunicationTypeEntry(CommunicationTypeEntry communicationTypeEntry) : base(communicationTypeEntry)
		{
			// Reading through the property rather than the field also logs the getter's verbose
			// trace message.
			this.communicationType = communicationTypeEntry.CommunicationType;
		}

		[Obsolete]
		public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteStartElement("CommunicationTypeEntry");
			base.AddInstanceAsXmlTo (xmlTextWriter);
			// This attribute is spelled "CommunicationType", while the reader constructor and
			// WriteInstanceToXml use "communicationType".
			xmlTextWriter.WriteAttributeString("CommunicationType", communicationType.ToString());
			xmlTextWriter.WriteEndElement();
		}

		public override Object Clone()
		{
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "CommunicationTypeEntry.Clone", TraceEventType.Verbose);
			return new CommunicationTypeEntry(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			// The error is logged to the trace before throwing, so callers see it in the log as
			// well as the exception.
			if(xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
			// The attributes must be written after WriteStartElement and before WriteEndElement,
			// so the base attributes come first and this entry's own attribute follows.
			base.WriteBaseAttributes(xmlWriter, true);
			// ToString writes the enum member's name, not its numeric value.
			xmlWriter.WriteAttributeString("communicationType", communicationType.ToString());
			xmlWriter.WriteEndElement();
		}

	}
}
