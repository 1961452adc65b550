using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Defines a hardware process variable (HVA) that provides a range of various functionality. 
    /// This could include scaling, statistics, calibration and pseudo writing.
    /// </summary>
    [Serializable()]
    public class ChannelFunction : Function, IChannelFunction
    {
        private IChannelFunctionStatus channelFunctionStatus;

        /// <summary>
        /// Gets the channel function status of this channel function.
        /// </summary>
        public IChannelFunctionStatus ChannelFunctionStatus
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.ChannelFunctionStatus.Get", System.Diagnostics.TraceEventType.Verbose);
                return channelFunctionStatus;
            }
        }

        /// <summary>
        /// Creates a new instance of a <see cref="ChannelFunction"/> object.
        /// </summary>
        /// <param name="resourceManager">Resource manager to use.</param>
        /// <param name="nodeId">Nodeid to use, which should be unique.</param>
        /// <param name="name">Name of the channel function</param>
        /// <param name="help">Help text for the channel function.</param>
        /// <param name="label">Label of the channel function.</param>
        /// <param name="functionId">Identifier to reference this channel function.</param>
        /// <param name="functionStatus">Function status of the channel function.</param>
        /// <param name="printable">Indicates wether it is printable or not.</param>
        /// <param name="resizable">Indicates wether it is resizable or not.</param>
        /// <param name="fdtApplicationIds">Specifies functions that may be used by a DTM front-end.</param>
        public ChannelFunction(ResourceManager resourceManager, string nodeId,
            string name, string help, string label, int functionId,
            IChannelFunctionStatus functionStatus, bool printable, bool resizable,
            IFdtApplicationIds fdtApplicationIds)
            : base(resourceManager, nodeId, name, help, label, functionId, printable, resizable, fdtApplicationIds)
        {
            TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ChannelFunction.ChannelFunction", name, "Placeholder.Help", help, "Placeholder.Label", label, "Placeholder.NodeId", nodeId, "Placeholder.FunctionId", functionId.ToString(), "Placeholder.Printable", printable.ToString(), "Placeholder.Resizable", resizable.ToString(), System.Diagnostics.TraceEventType.Verbose);
            // A null resource manager is only logged and not rejected, and construction goes on.
            if (resourceManager == null)
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, null, "ArgumentNullException.ResourceManager", System.Diagnostics.TraceEventType.Verbose);
            }
            channelFunctionStatus = functionStatus;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="channelFunction">Source object for copy.</param>
        public ChannelFunction(ChannelFunction channelFunction)
            : base(channelFunction)
        {
            // Throws NullReferenceException if the source has no status; a status that is not a
            // ChannelFunctionStatus becomes null through the as-cast.
            channelFunctionStatus = channelFunction.ChannelFunctionStatus.Clone() as ChannelFunctionStatus;
        }

        /// <summary>
        /// Returns an xml representation of this object. 
        /// </summary>
        /// <param name="operationPhase">Indicates which part to return as functions may have different states.</param>
        /// <returns>Not supported for channel functions.</returns>
        public override string ReturnInstanceAsXml(IOperationPhase operationPhase)
        {
            // Always throws, so callers must not ask a channel function for its XML this way.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The method returns the object as a memberwise clone or a deep copy.
        /// </summary>
        /// <returns>deep copy as a clone.</returns>
        public override object Clone()
        {
            return new ChannelFunction(this);
        }

        /// <summary>
        /// A channel function is not written as a child element, like the other functions.
        /// </summary>
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
        {
            throw new System.NotSupportedException();
        }
    }
}
