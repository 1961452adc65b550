using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// A PhysicalLayer is defined as 
	/// PhysicalLayerValue: the value of the physical layer GUID.
	/// <br></br>Note: the access to the value is READ-ONLY !
	/// </summary>
	[Serializable()]
	public class PhysicalLayer : AbstractBaseElement, IPhysicalLayer
	{
		private Guid	physicalLayerValue;
		private string	physicalLayerName;

		/// <summary>
		/// Returns the PhysicalLayerValue.
		/// </summary>
		/// <returns>
		/// the PhysicalLayer
		/// </returns>
		public Guid PhysicalLayerValue
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.PhysicalLayerValue.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.physicalLayerValue;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.PhysicalLayerValue.Set", System.Diagnostics.TraceEventType.Verbose);
				this.physicalLayerValue = value;
			}
		}
		/// <summary>
		/// Returns the PhysicalLayerName.
		/// </summary>
		/// <returns>
		/// the PhysicalLayerName
		/// </returns>
		public string PhysicalLayerName
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.PhysicalLayerName.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.physicalLayerName;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.PhysicalLayerName.Set", System.Diagnostics.TraceEventType.Verbose);
				this.physicalLayerName = value;
			}
		}


		#region Constructors
		
		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="physicalLayerValue">the physical layer</param>
		/// <param name="physicalLayerName">the physical layer name</param>
		/// WARNING: this method should only be used in the constructor of TaggedPhysicalLayer !
		public PhysicalLayer(ResourceManager resourceManager, string nodeId, Guid physicalLayerValue, string physicalLayerName): 
			base(resourceManager, nodeId)
		{
			this.physicalLayerValue = physicalLayerValue;
			this.physicalLayerName = physicalLayerName;
		}

		/// <summary>
		/// Constructor with given XmlReader, node PhysicalLayer is set
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="xmlReader">the XmlReader</param>
		public PhysicalLayer(ResourceManager resourceManager, XmlReader xmlReader): 
			base(resourceManager, xmlReader)
		{
			// xml-tag fdt:PhysicalLayer, subnode of the document
			
			string temp = xmlReader.GetAttribute("physicalLayer");
			// Without the physicalLayer attribute the constructor throws instead of logging,
			// unlike the numeric elements; a present but badly formed value makes new Guid throw
			// FormatException.
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}
			this.physicalLayerValue = new Guid(temp);
			// The name is optional and may stay null.
			this.physicalLayerName = xmlReader.GetAttribute("physicalLayerName");
		}
		/// <summary>
		/// Constructor with given PhysicalLayer object (cloned)
		/// </summary>
		/// <param name="physicalLayer">the PhysicalLayer instance</param>
		public PhysicalLayer(PhysicalLayer physicalLayer): base(physicalLayer)
		{
			// The Guid is copied by formatting it to a string and parsing it back; Guid is a value
			// type, so the result equals the source value.
			this.physicalLayerValue = new Guid(GetClonedString(physicalLayer.PhysicalLayerValue.ToString()));
			this.physicalLayerName = GetClonedString(physicalLayer.PhysicalLayerName);
		}
		#endregion
		#region IAbstractBaseElement Members
		/// <summary>
		/// An instance of PhysicalLayer is inserted into an xml-string
		/// </summary>
		/// <param name="xmlTextWriter">the XmlTextWriter which holds the writer which writes the xml-string</param>
		[Obsolete()]
		public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
		{
			// This obsolete path writes the attribute as "PhysicalLayerValue", while
			// WriteInstanceToXml and the XmlReader constructor use "physicalLayer".
			xmlTextWriter.WriteAttributeString("PhysicalLayerValue", this.physicalLayerValue.ToString());
			if (this.physicalLayerName != null)
			{
				xmlTextWriter.WriteAttributeString("physicalLayerName", this.physicalLayerName);
			}
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// This method is used to clone an instance of PhysicalLayer
		/// </summary>
		/// <returns>
		/// a clone of PhysicalLayer
		/// </returns>
		public override object Clone()
		{
			return new PhysicalLayer(this);
		}

		#endregion

		/// <summary>
		/// Writes the instance as nested xml into the given XmlWriter
		/// </summary>
		/// <param name="xmlWriter">the XmlWriter</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if(xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter",System.Diagnostics.TraceEventType.Error);
				throw new System.ArgumentNullException("xmlWriter");
			}
			xmlWriter.WriteStartElement("fdt", "PhysicalLayer", "x-schema:FDTDataTypesSchema.xml");
			base.WriteBaseAttributes(xmlWriter, true);
			xmlWriter.WriteAttributeString("physicalLayer", this.physicalLayerValue.ToString());
			// An empty name is omitted as well as a null one, so a name of "" is read back as
			// null.
			if(this.physicalLayerName!=null && this.physicalLayerName.Length>0)
			{
				xmlWriter.WriteAttributeString("physicalLayerName", this.physicalLayerName);
			}
			xmlWriter.WriteEndElement();
		}
	}
}
