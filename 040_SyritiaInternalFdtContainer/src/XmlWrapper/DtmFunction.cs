using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Diagnostics;
using System.Resources;
using System.Text;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// <see cref="XmlWrapper.DtmFunction">DtmFunction</see> is a class that contains elements needed to start a App or Service function.
    /// </summary>
    [Serializable()]
    public class DtmFunction : Function, IDtmFunction
    {
        /// <summary>
        /// Never null after construction. A missing status is replaced by a default of enabled
        /// only, with toggle, checked, hidden and separator all false.
        /// </summary>
        private IDtmFunctionStatus dtmFunctionStatus;
        private bool hasGui;
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmFunction.HasGui">HasGui</see> attribute. <para />
        /// </summary>
        public bool HasGui
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.HasGui.Get",
                    TraceEventType.Verbose);
                return this.hasGui;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmFunction.DtmFunctionStatus">DtmFunctionStatus</see> attribute. <para />
        /// </summary>
        public IDtmFunctionStatus DtmFunctionStatus
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DtmFunctionStatus.Get",
                    TraceEventType.Verbose);
                return this.dtmFunctionStatus;
            }
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmFunction">DtmFunction</see> class.
        /// </summary>
        public DtmFunction(ResourceManager resourceManager,
                           string nodeId,
                           string name,
                           string help,
                           string label,
                           int functionId,
                           IDtmFunctionStatus dtmFunctionStatus,
                           bool hasGui,
                           bool printable,
                           bool resizable,
                           IFdtApplicationIds fdtApplicationIds)
            : base(resourceManager, nodeId, name, help, label, functionId, printable, resizable, fdtApplicationIds)
        {
            // Trace
            TraceWrapper.WriteMessageToLog(
                AbstractBaseElement.traceSource,
                this.resourceManager,
                "DtmFunction.DtmFunction",
                name,
                "Placeholder.Help",
                help,
                "Placeholder.Label",
                label,
                "Placeholder.NodeId",
                nodeId,
                "Placeholder.FunctionId",
                functionId.ToString(),
                "Placeholder.HasGui",
                hasGui.ToString(),
                "Placeholder.Printable",
                printable.ToString(),
                "Placeholder.Resizable",
                resizable.ToString(),
                TraceEventType.Verbose);

            // Set the DtmFunctionStatus object
            if (dtmFunctionStatus == null)
            {
                // Default status for a callback that gives none: toggle false, checked false,
                // enabled true, hidden false, separator false, and no nodeId.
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

            // Set the hasGui flag
            this.hasGui = hasGui;
        }

        /// <summary>
        /// Makes a copy of the <see cref="XmlWrapper.DtmFunction">DtmFunction</see> object.
        /// </summary>
        public DtmFunction(DtmFunction dtmFunction)
            : base(dtmFunction)
        {
            // Clone more parameters
            dtmFunctionStatus = dtmFunction.DtmFunctionStatus.Clone() as DtmFunctionStatus;
            // The status is cast to the concrete DtmFunctionStatus, so any other
            // IDtmFunctionStatus implementation becomes null in the copy.
            hasGui = dtmFunction.HasGui;
        }

        /// <summary>
        /// This method returns the instance as an XML document (snapshot).
        /// </summary>
        public override string ReturnInstanceAsXml(IOperationPhase operationPhase)
        {
            // Create the document StringBuilder
            StringBuilder documentStringBuilder = new StringBuilder();

            // Open the document XmlTextWriter
            XmlTextWriter documentTextWriter = XmlSupport.StartXmlDocument(
                documentStringBuilder,
                new string[] { "x-schema:DTMFunctionCallSchema.xml", "x-schema:DTMFunctionsSchema.xml;func", "x-schema:FDTDataTypesSchema.xml;fdt" , "x-schema:FDTApplicationIdSchema.xml;appId" , "x-schema:FDTOperationPhaseSchema.xml;ops" },
                false,
                this.resourceManager);

            // Check the start write method
            if (documentTextWriter == null)
            {
                // A null writer here means XmlSupport.StartXmlDocument failed. It is reported as
                // an argument error although the caller passed no writer.
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlTextWriter",
                    TraceEventType.Error);
                throw new ArgumentNullException("xmlTextWriter");
            }

            // FDT Root element
            documentTextWriter.WriteStartElement("FDTFunctionCall");

            // Add the node id
            if (this.nodeId != null)
                documentTextWriter.WriteAttributeString("fdt:nodeId", this.nodeId);

            // Add the operation phase
            documentTextWriter.WriteAttributeString("ops:operationPhase", operationPhase.OperationState.ToString());

            // Add the function ID
            documentTextWriter.WriteAttributeString("func:functionId", this.functionId.ToString());

            // Add the ApplicationId (if any) to the xml document
            if (this.fdtApplicationIds != null && this.fdtApplicationIds.ApplicationIds != null && this.fdtApplicationIds.ApplicationIds.Count > 0)
            {
                // Only the first application ID is written; any further IDs in the list are
                // dropped from the request.
                ApplicationId firstId = this.fdtApplicationIds.ApplicationIds[0] as ApplicationId;
                // notSet is treated as no application, so no ApplicationId element is written for
                // it.
                if (firstId != null && firstId.ApplicationIdValue != ApplicationID.notSet)
                {
                    documentTextWriter.WriteStartElement("appId:ApplicationId");
                    documentTextWriter.WriteAttributeString("appId:ApplicationId", firstId.ApplicationIdValue.ToString());
                    documentTextWriter.WriteEndElement();
                }
            }

            // Close the FDT Root element
            documentTextWriter.WriteEndElement();

            // Close the document XmlTextWriter
            XmlSupport.EndXmlDocument(documentStringBuilder, documentTextWriter, this.resourceManager);

            // Remove the encoding declaration
            documentStringBuilder = documentStringBuilder.Replace(" encoding=\"utf-16\"", "");

            // Check that the XML has something inside
            if (documentStringBuilder == null || documentStringBuilder.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.DocumentStringBuilder",
                    TraceEventType.Critical);
                throw new ArgumentNullException("documentStringBuilder");
            }

            // Return the string
            return documentStringBuilder.ToString();
        }

        /// <summary>
        /// Kept only to satisfy the base override; it writes nothing.
        /// </summary>
        [Obsolete()]
        public override void AddInstanceAsXmlTo(System.Xml.XmlTextWriter xmlTextWriter)
        {
            // Nothing
        }

        /// <summary>
        /// Clone the current instance..
        /// </summary>
        public override object Clone()
        {
            return new DtmFunction(this);
        }

        /// <summary>
        /// This method is not supported since the object is not written directly into an XML file.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // A function is sent as its own function-call document through ReturnInstanceAsXml,
            // never as a child element.
            throw new NotSupportedException();
        }
    }
}
