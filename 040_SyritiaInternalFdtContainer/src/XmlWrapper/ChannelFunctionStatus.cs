using System;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a channel specific element for status.<br />
   /// A channel function status must contain a minimum of "Enabled" and "Hidden" and "Separator".<br />
   /// </summary>
   [Serializable]
   public class ChannelFunctionStatus : AbstractBaseStatus, IChannelFunctionStatus
   {
      /// <summary>
      /// Constructor for ChannelFunctionStatus.
      /// </summary>
      /// <param name="resourceManager">Required by abstract base.</param>
      /// <param name="nodeId">Required by abstract base.</param>
      /// <param name="enabled">Required by abstract base status.</param>
      /// <param name="hidden">Required by abstract base status.</param>
      /// <param name="separator">Required by abstract base status.</param>
      public ChannelFunctionStatus(ResourceManager resourceManager, string nodeId, bool enabled, bool hidden, bool separator) : base(resourceManager, nodeId, enabled, hidden, separator) {
         // Each constructor argument is logged at verbose level after the base constructor has
         // stored the values.
         TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "AbstractBaseStatus.AbstractBaseStatus", enabled.ToString(), "Placeholder.Hidden", hidden.ToString(), "Placeholder.Separator", separator.ToString(), "Placeholder.NodeId", nodeId, System.Diagnostics.TraceEventType.Verbose);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelFunctionStatus"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="xmlReader">The XML reader.</param>
      public ChannelFunctionStatus(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
      {

      }

      /// <summary>
      /// Copy constructor for ChannelFunctionStatus.
      /// </summary>
      /// <param name="channelFunctionStatus">Instance to copy data from.</param>
      public ChannelFunctionStatus(ChannelFunctionStatus channelFunctionStatus)
         : base(channelFunctionStatus)
      {
      }

      /// <summary>
      /// This method returns a clone of this instance.
      /// </summary>
      /// <returns>Object as cloned.</returns>
      public override object Clone()
      {
         // The copy constructor hands the work to the base, so the enabled, hidden and separator
         // flags come over from there.
         return new ChannelFunctionStatus(this);
      }

      /// <summary>
      /// Method writes Xml corresponding to instance using a supplied XmlWriter.
      /// </summary>
      /// <param name="xmlWriter">XmlWriter to write into.</param>
      public override void WriteInstanceToXml(XmlWriter xmlWriter)
      {
         // A null writer is logged as an error before the exception is thrown, so the failure also
         // shows in the trace.
         if (xmlWriter == null)
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
            throw new ArgumentNullException("xmlWriter");
         }

         // The Status element is written without a namespace prefix, unlike the fdt-prefixed
         // elements of the sibling classes.
         xmlWriter.WriteStartElement("Status");
         // The base attributes come before the three flag attributes, so the attribute order in
         // the output is fixed.
         WriteBaseAttributes(xmlWriter);
         // XmlConvert writes the lowercase "true" or "false" that XML Schema booleans expect, not
         // the "True" or "False" of bool.ToString.
         xmlWriter.WriteAttributeString("enabled", XmlConvert.ToString(this.Enabled));
         xmlWriter.WriteAttributeString("hidden",  XmlConvert.ToString(this.Hidden));
         xmlWriter.WriteAttributeString("separator", XmlConvert.ToString(this.Separator));
         xmlWriter.WriteEndElement();
      }
   }
}
