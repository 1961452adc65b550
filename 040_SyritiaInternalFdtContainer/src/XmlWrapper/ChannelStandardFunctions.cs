using System;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a set of channel standard functions.<br />
   /// </summary>
   [Serializable]
   public class ChannelStandardFunctions : StandardFunctions, IChannelStandardFunctions
   {
      /// <summary>
      /// This status belongs to the whole set of standard functions, not to a single entry.
      /// </summary>
      private IChannelFunctionStatus functionStatus;

      /// <summary>
      /// Gets the status
      /// </summary>
      public IChannelFunctionStatus ChannelFunctionStatus
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelFunctionStatus.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.functionStatus;
         }
      }

      /// <summary>
      /// Constructor for ChannelStandardFunctions
      /// </summary>
      /// <param name="resourceManager">Required by AbstractBaseElement</param>
      /// <param name="nodeId">Required by AbstractBaseElement</param>
      /// <param name="name">Required by Functions</param>
      /// <param name="help">Required by Functions</param>
      /// <param name="functionStatus">Required by ChannelStandardFunctions</param>
      /// <param name="applicationId">Optional but rather mandatory</param>
      public ChannelStandardFunctions(ResourceManager resourceManager, string nodeId, string name, string help,
        IChannelFunctionStatus functionStatus, IApplicationId applicationId) 
        :
          base(resourceManager, nodeId, name, help, applicationId) {

         // The trace key names ChannelStandardFunctions, while AddEntry below logs under
         // StandardFunctions.
         TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "ChannelStandardFunctions.ChannelStandardFunctions", System.Diagnostics.TraceEventType.Verbose);

         // All mandatory elements are set so set internal variables.
         this.functionStatus = functionStatus;
      }

      /// <summary>
      /// Method adds a function as an entry.
      /// </summary>
      /// <param name="entry">Entry to check for possibility to add to this ChannelStandardFunctions.</param>
      public override void AddEntry(IAbstractBaseElement entry)
      {
         TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "StandardFunctions.AddEntry", System.Diagnostics.TraceEventType.Verbose);

         // Only entries whose runtime type is exactly DtmFunction or DtmFunctions are added; all
         // others are dropped without an error. A null entry throws.
         if (entry.GetType().Equals(typeof(DtmFunction))
            || entry.GetType().Equals(typeof(DtmFunctions)))
         {
            this.functionEntries.Add(entry);
         }
      }
   }
}
