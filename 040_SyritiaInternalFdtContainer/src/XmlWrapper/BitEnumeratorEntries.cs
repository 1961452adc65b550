/*
 * Holds the list of enumerator entries of a bit enumeration and moves it to and from an
 * fdt:BitEnumeratorEntries element. The list comes from the caller, a single entry, the
 * fdt:EnumeratorEntry children in XML, or clones of another instance's entries. Only the copy
 * constructor does not check that at least one entry is present. On writing, each entry writes
 * itself in list order inside the container element.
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
	public class BitEnumeratorEntries : AbstractBaseElement, IBitEnumeratorEntries
	{  
		private readonly IList<IEnumeratorEntry>  enumeratorEntryList;
		
		public  IList<IEnumeratorEntry> EnumeratorEntryList
		{
			get 
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.enumeratorEntryList.Get", TraceEventType.Verbose);
				return enumeratorEntryList; 
			}
		}
	
		public BitEnumeratorEntries (ResourceManager resourceManager, string nodeId, IList<IEnumeratorEntry> enumeratorEntryList) : base(resourceManager,nodeId)
		{
			// The given list is kept by reference, and an empty one is refused with
			// ArgumentNullException just like null.
			this.enumeratorEntryList = enumeratorEntryList;
			
			if ((this.enumeratorEntryList == null) || (this.enumeratorEntryList.Count < 1))
			{
				throw new ArgumentNullException("enumeratorEntryList");	
			}			
		}

		public BitEnumeratorEntries (ResourceManager resourceManager, string nodeId,IEnumeratorEntry enumeratorEntry ) : base(resourceManager,nodeId)
		{
			enumeratorEntryList = new List<IEnumeratorEntry>(1);

			if (enumeratorEntry == null)
			{
				throw new ArgumentNullException("enumeratorEntry");	
			}
			enumeratorEntryList = new List<IEnumeratorEntry>(1);
			enumeratorEntryList.Add(enumeratorEntry);
		}

		public BitEnumeratorEntries(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager,xmlReader)
		{                               
			enumeratorEntryList = new List<IEnumeratorEntry>(5);                          

			// Only this element's subtree is scanned. Each fdt:EnumeratorEntry found becomes an
			// EnumeratorEntry built from the outer reader's current node. Closing the subtree
			// reader leaves the outer reader at this element's end.
			XmlReader subtreeReader = xmlReader.ReadSubtree();
			while (subtreeReader.Read())
			{                          
				if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "fdt:EnumeratorEntry"))
				{
					enumeratorEntryList.Add(new EnumeratorEntry(this.resourceManager, xmlReader));
				}
			}
			subtreeReader.Close();
                              
			// XML without any entry is logged and refused, so an instance built from XML keeps at
			// least one entry.
			if (enumeratorEntryList.Count < 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "EnumeratorEntryList", TraceEventType.Error);
				throw new ArgumentNullException("enumeratorEntryList");
			}        
		}              

		public BitEnumeratorEntries(BitEnumeratorEntries bitEnumeratorEntries) : base(bitEnumeratorEntries)
		{        
			// Reads the source's field directly and clones each entry into a new list of the same
			// size.
			enumeratorEntryList = new List<IEnumeratorEntry>(bitEnumeratorEntries.enumeratorEntryList.Count);

			foreach (IEnumeratorEntry entries in bitEnumeratorEntries.enumeratorEntryList)
			{
				IEnumeratorEntry help = entries.Clone() as IEnumeratorEntry;
				enumeratorEntryList.Add(help);
			}           
		}

		public override object Clone()
		{
			return new BitEnumeratorEntries(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);

				throw new ArgumentNullException("xmlWriter");
			}        

			xmlWriter.WriteStartElement("fdt", "BitEnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
            
			// Base attributes go before the child entries, while the start tag is still open.
			WriteBaseAttributes(xmlWriter, true);

			foreach (IEnumeratorEntry enumEntry in enumeratorEntryList)
			{
				enumEntry.WriteInstanceToXml(xmlWriter);               
			}    
			xmlWriter.WriteEndElement(); 
		}
	}
}
