/*
 * One named bit of an alarm enumeration, read from and written to an fdt:AlarmEnumerationEntry
 * element. It carries a bit position, a name, an optional description and an optional boolean
 * value. Name, position and description are fixed after construction; only BoolValue can change.
 * The argument and XML constructors reject a missing or empty name. Writing uses the same
 * attribute names the XML constructor reads, so an entry survives a round trip.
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
	public class AlarmEnumerationEntry : AbstractBaseElement, IAlarmEnumerationEntry
	{
		private string      name;
		private string      description;
		/// <summary>
		/// Null when the XML gave no boolValue attribute; both argument constructors set it.
		/// </summary>
		private bool?       boolValue = null;     
		private uint        bitPosition;
        
		public  string    Name
		{
			get 
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Get", TraceEventType.Verbose);
				return name;
			}
		}

		public  uint      BitPosition
		{
			get 
			{ 
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Get", TraceEventType.Verbose);
				return bitPosition; 
			}
		}

		public  string    Description
		{
			get 
			{ 
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Description.Get", TraceEventType.Verbose);
				return description; 
			}
		}

		public bool? BoolValue
		{
			get 
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BoolValue.Get", TraceEventType.Verbose);
				return boolValue; 
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BoolValue.Set", TraceEventType.Verbose);
				boolValue = value;
			}
		}
    
		public AlarmEnumerationEntry (ResourceManager resourceManager, string nodeId, string name, uint bitPosition, string description, bool boolValue) : base(resourceManager, nodeId)
		{           
			this.name       = name;
			if ((this.name == null) || (this.name.Length < 1))
			{
				throw new ArgumentNullException("name");                    
			}            

			this.bitPosition = bitPosition;
			this.description = description;                       
			this.boolValue = boolValue;
		}

		/// <summary>
		/// Shorthand without a description. The entry then has a null description and writes no
		/// description attribute.
		/// </summary>
		public AlarmEnumerationEntry (ResourceManager resourceManager, string nodeId, string name, uint bitPosition, bool boolValue) : this(resourceManager, nodeId, name, bitPosition, null, boolValue)
		{            
		}

		public AlarmEnumerationEntry (ResourceManager resourceManager,XmlReader xmlReader) : base(resourceManager, xmlReader)
		{                                  
			string help;

			// bitPosition
			help = xmlReader.GetAttribute("bitPosition");
			// bitPosition is required. A missing or empty attribute throws before any other
			// attribute is read.
			if ((help == null) ||(help.Length < 1))
			{
				throw new
					ArgumentNullException("bitPosition");               
			}
                        
			try
			{
				// The text is parsed as a decimal unsigned number; for example, "3" gives 3.
				bitPosition = Convert.ToUInt32(help);
			}
			catch (InvalidCastException ice)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "InvalidCastException.BitPosition", ice.Message, TraceEventType.Error);                             
			}
                  
			// name
			name = xmlReader.GetAttribute("name");
			if ((name == null) ||(name.Length < 1))
			{
				throw new
					ArgumentNullException("name");
			}
 
			
			// boolValue
			help = xmlReader.GetAttribute("boolValue");
			// An absent or empty boolValue attribute leaves the value null rather than false.
			if ((help != null) && (help.Length > 0))
			{
				try
				{
					// Accepts "True" or "False" in any case, and the schema forms "1" or "0".
					boolValue = (help.Trim() == "1" || help.Trim() == "0") ? XmlConvert.ToBoolean(help) : Convert.ToBoolean(help);
				}
				catch (InvalidCastException ice)
				{
					TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "InvalidCastException.BoolValue", ice.Message, TraceEventType.Error);                            
				}
			}
			// description
			description = xmlReader.GetAttribute("description");
		}

		public  AlarmEnumerationEntry(AlarmEnumerationEntry alarmEnumerationEntry) : base(alarmEnumerationEntry)
		{
			// Name needs no null check because both other constructors reject a missing name.
			// Description is optional and is checked first.
			name        = alarmEnumerationEntry.Name.Clone()    as string;            
			bitPosition = alarmEnumerationEntry.BitPosition;

			if (alarmEnumerationEntry.Description != null)
			{
				description = alarmEnumerationEntry.Description.Clone() as string;
			}            

			boolValue = alarmEnumerationEntry.BoolValue;
		}

		public override object Clone ()
		{
			return new AlarmEnumerationEntry(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}       

			xmlWriter.WriteStartElement("fdt", "AlarmEnumerationEntry",  "x-schema:FDTDataTypesSchema.xml");
			WriteBaseAttributes(xmlWriter, true);			
			
			// bitPosition            
			xmlWriter.WriteAttributeString("bitPosition", bitPosition.ToString());
            
			// name
			xmlWriter.WriteAttributeString("name", name);

            //boolValue
			if (boolValue != null)
			{
				// bool?.ToString gives "True" or "False", which the XML constructor reads back
				// through Convert.ToBoolean.
				xmlWriter.WriteAttributeString("boolValue", boolValue.ToString());
			}

			// description if exist
			if ((description != null) && (description.Length > 0))
			{
				// An empty description is treated like none and writes no attribute, so it reads
				// back as null.
				xmlWriter.WriteAttributeString("description", description);
			}
            
			xmlWriter.WriteEndElement();
		}
	}
}
