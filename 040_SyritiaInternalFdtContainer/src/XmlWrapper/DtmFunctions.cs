using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// <see cref="XmlWrapper.DtmFunctions">DtmFunctions</see> is a class that contains elements needed to start a App or Service function with container.
    /// </summary>
    [Serializable()]
    public class DtmFunctions : Functions, IDtmFunctions
    {
        /// <summary>
        /// Defaulted in the constructor the same way as DtmFunction, so it is never null.
        /// </summary>
        private IDtmFunctionStatus dtmFunctionStatus;
        private uint moduleId;
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmFunctions.DtmFunctionStatus">DtmFunctionStatus</see> attribute. <para />
        /// </summary>
        public IDtmFunctionStatus DtmFunctionStatus
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.AbstractBaseStatus.Get",
                    TraceEventType.Verbose);
                return this.dtmFunctionStatus;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmFunctions.ModuleId">ModuleId</see> attribute. <para />
        /// </summary>
        public uint ModuleId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.ModuleId.Get",
                    TraceEventType.Verbose);
                return this.moduleId;
            }
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmFunctions">DtmFunctions</see> class.
        /// </summary>
        public DtmFunctions(ResourceManager resourceManager,
                            string nodeId,
                            string name,
                            string help,
                            string label,
                            uint moduleId,
                            IDtmFunctionStatus dtmFunctionStatus)
            : base(resourceManager, nodeId, name, help, label)
        {
            // Set the DtmFunctionStatus object
            if (dtmFunctionStatus == null)
            {
                dtmFunctionStatus = new DtmFunctionStatus(
                    this.resourceManager,
                    null,
                    false,
                    false,
                    true,
                    false,
                    false);
            }
            this.dtmFunctionStatus = dtmFunctionStatus;
            this.moduleId = moduleId;
        }

        /// <summary>
        /// Makes a copy of the <see cref="XmlWrapper.DtmFunctions">DtmFunctions</see> object. <para />
        /// </summary>
        public DtmFunctions(DtmFunctions dtmFunctions) : base(dtmFunctions)
        {
            // Clone  parameters
            dtmFunctionStatus = dtmFunctions.DtmFunctionStatus.Clone() as DtmFunctionStatus;
            moduleId = dtmFunctions.ModuleId;
        }

        /// <summary>
        /// This method doesn't do anything since the object is not inserted directly into an XML file.
        /// </summary>
        public override string ReturnInstanceAsXml(IOperationPhase operationPhase)
        {
            // A group of functions is not sent as a function call; only a single DtmFunction
            // builds that request.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method adds an entry to the functions node.
        /// </summary>
        public override void AddEntry(IAbstractBaseElement entry)
        {
            TraceWrapper.WriteMessageToLogDebug(
                AbstractBaseElement.traceSource,
                this.resourceManager,
                "DtmFunctions.AddEntry",
                TraceEventType.Verbose);

            // The check compares exact runtime types, so subclasses of the listed types and other
            // element kinds are dropped without error. A null entry throws NullReferenceException.
            if (entry.GetType().Equals(typeof(DtmFunction))
                || entry.GetType().Equals(typeof(Document))
                || entry.GetType().Equals(typeof(DtmStandardFunction))
                || entry.GetType().Equals(typeof(DtmFunctions))
                || entry.GetType().Equals(typeof(DtmStandardFunctions)))
            {
                this.functionEntries.Add(entry);
            }
        }

        /// <summary>
        /// Return the instance of the <see cref="XmlWrapper.DtmStandardFunction">DtmStandardFunction</see> by application ID
        /// </summary>
        public IDtmStandardFunction GetStandardFunction(ApplicationID applicationId)
        {
            foreach (IAbstractBaseElement entry in this.functionEntries)
            {
                if (entry is IDtmStandardFunction)
                {
                    IDtmStandardFunction dtmStandardFunction = entry as IDtmStandardFunction;
                    // Returns the first match in insertion order, so a later duplicate application
                    // ID is never reached.
                    if (dtmStandardFunction.ApplicationId.ApplicationIdValue == applicationId)
                    {
                        return dtmStandardFunction;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Return the instance of the <see cref="XmlWrapper.DtmStandardFunction">DtmStandardFunction</see> by function ID
        /// </summary>
        public IDtmStandardFunction GetStandardFunction(string defaultFunctionId)
        {
            if (string.IsNullOrEmpty(defaultFunctionId))
            {
                return null;
            }

            foreach (IAbstractBaseElement entry in this.functionEntries)
            {
                if (entry is IDtmStandardFunction)
                {
                    IDtmStandardFunction dtmStandardFunction = entry as IDtmStandardFunction;
                    // The ID is converted again for each standard function. Text that is not a
                    // number or is outside Int16 range throws FormatException or
                    // OverflowException, but only when at least one standard function is present.
                    if (dtmStandardFunction.FunctionId == Convert.ToInt16(defaultFunctionId))
                    {
                        return dtmStandardFunction;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clone the current instance..
        /// </summary>
        public override object Clone()
        {
            return new DtmFunctions(this);
        }

        /// <summary>
        /// This method is not supported since the object is not written directly into an XML file.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the instance of the <see cref="XmlWrapper.DtmFunction">DtmFunction</see> searching by NodeId.
        /// </summary>
        public IDtmFunction GetDtmFunction(string functionNodeId)
        {
            foreach (IAbstractBaseElement entry in this.functionEntries)
            {
                if (entry is IDtmFunction)
                {
                    IDtmFunction dtmFunction = entry as IDtmFunction;
                    // The comparison is ordinal and case-sensitive. A null functionNodeId matches
                    // a function whose NodeId is null.
                    if (dtmFunction.NodeId == functionNodeId)
                    {
                        return dtmFunction;
                    }
                }
            }
            return null;
        }
    }
}
