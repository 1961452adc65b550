using System;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;
using System.Xml;
using Channelmode = Syritia.Fdt.Container.ChannelMode;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a channel mode.
   /// </summary>
   [Serializable]
   public class ChannelMode : AbstractBaseElement, IChannelMode
   {
      /// <summary>
      /// The mode is nullable so that XML without a channelMode attribute can still be read. It
      /// then stays null.
      /// </summary>
      private Nullable<Channelmode> channelModeValue;
      
      /// <summary>
      /// Gets or sets the channel mode mandatory variable.
      /// </summary>
      public Nullable<Channelmode> ChannelModeValue
      {
         get 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelModeValue.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.channelModeValue; 
         }

         set 
         { 
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelModeValue.Set", System.Diagnostics.TraceEventType.Verbose);
            this.channelModeValue = value; 
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelMode"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="channelModeValue">A channel mode.</param>
      public ChannelMode(ResourceManager resourceManager, string nodeId, Channelmode channelModeValue)
         : base(resourceManager, nodeId)
      {
         TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "ChannelMode.ChannelMode", System.Diagnostics.TraceEventType.Verbose);
        
         // A value supplied here always becomes a non-null mode.
         this.channelModeValue = channelModeValue;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelMode"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="xmlReader">The XML reader.</param>
      public ChannelMode(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
      {
         // The attribute is read from the ChannelMode element the reader is positioned on.
         // The last argument is false and a null result is handled below, so a missing attribute
         // leaves the mode null instead of failing.
         object value = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "channelMode", typeof(Channelmode), false);
         if (value != null)
         {
            this.channelModeValue = (Channelmode)value;
         }
      }

      /// <summary>
      /// Copy constructor for ChannelMode.
      /// </summary>
      /// <param name="channelMode">Instance to copy data from.</param>
      public ChannelMode(ChannelMode channelMode)
         : base(channelMode)
      {
         // Nullable<T> is a value type, so copying it is enough to make an independent copy.
         this.channelModeValue = channelMode.ChannelModeValue;
      }
      
      /// <summary>
      /// This method returns a clone of this instance.
      /// </summary>
      /// <returns>object as cloned.</returns>
      public override object Clone()
      {
         return new ChannelMode (this);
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

         xmlWriter.WriteStartElement("fdt", "ChannelMode", "x-schema:FDTDataTypesSchema.xml");
         WriteBaseAttributes(xmlWriter, true);
         // When the mode is null, ToString on the Nullable gives an empty string, so the attribute
         // is written with an empty value.
         xmlWriter.WriteAttributeString("channelMode", this.channelModeValue.ToString());
         xmlWriter.WriteEndElement();
      }
   }
}
