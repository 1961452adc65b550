using System;
using System.Collections.Generic;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a list of channel modes.
   /// </summary>
   [Serializable]
   public class ChannelModes : AbstractBaseElement, IChannelModes
   {
#region members

      /// <summary>
      /// The list reference is fixed at construction; entries can still be added or removed through
      /// ChannelModeList.
      /// </summary>
      private readonly IList<IChannelMode> channelModeList;
#endregion

      /// <summary>
      /// Gets the channel mode list.
      /// </summary>
      public IList<IChannelMode> ChannelModeList
      {
         get 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelModeList.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.channelModeList; 
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelModes"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="channelModeList">A List of channelMode.</param>
      public ChannelModes(ResourceManager resourceManager, string nodeId, IList<IChannelMode> channelModeList)
         : base(resourceManager, nodeId)
      {
         // The list passed in is kept by reference, not copied, so later changes made by the
         // caller show up here. A null or empty list throws ArgumentNullException even when the
         // list is only empty.
         this.channelModeList = channelModeList;
         if (this.channelModeList == null || this.channelModeList.Count < 1)
         {
            throw new ArgumentNullException("channelModeList");
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelModes"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="channelMode">The channel mode.</param>
      public ChannelModes(ResourceManager resourceManager, string nodeId, IChannelMode channelMode)
         : base(resourceManager, nodeId)
      {
         if (channelMode == null)
         {
            throw new ArgumentNullException("channelMode");
         }

         // The capacity is one because the list is made for exactly the single mode passed in.
         this.channelModeList = new List<IChannelMode>(1);
         this.channelModeList.Add(channelMode);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelModes"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="xmlReader">The XML reader.</param>
      public ChannelModes(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
      {
         // Guess about size of the collection.
         this.channelModeList = new List<IChannelMode>(5);

         // The reader must be on the ChannelModes element when this constructor is called.
         this.nodeId = xmlReader.GetAttribute("nodeId");
         
         XmlReader searchReader = xmlReader.ReadSubtree();
         while (searchReader.Read())
         {
            // A ChannelMode is created for each element named fdt:ChannelMode inside this
            // subtree.
            if (searchReader.NodeType == XmlNodeType.Element && searchReader.Name == "fdt:ChannelMode")
            {
               this.channelModeList.Add(new ChannelMode(this.resourceManager, xmlReader));
            }
         }

         // Closing the subtree reader leaves the underlying reader at the end of this element.
         searchReader.Close();
      }

      /// <summary>
      /// Copy constructor for ChannelModes.
      /// </summary>
      /// <param name="channelModes">Instance to copy data from.</param>
      public ChannelModes(ChannelModes channelModes)
         : base(channelModes)
      {
         // This null check runs only after the base copy constructor has already been given the
         // same argument.
         if (channelModes == null) 
         {
            throw new ArgumentNullException("channelModes");
         }

         // Guess about size of the collection.
         this.channelModeList = new List<IChannelMode>(channelModes.ChannelModeList.Count);

         // Copy the entries
         foreach (IChannelMode channelMode in channelModes.ChannelModeList)
         {
            // Every mode is cloned, so the copy and the source share no ChannelMode objects.
            this.channelModeList.Add(channelMode.Clone() as IChannelMode);
         } 
      }
      
      /// <summary>
      /// This method returns a clone of this instance.
      /// </summary>
      /// <returns>Object as cloned.</returns>
      public override object Clone()
      {
         return new ChannelModes (this);
      }
      
      /// <summary>
      /// Method writes Xml corresponding to instance using a supplied XmlWriter.
      /// </summary>
      /// <param name="xmlWriter">XmlWriter to write into.</param>
      public override void WriteInstanceToXml(XmlWriter xmlWriter)
      {
         if (xmlWriter == null) 
         {
            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
            throw new ArgumentNullException("xmlWriter");
         }

         xmlWriter.WriteStartElement("fdt", "ChannelModes", "x-schema:FDTDataTypesSchema.xml");
         WriteBaseAttributes(xmlWriter, true);
         
         // The modes are written in list order as child elements.
         foreach(IChannelMode channelMode in this.channelModeList)
         {
            channelMode.WriteInstanceToXml(xmlWriter);
         }

         xmlWriter.WriteEndElement();
      }
   }
}
