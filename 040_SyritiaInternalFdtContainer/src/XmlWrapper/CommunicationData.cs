/*
 * Wraps a byte array that is stored in the byteArray attribute of an fdt:CommunicationData element
 * and converted to and from text by XmlConvertAdvanced. The explicit constructor and the XML
 * constructor both refuse a missing array. Clone uses the copy constructor, which copies the bytes
 * into a new array.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;
using System.Resources;
using Trace = Syritia.Fdt.Container.TraceWrapper;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Summary description for CommunicationData.
	/// </summary>
	[Serializable]
    public class CommunicationData : AbstractBaseElement, ICommunicationData 
	{
		#region Attributes
		private byte[] byteArray;

		#endregion

		#region Properties
		/// <summary>
		/// Returns and stores the array itself, so a caller that changes its bytes changes this
		/// element.
		/// </summary>
		public byte[] ByteArray
        {
			get
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.ByteArray.Get",
					TraceEventType.Verbose);
                return byteArray;
            }
			set
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.ByteArray.Set",
					TraceEventType.Verbose);
                byteArray = value;
			}
		}

        #endregion

		#region Constructos
		/// <summary>
		/// A null array is logged and rejected with ArgumentNullException; an empty array is
		/// accepted.
		/// </summary>
		public CommunicationData( ResourceManager resourceManager, string nodeId, byte[] byteArray)
			: base(resourceManager, nodeId)
		{
			this.byteArray = byteArray;

			if (this.byteArray == null)
			{
				Trace.WriteMessageToLog(
					traceSource,
					this.resourceManager,
					"ArgumentNullException.ByteArray",
                    TraceEventType.Error);
                throw new ArgumentNullException("byteArray");
			}
		}

		public CommunicationData(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// A missing byteArray attribute throws ArgumentNullException, named temp, without a
			// log entry.
			String temp = xmlReader.GetAttribute("byteArray");
			if (temp == null) 
			{ 
				throw new ArgumentNullException("temp"); 
			}
			this.byteArray = XmlConvertAdvanced.ToByteArray(temp);
		}

		public CommunicationData(CommunicationData communicationData)
			: base(communicationData)
		{
			// Copies byte by byte into a new array of the same length, so changing the clone's
			// bytes leaves the source unchanged.
			int LenghtOfByteArray = communicationData.ByteArray.Length;
			this.byteArray = new byte[LenghtOfByteArray];
            for (int Index = 0; Index < LenghtOfByteArray; Index++)
			{
				byteArray[Index] = communicationData.ByteArray[Index];
			}
		}
		#endregion
		
		#region Methods Common
		public override object Clone()
		{
			//Create a clone own type
			return new CommunicationData(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null) 
			{
				Trace.WriteMessageToLog(
					traceSource,
					resourceManager,
					"ArgumentNullException.XmlWriter",
					TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}


			xmlWriter.WriteStartElement("fdt", "CommunicationData", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			xmlWriter.WriteAttributeString("byteArray", XmlConvertAdvanced.ToString(this.byteArray));

			xmlWriter.WriteEndElement();			
		}
		#endregion
	}
}
