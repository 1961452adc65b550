using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Security.Permissions;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Enumerators
	/// </summary>
	[Serializable()]
	public class EnumeratorEntries : AbstractBaseElement, IEnumeratorEntries
	{
		/// <summary>
		/// Only the reference is readonly. The list can still be changed through EnumeratorList and
		/// may be shared with the caller that supplied it.
		/// </summary>
		readonly IList<IEnumeratorEntry> enumeratorList;
		public IList<IEnumeratorEntry> EnumeratorList
		{
			get 
			{ 
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorList.Get", TraceEventType.Verbose);
				return enumeratorList; 
			}
		}
		
		/// <summary>
		/// Constructor 1
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="EnumeratorList">List of IEnumeratorEntry.  List will not be
		/// null or zero length</param>
		public EnumeratorEntries(ResourceManager resourceManager, string nodeId, IList<IEnumeratorEntry> EnumeratorList)
			: base(resourceManager, nodeId)
		{
			this.enumeratorList = EnumeratorList;
			// The list must be non-null and hold at least one entry, because an empty list is
			// rejected just like a null one.
			if (this.enumeratorList == null || this.enumeratorList.Count < 1)
			{
				throw new System.ArgumentNullException("enumeratorList");
			}
		}

		/// <summary>
		/// Constructor 2
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="enumerator">IEnumeratorEntry.  Will not be null</param>
		public EnumeratorEntries(ResourceManager resourceManager, string nodeId, IEnumeratorEntry enumerator)
			: base(resourceManager, nodeId)
		{
			this.enumeratorList = new List<IEnumeratorEntry>(1);
			if (enumerator == null)
			{
				throw new System.ArgumentNullException("enumerator");
			}
			this.enumeratorList = new List<IEnumeratorEntry>(1);

			// We know how many elements we are going to put into the list!
			EnumeratorList.Add(enumerator);
		}


		/// <summary>
		/// Constructor 3
		/// Create a "EnumeratorEntries" object from an XmlReader positioned at a EnumeratorEntries element.
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="xmlReader">An XmlReader positioned at the start of a EnumeratorEntries element.</param>
		public EnumeratorEntries(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
			:base(resourceManager, xmlReader)
		{
			// We know our list has at least one entry and probably no more than 3
			this.enumeratorList = new List<IEnumeratorEntry>(3);

			XmlReader childTree = xmlReader.ReadSubtree();
			while(childTree.Read()) // Should read just our element's attributes and elements
			{
				// The outer reader is checked here because each EnumeratorEntry child is parsed
				// from that reader at its current position.
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					// Only children named exactly "fdt:EnumeratorEntry" are collected. Any other
					// element is ignored.
					if (xmlReader.Name == "fdt:EnumeratorEntry")
					{
						this.enumeratorList.Add(new EnumeratorEntry(this.resourceManager, xmlReader));
					}
				}
			} // end while
			childTree.Close();

			// How many items in our list?
			if (this.enumeratorList.Count < 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "EnumeratorList", TraceEventType.Error);
				throw new ArgumentNullException("enumeratorList");
			}
		}

		/// <summary>
		/// This is a clone constructor, that takes a reference to a EnumeratorEntries object and does a member
		/// for member copy.  It is used in the Clone() method of the EnumeratorEntries object.
		/// </summary>
		/// <param name="enumeratorEntries">EnumeratorEntries object assumed to be fully populated</param>
		public EnumeratorEntries(EnumeratorEntries enumeratorEntries)
			: base(enumeratorEntries)
		{
			// Each entry is cloned into a new list, so later changes to either copy do not affect
			// the other.
			this.enumeratorList = new List<IEnumeratorEntry>(enumeratorEntries.EnumeratorList.Count);

			foreach (IEnumeratorEntry enumeratorEntry in enumeratorEntries.EnumeratorList)
			{
				this.enumeratorList.Add(enumeratorEntry.Clone() as IEnumeratorEntry);
			}
		}

		public override object Clone()
		{
			return new EnumeratorEntries(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "EnumeratorEntries",  @"x-schema:FDTDataTypesSchema.xml");
			WriteBaseAttributes(xmlWriter, true);
			// Entries are written in list order and are not checked for nulls or duplicate
			// indexes.
			foreach (IEnumeratorEntry enumeratorEntry in enumeratorList)
			{
				enumeratorEntry.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		} // WriteInstanceToXml
	} // EnumeratorEntries
} // Syritia.Internal.Fdt.Container.XmlWrapper
