using System;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a channel standard function
   /// </summary>
   [Serializable]
   public class ChannelStandardFunction : StandardFunction, IChannelStandardFunction
   {
      /// <summary>
      /// Holds the status that sets whether this function is enabled, hidden or shown with a
      /// separator. The base class does not hold it.
      /// </summary>
      private IChannelFunctionStatus channelFunctionStatus;
   
      /// <summary>
      /// Gets the status.
      /// </summary>
      public IChannelFunctionStatus ChannelFunctionStatus 
      {
         get { 
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelFunctionStatus.Get", System.Diagnostics.TraceEventType.Verbose);
            // The getter returns the stored reference, so changes made through it affect this
            // function.
            return this.channelFunctionStatus; 
         }
      }
   
      /// <summary>
      /// Constructor for a channel standard function.
      /// </summary>
      /// <param name="resourceManager">Required by standardfunction.</param>
      /// <param name="nodeId">Required by standardfunction.</param>
      /// <param name="name">Required by standardfunction.</param>
      /// <param name="help">Required by standardfunction.</param>
      /// <param name="functionId">Required by standardfunction.</param>
      /// <param name="channelFunctionStatus">Required by channelstandardfunction.</param>
      /// <param name="applicationId">Optional but should be rather mandatory as there is not intended to be used without an application id.</param>
      /// <param name="icon">Required by standardfunction.</param>
      public ChannelStandardFunction(ResourceManager resourceManager, string nodeId, string name, string help, 
         int functionId, IChannelFunctionStatus channelFunctionStatus, 
         IApplicationId applicationId, IFunctionIcon icon)
         : base(resourceManager, nodeId, name, help, functionId, applicationId, icon)
      {
         // The values are logged after the base constructor has taken them.
         TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "ChannelStandardFunction.ChannelStandardFunction", name, "Placeholder.Help", help, "Placeholder.NodeId", nodeId, "Placeholder.FunctionId", functionId.ToString(), System.Diagnostics.TraceEventType.Verbose);

         // All mandatory elements are set so set internal variables.
         this.channelFunctionStatus = channelFunctionStatus;
      }

      /// <summary>
      /// Constructor for a channel standardfunction.
      /// The function will indirectly create a Function icon as well.
      /// </summary>
      /// <param name="resourceManager">Required by standardfunction.</param>
      /// <param name="name">Required by standardfunction.</param>
      /// <param name="help">Required by standardfunction.</param>
      /// <param name="functionId">Required by standardfunction.</param>
      /// <param name="channelFunctionStatus">Required by channel standardfunction.</param>
      /// <param name="nodeId">Required by standardfunction.</param>
      /// <param name="applicationId">Optional but should be rather mandatory as there is not intended to be used without an application id.</param>
      /// <param name="iconPath">Required by standardfunction.</param>
      public ChannelStandardFunction(ResourceManager resourceManager, string name, string help, int functionId, 
         IChannelFunctionStatus channelFunctionStatus, string nodeId, 
         IApplicationId applicationId, string iconPath)
         : this(resourceManager, nodeId, name, help, functionId, channelFunctionStatus, applicationId, new FunctionIcon(resourceManager, nodeId, iconPath))
      {

      }

   }//end of class
}
