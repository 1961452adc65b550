using System;
using System.Resources;
using System.Xml;
using System.Text;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// An OperationPhase holds the operation state
	/// <ul>
	/// <li>OperationState: the operation state</li>
	///	</ul>
	/// </summary>
	[Serializable()]
	public class OperationPhase : AbstractBaseElement, IOperationPhase
	{
		private OperationState operationState;

		/// <summary>
		/// Returns the OperationState.
		/// </summary>
		/// <returns>
		/// the OperationState
		/// </returns>
		public OperationState OperationState
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.OperationState.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.operationState;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.OperationState.Set", System.Diagnostics.TraceEventType.Verbose);
				this.operationState = value;
			}
		}

		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		public OperationPhase(ResourceManager resourceManager, string nodeId): 
			base(resourceManager, nodeId)
		{
			// A new phase always starts as OperationState.ready.
			this.operationState = OperationState.ready;
		}

		/// <summary>
		/// Constructor with given OperationState object (cloned)
		/// </summary>
		/// <param name="operationPhase">the OperationPhase instance</param>
		public OperationPhase(OperationPhase operationPhase): base(operationPhase)
		{
			this.operationState = operationPhase.OperationState;
		}

		/// <summary>
		/// this instance is inserted into a xml-string as element and will be returned
		/// </summary>
		/// <returns>
		/// a xml-string with the given xml-element encapsulating this object
		/// </returns>
		public string ReturnInstanceAsXml()
		{
			StringBuilder documentStringBuilder = new StringBuilder();
			// The phase is written as an attribute of the document's root element opened by
			// StartXmlDocument, not as a separate element.
			XmlTextWriter xmlTextWriter = XmlSupport.StartXmlDocument(documentStringBuilder, "x-schema:FDTOperationPhaseSchema.xml", null, false, resourceManager);
			if (xmlTextWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlTextWriter", System.Diagnostics.TraceEventType.Critical);
				throw new System.ArgumentNullException("xmlTextWriter");
			}
			// The enum name, e.g. "ready", is written as the attribute text.
			xmlTextWriter.WriteAttributeString("operationPhase", operationState.ToString());

			XmlSupport.EndXmlDocument(documentStringBuilder, xmlTextWriter, resourceManager);

			//The encoding declaration is removed from the xml declaration.
			documentStringBuilder = documentStringBuilder.Replace(" encoding=\"utf-16\"", "");

			// Replace returns the same builder, so this only catches an empty document.
			if (documentStringBuilder == null || documentStringBuilder.Length < 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", System.Diagnostics.TraceEventType.Critical);
				throw new System.ArgumentNullException("documentStringBuilder");
			}
			return documentStringBuilder.ToString();
		}


		#region ICloneable Members

		/// <summary>
		/// This method is used to clone an instance of OperationPhase
		/// </summary>
		/// <returns>
		/// a clone of OperationPhase
		/// </returns>
		public override object Clone()
		{
			return new OperationPhase(this);
		}

		#endregion

		/// <summary>
		/// Not supported: the phase is only given as the document of ReturnInstanceAsXml.
		/// </summary>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			throw new NotSupportedException();
		}
	}
}
