namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// DtmStandardFunctions represents a DtmStandardFunctions node in an Fdt tree
    /// </summary>
    /// <remarks>
    /// DtmStandardFunctions is a mapping to an Fdt DtmStandardFunctions schema,
    /// and is used to hold all relevant data of an Fdt DtmStandardFunctions instance.
    ///
    /// Return it's date exactly as it has been pass to us.
    /// </remarks>
    [Serializable]
    public class DtmStandardFunctions : StandardFunctions, IDtmStandardFunctions
    {
        /// <summary>
        /// The Function status of the device.
        /// See the MDRRecommendation, page 54
        /// </summary>
        private IDtmFunctionStatus dtmFunctionStatus;

        /// <summary>
        /// The module id of the functions
        /// </summary>
        private uint moduleId;

        /// <summary>
        /// Gets the module id.
        /// See and implement the interface <c>IDtmStandardFunctions</c>.
        /// </summary>
        public uint ModuleId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ModuleId.Get");
                return this.moduleId;
            }
        }

        /// <summary>
        /// Gets Function Status - See the MDR recommendations page 54 for more details.
        /// See and implement the <c>IDtmStandardFunctions</c> interface.
        /// </summary>
        public IDtmFunctionStatus DtmFunctionStatus
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.AbstractBaseStatus.Get");
                return this.dtmFunctionStatus;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmStandardFunctions"/> class
        /// under program (hard-coded) control.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="name">Name property for the function (see the Schema for details)</param>
        /// <param name="help">Help property for the function (see the Schema for details)</param>
        /// <param name="dtmFunctionStatus">The function status of the function</param>
        /// <param name="moduleId">The module that is represented by eg. Basic, Printing</param>
        /// <param name="applicationId">The application id that identifies the application</param>
        public DtmStandardFunctions(System.Resources.ResourceManager resourceManager, string nodeId, string name, string help, IDtmFunctionStatus dtmFunctionStatus, uint moduleId, IApplicationId applicationId)
            : base(resourceManager, nodeId, name, help, applicationId)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "StandardFunctions.StandardFunctions");

            // When no status is supplied, the same default status as DtmStandardFunction's is
            // used, so the property is never null.
            if (dtmFunctionStatus == null)
            {
                // We just make one up
                dtmFunctionStatus = new DtmFunctionStatus(resourceManager, null, false, false, true, false, false);
            }

            this.dtmFunctionStatus = dtmFunctionStatus;
            this.moduleId = moduleId;
        }

        /// <summary>
        /// Used to store a functionEntry in the order it's supposed to be.
        /// See and implement the interface <c>IStandardFunctions</c>.
        /// </summary>
        /// <param name="entry">The function entry to be added</param>
        public override void AddEntry(IAbstractBaseElement entry)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "StandardFunctions.AddEntry");
            // Only the exact types DtmFunction and DtmFunctions are stored; subclasses and any
            // other type are dropped silently, and nothing is logged. A null entry throws
            // NullReferenceException here.
            if (entry.GetType().Equals(typeof(DtmFunction)) || entry.GetType().Equals(typeof(DtmFunctions)))
            {
                // Entries stay in the order they were added, and the same entry can be added
                // twice.
                this.functionEntries.Add(entry);
            }
        }
    }
}
