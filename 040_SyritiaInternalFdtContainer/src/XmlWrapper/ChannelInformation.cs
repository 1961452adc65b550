using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a channel information.
   /// </summary>
   [Serializable]
   public class ChannelInformation : AbstractBaseElement, IChannelInformation
   {
      /// <summary>
      /// The readonly fields are set once in a constructor and never reassigned. The value
      /// constructor makes sure neither is null.
      /// </summary>
      private readonly IBusCategories busCategories;
      private readonly IChannelModes channelModes;

      /// <summary>
      /// Gets the bus categories.
      /// </summary>
      public IBusCategories BusCategories
      {
         get
         {
            return this.busCategories;
         }
      }
      
      /// <summary>
      /// Gets the available channelModes.
      /// </summary>
      public IChannelModes ChannelModes
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelModes.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.channelModes;
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelInformation"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="busCategories">The bus categories.</param>
      /// <param name="channelModes">The channel modes.</param>
      public ChannelInformation(ResourceManager resourceManager, string nodeId,
         IBusCategories busCategories, IChannelModes channelModes)
         :
             base(resourceManager, nodeId)
      {
         // Each field is assigned before it is checked, and the check throws if the argument was
         // null.
         this.busCategories = busCategories;
         if (this.busCategories == null)
         {
            throw new ArgumentNullException("busCategories");
         }

         this.channelModes = channelModes;
         if (this.channelModes == null)
         {
            throw new ArgumentNullException("channelModes");
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelInformation"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="xmlReader">The XML reader.</param>
      public ChannelInformation(ResourceManager resourceManager, XmlReader xmlReader) 
         : base(resourceManager, xmlReader)
      {
         // The nodeId attribute is read straight from the reader, which must be positioned on the
         // ChannelInformation element.
         this.nodeId = xmlReader.GetAttribute("nodeId");

         // The subtree reader only advances the underlying reader, so the checks below look at
         // xmlReader. The loop ends at the close of this element.
         XmlReader searchReader = xmlReader.ReadSubtree();
         while (searchReader.Read())
         {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
               switch (xmlReader.Name)
               {
                  case "fdt:BusCategories":
                     // If a child element is missing, its field stays null, and writing that
                     // instance back to XML then throws.
                     this.busCategories = new BusCategories(this.resourceManager, xmlReader);
                     break;
                  case "fdt:ChannelModes":
                     this.channelModes = new ChannelModes(this.resourceManager, xmlReader);
                     break;
                  default:
                     break;
               }
            }
         }

         // Closing the subtree reader moves the underlying reader to the end of this element,
         // which leaves the caller's reader past it.
         searchReader.Close();

      }

      /// <summary>
      /// Copy constructor for ChannelInformation.
      /// </summary>
      /// <param name="channelInformation">Instance to copy data from.</param>
      public ChannelInformation(ChannelInformation channelInformation)
         : base(channelInformation)
      {
         if (channelInformation == null) 
         {
            throw new ArgumentNullException("channelInformation");
         }

         // Both parts are cloned, so the copy shares no child objects with the source. A source
         // built from XML without one of the parts throws here.
         this.busCategories = channelInformation.BusCategories.Clone() as IBusCategories;
         this.channelModes = channelInformation.ChannelModes.Clone() as IChannelModes;
      }
      
      /// <summary>
      /// This method returns a clone of this instance.
      /// </summary>
      /// <returns>Object as cloned.</returns>
      public override object Clone()
      {
         return new ChannelInformation (this);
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

         xmlWriter.WriteStartElement("fdt", "ChannelInformation", "x-schema:FDTDataTypesSchema.xml");
         // The base attributes are written with the flag set to true, as every fdt-prefixed
         // element in these files does.
         WriteBaseAttributes(xmlWriter, true);

         this.busCategories.WriteInstanceToXml(xmlWriter);
         this.channelModes.WriteInstanceToXml(xmlWriter);

         xmlWriter.WriteEndElement();
      }
   }
}
