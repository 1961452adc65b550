/*
 * Holds the list of alarm enumeration entries of one element and moves it to and from an
 * fdt:AlarmEnumerationEntries element. The list comes from the caller, from a single entry, from
 * the child elements found in XML, or as a clone of another instance. Each construction path
 * except copying refuses to end up with no entries. Writing emits the container element with its
 * base attributes, then lets each entry write itself in list order, which is also the order in
 * which they were read.
 */
using System;
using System.Diagnostics;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Collections.Generic;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable()]
	public class AlarmEnumerationEntries : AbstractBaseElement, IAlarmEnumerationEntries
	{  
		private readonly IList<IAlarmEnumerationEntry> alarmEnumerationEntryList;

		public IList<IAlarmEnumerationEntry> AlarmEnumerationEntryList
		{
			get 
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.AlarmEnumerationEntryList.Get", TraceEventType.Verbose);
				return alarmEnumerationEntryList;  
			}                                           
		}

		public AlarmEnumerationEntries(ResourceManager resourceManager, string nodeId, IList<IAlarmEnumerationEntry> alarmEnumerationEntryList) : base(resourceManager, nodeId)
		{
			this.alarmEnumerationEntryList= alarmEnumerationEntryList;                
			// The caller's list is stored as is, not copied. An empty list is rejected with the
			// same exception as a null one.
			if ((this.alarmEnumerationEntryList == null) ||(this.alarmEnumerationEntryList.Count < 1))
			{
				throw new ArgumentNullException("alarmEnumerationEntryList");                    
			}       
		}

		public AlarmEnumerationEntries(ResourceManager resourceManager, string nodeId, IAlarmEnumerationEntry alarmEnumerationEntry) : base(resourceManager, nodeId)
		{
			alarmEnumerationEntryList = new List<IAlarmEnumerationEntry>(1);

			if (alarmEnumerationEntry == null)
			{
				throw new ArgumentNullException("alarmEnumerationEntry");                 
			}
            alarmEnumerationEntryList = new List<IAlarmEnumerationEntry>(1);
			alarmEnumerationEntryList.Add(alarmEnumerationEntry);
		}


		public AlarmEnumerationEntries(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
		{                        
			alarmEnumerationEntryList = new List<IAlarmEnumerationEntry>(5); 

			XmlReader subtreeReader;
                    
			// ReadSubtree limits the loop to this element and its descendants. The outer reader
			// moves along with it, so each fdt:AlarmEnumerationEntry is tested and parsed at the
			// outer reader's current node.
			subtreeReader = xmlReader.ReadSubtree();
			while (subtreeReader.Read())
			{                          
				if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "fdt:AlarmEnumerationEntry"))
				{
					alarmEnumerationEntryList.Add(new AlarmEnumerationEntry(this.resourceManager, xmlReader));
				}
			}
			// Closing the subtree reader leaves the outer reader on the end of this element, ready
			// for the caller's next read.
			subtreeReader.Close();

			// XML with no entries is logged and refused, matching the rule of the argument
			// constructors.
			if (alarmEnumerationEntryList.Count < 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "AlarmEnumerationEntryList", TraceEventType.Error);
				throw new ArgumentNullException("alarmEnumerationEntryList");
			}                                      
		}              

		public AlarmEnumerationEntries(AlarmEnumerationEntries alarmEnumerationEntries) : base(alarmEnumerationEntries)
		{
			IAlarmEnumerationEntry help;
			
			// Each entry is cloned into a new list of the same size, so changing the copy's
			// entries leaves the source untouched.
			alarmEnumerationEntryList = new List<IAlarmEnumerationEntry>(alarmEnumerationEntries.AlarmEnumerationEntryList.Count);

			foreach (IAlarmEnumerationEntry entries in alarmEnumerationEntries.AlarmEnumerationEntryList)
			{
				help = entries.Clone() as IAlarmEnumerationEntry;
				alarmEnumerationEntryList.Add(help);
			}  
		}

		public override object Clone()
		{
			return new AlarmEnumerationEntries(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}        

			xmlWriter.WriteStartElement("fdt", "AlarmEnumerationEntries", "x-schema:FDTDataTypesSchema.xml");
            
			// Base attributes must go out before any child element, because attributes can only be
			// added while the start tag is open.
			WriteBaseAttributes(xmlWriter, true);

			foreach (IAlarmEnumerationEntry enumEntry in alarmEnumerationEntryList)
			{
				enumEntry.WriteInstanceToXml(xmlWriter);               
			}           

			xmlWriter.WriteEndElement(); 
		}

	}
    
}
