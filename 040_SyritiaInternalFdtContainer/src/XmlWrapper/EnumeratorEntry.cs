using System;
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
	public class EnumeratorEntry : AbstractBaseElement, IEnumeratorEntry
	{ 
		#region Index
		uint index;
		public uint Index
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Get", TraceEventType.Verbose);
				return index;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Set", TraceEventType.Verbose);
				index = value;
			}
		}
		#endregion
		#region Name
		string name;
		public string Name
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Get", TraceEventType.Verbose);
				return name;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Set", TraceEventType.Verbose);
				name = value;
			}
		}
		#endregion
		#region Descriptor
		string descriptor;
		public string Descriptor
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Get", TraceEventType.Verbose);
				return descriptor;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Set", TraceEventType.Verbose);
				descriptor = value;
			}
		}
		#endregion

		/// <summary>
		/// Constructor 1
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="index">uint</param>
		/// <param name="name">String. Will not be null or zero length.</param>
		/// <param name="descriptor">String</param>
		public EnumeratorEntry(ResourceManager resourceManager, string nodeId, uint index, string name, string descriptor)
			: base (resourceManager, nodeId)
		{
			// This trace call logs at Verbose level through WriteMessageToLog, not the debug
			// variant, and it runs before the name check.
			TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "EnumeratorEntry.EnumeratorEntry", 
				index.ToString(), "PlaceHolder.Name", name, "PlaceHolder.Descriptor", descriptor, TraceEventType.Verbose);

			// The check happens before any field is assigned, so a rejected call leaves nothing
			// set.
			if (name == null || name.Length < 1)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "ArgumentNullException.Name", TraceEventType.Error);
				throw new ArgumentNullException("name");
			}

			this.name = name;
			this.index = index;
			this.descriptor = descriptor;
		}

		/// <summary>
		/// Constructor 2
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="index">uint</param>
		/// <param name="name">String. Will not be null or zero length.</param>
		public EnumeratorEntry(ResourceManager resourceManager, string nodeId, uint index, string name)
			: this(resourceManager, nodeId, index, name, null)
		{
		}

		/// <summary>
		/// Constructor 3
		/// Create a "EnumeratorEntry" object from an XmlReader positioned at a EnumeratorEntry element.
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="xmlReader">An XmlReader positioned at the start of a EnumeratorEntry element.</param>
		public EnumeratorEntry(ResourceManager resourceManager, XmlReader xmlReader)
			:base(resourceManager, xmlReader)
		{
			try
			{
				// An empty index attribute is treated the same as a missing one.
				string attrVal = xmlReader.GetAttribute("index");
				if (System.String.IsNullOrEmpty(attrVal))
				{
					throw new ArgumentNullException("index");
				}
				// Convert.ToUInt32 rejects values such as "-1", "1.5" or "4294967296". Its
				// FormatException or OverflowException is not caught here and reaches the caller.
				index = Convert.ToUInt32(attrVal);
					
				name = xmlReader.GetAttribute("name");
				// A missing name is logged and the exception is passed on to the caller.
				// An empty name is accepted.
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}

				descriptor = xmlReader.GetAttribute("descriptor");
			}
			catch (ArgumentNullException argNullEx)
			{
				// Only ArgumentNullException is caught, and it is logged without the resource
				// manager.
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", argNullEx.Message, TraceEventType.Error);
				throw;
			}
		}

		/// <summary>
		/// This is a clone constructor, that takes a reference to a EnumeratorEntry object and does a member
		/// for member copy.  It is used in the Clone() method of the EnumeratorEntry object.
		/// </summary>
		/// <param name="enumeratorEntry">EnumeratorEntry object assumed to be fully populated</param>
		public EnumeratorEntry(EnumeratorEntry enumeratorEntry)
			: base(enumeratorEntry)
		{
			this.index = enumeratorEntry.Index;
			this.name = GetClonedString(enumeratorEntry.Name);
			this.descriptor = GetClonedString(enumeratorEntry.Descriptor);
		}

		public override object Clone()
		{
			return new EnumeratorEntry(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "EnumeratorEntry",  @"x-schema:FDTDataTypesSchema.xml");
			WriteBaseAttributes(xmlWriter, true);
			// The index is written in decimal, for example 7 as "7", which Convert.ToUInt32 reads
			// back.
			xmlWriter.WriteAttributeString("index", index.ToString());
			xmlWriter.WriteAttributeString("name", name);
			// An empty descriptor is left out, so after a round trip it comes back as null instead
			// of "".
			if (descriptor != null && descriptor.Length > 0)
			{
				xmlWriter.WriteAttributeString("descriptor", descriptor);
			}
			xmlWriter.WriteEndElement();
		} // WriteInstanceToXml
	} // EnumeratorEntry
} // Syritia.Internal.Fdt.Container.XmlWrapper
