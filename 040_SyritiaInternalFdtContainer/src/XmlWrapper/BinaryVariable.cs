/*
 * Holds a raw byte array and moves it to and from an fdt:BinaryVariable element, where the bytes
 * are stored as text in the binData attribute. XmlConvertAdvanced.ToString produces that text on
 * writing, and XmlConvertAdvanced.ToByteArray turns it back into bytes on reading.
 */
using System;
using System.Diagnostics;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable()]
	public class BinaryVariable : AbstractBaseElement, IBinaryVariable
	{		
		/// <summary>
		/// The setter and the argument constructor keep the caller's array itself, so later changes
		/// by the caller show through. Only the copy constructor builds a separate array.
		/// </summary>
		private byte[] binData;
    
		public  byte[] BinData
		{
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BinData.Set", TraceEventType.Verbose);
				binData = value;
			}
			get 
			{ 
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BinData.Get", TraceEventType.Verbose);
				return binData; 
			}
		}

		public BinaryVariable(ResourceManager resourceManager, string nodeId, byte[] binData) : base(resourceManager,nodeId)
		{			
			this.binData = binData;
		}

		public BinaryVariable(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager,xmlReader)
		{
			string temp;

			temp = xmlReader.GetAttribute("binData");
			// Only a missing attribute is refused; an empty one is still handed to the converter.
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			binData = XmlConvertAdvanced.ToByteArray(temp);
		}

		public BinaryVariable(BinaryVariable binaryVariable) : base(binaryVariable)
		{
			// Copies byte by byte, so the clone owns its own array of the same length.
			binData = new byte[binaryVariable.BinData.Length];
			for (int i=0; i < binaryVariable.BinData.Length;i++)                  
			{
				binData[i] = binaryVariable.BinData[i]; 
			}                     
		}

		public override object Clone ()
		{
			return new BinaryVariable(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}       

			xmlWriter.WriteStartElement("fdt", "BinaryVariable", "x-schema:FDTDataTypesSchema.xml");
			WriteBaseAttributes(xmlWriter, true);			
			xmlWriter.WriteAttributeString("binData", XmlConvertAdvanced.ToString(binData));
			xmlWriter.WriteEndElement();
		}

	}
}
