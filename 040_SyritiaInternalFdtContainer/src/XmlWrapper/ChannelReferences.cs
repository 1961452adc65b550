/*
 * Holds a list of channel references and reads or writes them as one fdt:ChannelReferences
 * element, with each entry serialised by its own WriteInstanceToXml. The XML constructor requires
 * at least one fdt:ChannelReference child and throws otherwise. The list constructor only writes a
 * trace line for a null or empty list and keeps that list. Clone builds a new list of cloned
 * entries through the copy constructor.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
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
	/// Summary description for ChannelReferences.
	/// </summary>
	[Serializable]
    public class ChannelReferences : AbstractBaseElement, IChannelReferences 
	{
		#region Elements
		private readonly IList<IChannelReference> channelReferenceList;

		#endregion

		#region Properties
		/// <summary>
		/// Returns the live list, not a copy, so changes made through it are written out.
		/// </summary>
		public IList<IChannelReference> ChannelReferenceList
        {
			get
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.channelReferenceList.Get",
					TraceEventType.Verbose);

                return channelReferenceList;
            }
        }

        #endregion

		#region Constructos
		/// <summary>
		/// The caller's list is kept by reference and may be null or empty here, a case the XML
		/// constructor does not accept.
		/// </summary>
		public ChannelReferences( ResourceManager resourceManager, string nodeId, IList<IChannelReference> channelReferenceList)
			: base(resourceManager, nodeId)
		{
			this.channelReferenceList = channelReferenceList;

			if (this.channelReferenceList == null || this.channelReferenceList.Count < 1)
			{
				//As this is not process critical...
				System.Diagnostics.Trace.WriteLine("channelReferenceList == null or channelReferenceList.Count == 0");
			}
		}
		/// <summary>
		/// Throws ArgumentNullException for a null entry; otherwise the list holds exactly that one
		/// entry.
		/// </summary>
		public ChannelReferences(ResourceManager resourceManager, string nodeId, IChannelReference channelReference)
			: base(resourceManager, nodeId)
		{
			this.channelReferenceList = new List<IChannelReference>(1);
			if (channelReference == null)
			{
				throw new ArgumentNullException("channelReference");
			}
			this.channelReferenceList = new List<IChannelReference>(1);
			this.channelReferenceList.Add(channelReference);
		}
		public ChannelReferences(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// A capacity of 3 is a starting size; further entries grow the list.
			this.channelReferenceList = new List<IChannelReference>(3);
			XmlReader temp = xmlReader.ReadSubtree();			
          
			while(temp.Read())
			{
				// Matches on the outer reader, which advances with the subtree reader; each
				// ChannelReference reads from the current position.
				if(xmlReader.NodeType == XmlNodeType.Element &&
					xmlReader.Name == "fdt:ChannelReference")
				{
					this.channelReferenceList.Add(new ChannelReference( this.resourceManager, xmlReader));
				}
			}
			temp.Close();

			// An element without any fdt:ChannelReference child is logged and rejected with
			// ArgumentNullException naming channelReferenceList.
			if (this.channelReferenceList.Count < 1)
			{
				Trace.WriteMessageToLog(
					traceSource,
					this.resourceManager,
					"ChannelReferenceList",
					TraceEventType.Error);
				throw new ArgumentNullException("channelReferenceList");
			}
		}
		public ChannelReferences(ChannelReferences channelReferences)
			: base(channelReferences)
		{
			// New list of the source's size filled with cloned entries, so the copy does not share
			// entries with the source.
			this.channelReferenceList = new List<IChannelReference>(channelReferences.channelReferenceList.Count);
			foreach(IChannelReference channelReference in channelReferences.channelReferenceList)
			{
				this.channelReferenceList.Add(channelReference.Clone() as IChannelReference);
			}
		}
		#endregion
		
		#region Methods Common
		public override object Clone()
		{
			//Create a clone own type
			return new ChannelReferences(this);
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

			xmlWriter.WriteStartElement("fdt", "ChannelReferences", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			
			// Entries are written in list order; an empty list gives an fdt:ChannelReferences
			// element with only its base attributes.
			foreach (IChannelReference channelReference in channelReferenceList)
			{
				channelReference.WriteInstanceToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();			
		}
		#endregion
	}
}
