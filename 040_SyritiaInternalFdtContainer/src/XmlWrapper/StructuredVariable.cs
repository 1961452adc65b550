/*
 * Pairs a binary variable with its structured elements and an optional data type descriptor, and
 * maps them to and from an fdt:StructuredVariable XML element. The value and XML constructors
 * reject a missing binary variable or structured elements, while the descriptor may stay null; the
 * property setters accept any value. Cloning clones both parts and copies the descriptor. Writing
 * emits the descriptor attribute only when it is non-empty, then the binary variable, then the
 * structured elements.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using TraceWrapper = Syritia.Fdt.Container.TraceWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{

	[Serializable]
	public class StructuredVariable : AbstractBaseElement, IStructuredVariable, IAbstractBaseElement, ICloneable
	{
		private IBinaryVariable binaryVariable;
		private IStructuredElements structuredElements;
		private string dataTypeDescriptor;

		public IBinaryVariable BinaryVariable
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BinaryVariable.Get", TraceEventType.Verbose);

				return binaryVariable;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BinaryVariable.Set", TraceEventType.Verbose);

				binaryVariable = value;
			}
		}
		public IStructuredElements StructuredElements
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StructuredElements.Get", TraceEventType.Verbose);

				return structuredElements;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StructuredElements.Set", TraceEventType.Verbose);

				structuredElements = value;
			}
		}
		public string DataTypeDescriptor
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataTypeDescriptor.Get", TraceEventType.Verbose);

				return dataTypeDescriptor;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataTypeDescriptor.Set", TraceEventType.Verbose);

				dataTypeDescriptor = value;
			}
		}


		public StructuredVariable(ResourceManager resourceManager, string nodeId, IBinaryVariable binaryVariable, IStructuredElements structuredElements, string dataTypeDescriptor)
			: base(resourceManager, nodeId)
		{

			this.binaryVariable = binaryVariable;
			if (null == this.binaryVariable)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BinaryVariable", TraceEventType.Error);
				throw new ArgumentNullException("binaryVariable");
			}
			this.structuredElements = structuredElements;
			if (null == this.structuredElements)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.StructuredElements", TraceEventType.Error);
				throw new ArgumentNullException("structuredElements");
			}
			this.dataTypeDescriptor = dataTypeDescriptor;
		}

		/// <summary>
		/// Same as the main constructor, with the data type descriptor left null.
		/// </summary>
		public StructuredVariable(ResourceManager resourceManager, string nodeId, IBinaryVariable binaryVariable, IStructuredElements structuredElements)
			: this(resourceManager, nodeId, binaryVariable, structuredElements, null)
		{
		}

		public StructuredVariable(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{

			// The attribute is read while the reader still sits on the start element, because once
			// the subtree has been read the reader has moved past it.
			dataTypeDescriptor = xmlReader.GetAttribute(@"dataTypeDescriptor");

			XmlReader childXmlReader = xmlReader.ReadSubtree();

			while (childXmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					// If a child kind appears more than once, the last occurrence replaces the
					// earlier one; other element names are ignored.
					switch (xmlReader.Name)
					{
						case @"fdt:BinaryVariable":
							binaryVariable = new BinaryVariable(resourceManager, xmlReader);
							break;

						case @"fdt:StructuredElements":
							structuredElements = new StructuredElements(resourceManager, xmlReader);
							break;
					}
				}
			}

			childXmlReader.Close();

			// A missing child is reported as ArgumentNullException naming the field, the same as
			// the checks in the value-based constructor.
			if (null == binaryVariable)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "BinaryVariable", TraceEventType.Error);
				throw new ArgumentNullException("binaryVariable");
			}
			if (null == structuredElements)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "StructuredElements", TraceEventType.Error);
				throw new ArgumentNullException("structuredElements");
			}
		}

		public StructuredVariable(StructuredVariable structuredVariable)
			: base(structuredVariable)
		{
			// Each part is cloned through its own Clone. The as-cast yields null if a clone is not
			// of the expected interface.
			binaryVariable = structuredVariable.BinaryVariable.Clone() as IBinaryVariable;
			structuredElements = structuredVariable.StructuredElements.Clone() as IStructuredElements;
			if (structuredVariable.dataTypeDescriptor != null)
			{
				dataTypeDescriptor = GetClonedString(structuredVariable.DataTypeDescriptor);
			}
		}

		public override object Clone()
		{
			return new StructuredVariable(this);
		}


		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{

			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement(@"fdt", @"StructuredVariable", @"x-schema:FDTDataTypesSchema.xml");

			base.WriteBaseAttributes(xmlWriter, true);

			// A null or empty descriptor writes no attribute, so reading the element back gives
			// null from GetAttribute rather than an empty string.
			if ((dataTypeDescriptor != null) && (dataTypeDescriptor.Length > 0))
			{
				xmlWriter.WriteAttributeString("dataTypeDescriptor", dataTypeDescriptor);
			}

			// Children follow the attributes. The binary variable is written first, although the
			// XML constructor accepts the two children in either order.
			binaryVariable.WriteInstanceToXml(xmlWriter);
			structuredElements.WriteInstanceToXml(xmlWriter);

			xmlWriter.WriteEndElement();
		}


	}
}
