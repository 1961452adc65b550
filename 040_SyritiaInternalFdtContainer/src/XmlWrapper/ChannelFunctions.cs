using System;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a set of functions for channel specific functions.<br />
   /// </summary>
   [Serializable]
   public class ChannelFunctions : Functions, IChannelFunctions
   {
      /// <summary>
      /// Holds the status given at construction; the copy constructor replaces it with a clone of
      /// the source's status.
      /// </summary>
      private IChannelFunctionStatus channelFunctionStatus;

      /// <summary>
      /// Gets the status
      /// </summary>
      public IChannelFunctionStatus ChannelFunctionStatus {
         get {
            // Reading the status is logged at verbose level; the getter returns the stored
            // reference, not a copy.
            TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.ChannelFunctionStatus.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.channelFunctionStatus;
         }
      }

      /// <summary>
      /// Constructor for Channelfunctions
      /// </summary>
      /// <param name="resourceManager">Required by AbstractBaseElement</param>
      /// <param name="nodeId">Required by AbstractBaseElement</param>
      /// <param name="name">Required by Functions</param>
      /// <param name="help">Required by Functions</param>
      /// <param name="label">Required by Functions</param>
      /// <param name="channelFunctionStatus">Required by ChannelFunctions</param>
      public ChannelFunctions(ResourceManager resourceManager, string nodeId, 
         string name, string help, string label, IChannelFunctionStatus channelFunctionStatus) 
         :
          base(resourceManager, nodeId ,name, help, label) {

         TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "ChannelFunctions.ChannelFunctions", name, "Placeholder.Help", help, "Placeholder.Label", label, "Placeholder.NodeId", nodeId, "Placeholder.Label", label, System.Diagnostics.TraceEventType.Verbose);

         // A null resource manager is only logged here, not rejected, so construction goes on and
         // the status is still stored.
         if (resourceManager == null) 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, null, "ArgumentNullException.ResourceManager", System.Diagnostics.TraceEventType.Verbose);
         }

         // All mandatory elements are set so set internal variables.
         this.channelFunctionStatus = channelFunctionStatus;
      }

      /// <summary>
      /// Copy constructor for ChannelFunctions.
      /// </summary>
      /// <param name="channelFunctions">Instance to copy data from.</param>
      public ChannelFunctions(ChannelFunctions channelFunctions)
         : 
           base(channelFunctions)
      {
         // The cast is to the concrete ChannelFunctionStatus, so a status of any other
         // IChannelFunctionStatus type becomes null in the copy. A null status on the source
         // throws a NullReferenceException here.
         this.channelFunctionStatus = channelFunctions.ChannelFunctionStatus.Clone() as ChannelFunctionStatus;
      }

      /// <summary>
      /// Method returns Xml corresponding to instance.
      /// </summary>
      /// <param name="operationPhase">The operation phase that describes where the function is used.</param>
      /// <returns>
      /// Xml as string corresponding to the instance.
      /// </returns>
      public override string ReturnInstanceAsXml(IOperationPhase operationPhase)
      {
         // This type cannot be turned into an XML string through this method; every call throws.
         throw new NotSupportedException();
      }

      /// <summary>
      /// Method adds a function as an entry.
      /// </summary>
      /// <param name="entry">Entry to check for possibility to add to this ChannelFunctions.</param>
      public override void AddEntry(IAbstractBaseElement entry)
      {
         TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "ChannelFunctions.AddEntry", System.Diagnostics.TraceEventType.Verbose);

         // Only entries whose runtime type is exactly DtmFunction, Document or DtmStandardFunction
         // are kept. Subclasses of these and all other types are dropped without an error, and a
         // null entry throws a NullReferenceException.
         if (entry.GetType().Equals(typeof(DtmFunction))
            || entry.GetType().Equals(typeof(Document))
            || entry.GetType().Equals(typeof(DtmStandardFunction)))
         {
            this.functionEntries.Add(entry);
         }
      }

      /// <summary>
      /// Method adds Xml corresponding to instance data.
      /// </summary>
      /// <param name="xmlTextWriter">XmlTextWriter to write into.</param>
      [Obsolete]
      public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
      {
      }

      /// <summary>
      /// This method returns a clone of this instance.
      /// <para>The types are REUSED</para>
      /// </summary>
      /// <returns>
      /// Object as cloned.
      /// </returns>
      public override object Clone()
      {
         // The clone goes through the copy constructor, so it carries its own copy of the status.
         return new ChannelFunctions(this);
      }

      public override void WriteInstanceToXml(XmlWriter xmlWriter)
      {
         // Like the other function lists, it is not written as a child element.
         throw new NotSupportedException();
      }
   }
}
