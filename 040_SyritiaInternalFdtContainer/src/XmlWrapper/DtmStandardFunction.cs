namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Text;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// DtmStandardFunction represents a DtmStandardFunction node in an Fdt tree
    /// </summary>
    /// <remarks>
    /// DtmStandardFunction is a mapping to an Fdt DtmStandardFunction schema,
    /// and is used to hold all relevant data of an Fdt DtmStandardFunction instance.
    ////
    /// Return it's date exactly as it has been pass to us.
    /// </remarks>
    [Serializable]
    public class DtmStandardFunction : StandardFunction, IDtmStandardFunction
    {
        /// <summary>
        /// The Function status of the device.
        /// See the MDRRecommendation, page 54
        /// </summary>
        private IDtmFunctionStatus dtmFunctionStatus;

        /// <summary>
        /// PrintableStandardFunction true/false depending on if the StandardFunction
        /// is printable or not.
        /// </summary>
        private bool printableStandardFunction;

        /// <summary>
        /// ResizableStandardFunction true/false depending on if the StandardFunction
        /// is resizable or not.
        /// </summary>
        private bool resizableStandardFunction;

        /// <summary>
        /// Gets printableStandardFunction - true/false status of function
        /// See and implement the interface <c>IDtmStandardFunction</c>.
        /// </summary>
        public bool PrintableStandardFunction
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.PrintableStandardFunction.Get");
                return this.printableStandardFunction;
            }
        }

        /// <summary>
        /// Gets resizableStandardFunction - true/false status of function
        /// See and implement the interface <c>IDtmStandardFunction</c>.
        /// </summary>
        public bool ResizableStandardFunction
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ResizableStandardFunction.Get");
                return this.resizableStandardFunction;
            }
        }

        /// <summary>
        /// Gets Function Status - See the MDR recommendations page 54 for more details.
        /// See and implement the <c>IDtmStandardFunction</c> interface.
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
        /// Initializes a new instance of the <see cref="DtmStandardFunction"/> class
        /// with pre-made <c>IFunctionIcon</c>.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="name">Name property for the function (see the Schema for details)</param>
        /// <param name="help">Help property for the function (see the Schema for details)</param>
        /// <param name="functionId">The functionId that identifies the function</param>
        /// <param name="dtmFunctionStatus">The function status of the function</param>
        /// <param name="printableStandardFunction">True if the function is printable</param>
        /// <param name="resizableStandardFunction">True if the function is resizable</param>
        /// <param name="applicationId">The application id that identifies the application</param>
        /// <param name="icon">The icon that should represent the function</param>
        public DtmStandardFunction(System.Resources.ResourceManager resourceManager, string nodeId, string name, string help, int functionId, IDtmFunctionStatus dtmFunctionStatus, bool printableStandardFunction, bool resizableStandardFunction, IApplicationId applicationId, IFunctionIcon icon) :
            base(resourceManager, nodeId, name, help, functionId, applicationId, icon)
        {
            // A missing status is replaced with a default built from fixed flags, so
            // DtmFunctionStatus is never null after construction.
            if (dtmFunctionStatus == null)
            {
                // We just make one up
                dtmFunctionStatus = new DtmFunctionStatus(resourceManager, null, false, false, true, false, false);
            }

            this.dtmFunctionStatus = dtmFunctionStatus;
            this.printableStandardFunction = printableStandardFunction;
            this.resizableStandardFunction = resizableStandardFunction;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmStandardFunction"/> class
        /// with a <c>iconPath</c>.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="name">Name property for the function (see the Schema for details)</param>
        /// <param name="help">Help property for the function (see the Schema for details)</param>
        /// <param name="functionId">The functionId that identifies the function</param>
        /// <param name="dtmFunctionStatus">The function status of the function</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="printableStandardFunction">True if the function is printable</param>
        /// <param name="resizableStandardFunction">True if the function is resizable</param>
        /// <param name="applicationId">The application id that identifies the application</param>
        /// <param name="iconPath">The path to the image that should represent the function</param>
        public DtmStandardFunction(System.Resources.ResourceManager resourceManager, string name, string help, int functionId, IDtmFunctionStatus dtmFunctionStatus, string nodeId, bool printableStandardFunction, bool resizableStandardFunction, IApplicationId applicationId, string iconPath) :
            this(resourceManager, nodeId, name, help, functionId, dtmFunctionStatus, printableStandardFunction, resizableStandardFunction, applicationId, new FunctionIcon(resourceManager, nodeId, iconPath))
        {
        }

        /// <summary>
        /// ReturnInstanceAsXml is used when the tree-structure wants to retrieve
        /// the actual xml document pointed to by the node.
        /// At this point IDtmStandardFunction is a really a FDTFunctionCall so, we have to create
        /// a FDTFunctionCall xml and send it instead of DTMFunctionSchema xml.
        /// </summary>
        /// <param name="operationPhase">The operation phase written into the function call</param>
        /// <returns>The xml document given as a <seealso cref="System.String"/></returns>
        public override string ReturnInstanceAsXml(IOperationPhase operationPhase)
        {
            // The node id is copied before the checks below, so a null id only means the
            // fdt:nodeId attribute is left out.
            string id = this.nodeId;

            StringBuilder displayStringBuilder = new StringBuilder();

            //// Not a very good "function id", but..
            if (this.functionId < 0)
            {
                // Only negative ids are rejected; zero passes. The exception type does not match
                // the cause, but callers catching ArgumentNullException depend on it.
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.FunctionId", TraceEventType.Error);
                throw new ArgumentNullException("functionId");
            }

            if (operationPhase == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.OperationPhase", TraceEventType.Error);
                throw new ArgumentNullException("operationPhase");
            }

            if (this.applicationId == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ApplicationId", TraceEventType.Error);
                throw new ArgumentNullException("applicationId");
            }

            // Each schema entry after the first carries a ";prefix" suffix (func, fdt, appId,
            // ops), and the prefixed attribute and element names written below depend on these
            // prefixes being declared here.
            XmlTextWriter xmlTextWriter = XmlSupport.StartXmlDocument(
                displayStringBuilder,
                new[] { "x-schema:DTMFunctionCallSchema.xml", "x-schema:DTMFunctionsSchema.xml;func", "x-schema:FDTDataTypesSchema.xml;fdt", "x-schema:FDTApplicationIdSchema.xml;appId", "x-schema:FDTOperationPhaseSchema.xml;ops" },
                false,
                this.resourceManager);

            if (xmlTextWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlTextWriter", TraceEventType.Error);
                throw new System.ArgumentNullException("xmlTextWriter");
            }

            xmlTextWriter.WriteStartElement("FDTFunctionCall");

            if (id != null)
            {
                xmlTextWriter.WriteAttributeString("fdt:nodeId", id);
            }

            // The phase is written as OperationState's ToString, which for an enum is the member
            // name rather than its number.
            xmlTextWriter.WriteAttributeString("ops:operationPhase", operationPhase.OperationState.ToString());

            xmlTextWriter.WriteAttributeString("func:functionId", this.functionId.ToString());
            // notSet suppresses the ApplicationId child, so the function call then
            // carries no application id at all.
            if (this.applicationId.ApplicationIdValue != ApplicationID.notSet)
            {
                xmlTextWriter.WriteStartElement("appId:ApplicationId");
                xmlTextWriter.WriteAttributeString("applicationId", this.applicationId.ApplicationIdValue.ToString());
                xmlTextWriter.WriteEndElement();
            }

            xmlTextWriter.WriteEndElement();

            XmlSupport.EndXmlDocument(displayStringBuilder, xmlTextWriter, this.resourceManager);

            // The utf-16 declaration is removed as in the other documents, so the returned string
            // has no encoding attribute.
            displayStringBuilder = displayStringBuilder.Replace(" encoding=\"utf-16\"", string.Empty);

            if (displayStringBuilder == null || displayStringBuilder.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", TraceEventType.Critical);
                throw new ArgumentNullException("documentStringBuilder");
            }

            return displayStringBuilder.ToString();
        }
    }
}
