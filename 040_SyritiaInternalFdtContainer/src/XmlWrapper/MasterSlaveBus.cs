using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// A MasterSlaveBus is defined as 
	/// <ul>
	/// <li>busAddress:                   the bus address</li>
	/// <li>busMasterConfigurationPart:   the bus master configuration part </li>
	/// </ul> 
	/// </summary>
	[Serializable()]
	public class MasterSlaveBus : AbstractBaseReadWriteAccessElement, IMasterSlaveBus
	{
		private uint busAddress;
		private byte[] busMasterConfigurationPart;

		/// <summary>
		/// Returns the BusAddress.
		/// </summary>
		/// <returns>
		/// the bus address
		/// </returns>
		public uint BusAddress
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusAddress.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.busAddress;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusAddress.Set", System.Diagnostics.TraceEventType.Verbose);
				busAddress = value;
			}
		}

		/// <summary>
		/// Returns the BusMasterConfigurationPart.
		/// </summary>
		/// <returns>
		/// the bus master configuration part
		/// </returns>
		public byte[] BusMasterConfigurationPart
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusMasterConfigurationPart.Get", System.Diagnostics.TraceEventType.Verbose);
				// The getter returns the stored array itself, not a copy, so callers can change
				// the bytes held by this instance.
				return this.busMasterConfigurationPart;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusMasterConfigurationPart.Set", System.Diagnostics.TraceEventType.Verbose);
				busMasterConfigurationPart = value;
			}
		}


		#region Constructors
		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="busAddress"> the busAddress</param>
		/// <param name="busMasterConfigruationPart">the bus master configuration part</param>
		/// <param name="readAccess">true if the user has read access, false otherwise</param>
		/// <param name="writeAccess">true if the user has write access, false otherwise</param>
		public MasterSlaveBus(ResourceManager resourceManager, string nodeId, uint busAddress, 
			byte[] busMasterConfigruationPart, bool readAccess, bool writeAccess): 
			base(resourceManager, nodeId, readAccess, writeAccess)
		{
			this.busAddress = busAddress;
			// The array is stored as passed, so the caller and this instance share it.
			this.busMasterConfigurationPart = busMasterConfigruationPart;
		}
		
		/// <summary>
		/// Constructor with setting all values (only suitable for TaggedMasterSlaveBus).
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="busAddress"> the busAddress</param>
		/// <param name="busMasterConfigruationPart">the bus master configuration part</param>
		/// WARNING: this method should only be used in the constructor of TaggedMasterSlaveBus !!
		public MasterSlaveBus(ResourceManager resourceManager, string nodeId, uint busAddress, 
			byte[] busMasterConfigruationPart): 
			base(resourceManager, nodeId)
		{
			this.busAddress = busAddress;
			this.busMasterConfigurationPart = busMasterConfigruationPart;
		}

		/// <summary>
		/// Constructor with given XmlReader, node MasterSlaveBus is set
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="xmlReader">the XmlReader</param>
		public MasterSlaveBus(ResourceManager resourceManager, XmlReader xmlReader): 
			base(resourceManager, xmlReader)
		{
			try
			{
				string attribute = xmlReader.GetAttribute("busAddress");
				// An absent busAddress is logged and leaves both fields at their defaults: address
				// 0 and a null configuration part, because the second attribute is then never
				// read.
				if(string.IsNullOrEmpty(attribute))
				{
                    throw new ArgumentNullException("busAddress");
				}
				// Convert.ToUInt32 throws FormatException for text and OverflowException for
				// negatives or values above 4294967295; these are not caught and leave the
				// constructor.
				this.busAddress = Convert.ToUInt32(attribute);

				string temp = xmlReader.GetAttribute("busMasterConfigurationPart");
				// Only null is rejected here; an empty string is passed on to
				// XmlConvertAdvanced.ToByteArray.
				if (temp == null)
				{
					throw new ArgumentNullException("temp");
				}
				busMasterConfigurationPart = XmlConvertAdvanced.ToByteArray(temp);
			}
			catch(ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
			}
		}
		/// <summary>
		/// Constructor with given MasterSlaveBus object (cloned)
		/// </summary>
		/// <param name="masterSlaveBus">the MasterSlaveBus instance</param>
		public MasterSlaveBus(MasterSlaveBus masterSlaveBus): base(masterSlaveBus)
		{
			this.busAddress = masterSlaveBus.BusAddress;
			// The array is cloned so the copy does not share bytes with the source; a null
			// configuration part, for example one read from XML without a busAddress, stays
			// null.
			this.busMasterConfigurationPart = masterSlaveBus.BusMasterConfigurationPart == null ? null : masterSlaveBus.BusMasterConfigurationPart.Clone() as byte[];
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// This method is used to clone an instance of MasterSlaveBus
		/// </summary>
		/// <returns>
		/// a clone of MasterSlaveBus
		/// </returns>
		public override object Clone()
		{
			return new MasterSlaveBus(this);
		}
		#endregion

		#region IAbstractBaseReadWriteAccessElement Members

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

			// Unlike the other elements here, this one is written without the fdt prefix and
			// schema namespace, and the base attributes use the overload without the extra flag.
			xmlWriter.WriteStartElement("MasterSlaveBus");
			base.WriteBaseAttributes(xmlWriter);
			xmlWriter.WriteAttributeString("busAddress", this.busAddress.ToString());
			xmlWriter.WriteAttributeString("busMasterConfigurationPart", XmlConvertAdvanced.ToString(this.busMasterConfigurationPart));
			xmlWriter.WriteEndElement();
		}
		#endregion

		/// <see cref="System.Object.ToString"/>
		public override string ToString()
		{
			// Only the address is shown; the configuration bytes do not appear in the string.
			return this.busAddress.ToString();
		}
	}
}
