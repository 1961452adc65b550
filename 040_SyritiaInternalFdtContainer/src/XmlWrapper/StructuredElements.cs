/*
 * Holds an ordered list of structured elements and maps it to and from an fdt:StructuredElements
 * XML element. Instances come from a caller's list, a single element, an XmlReader positioned on
 * the element, or another instance. The list, single-element and XML constructors each end with at
 * least one entry or throw. Cloning clones every entry into a new list, and WriteInstanceToXml
 * emits the base attributes followed by each entry in list order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using TraceWrapper = Syritia.Fdt.Container.TraceWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable]
	public class StructuredElements : AbstractBaseElement, IStructuredElements, IAbstractBaseElement, ICloneable
	{
		readonly IList<IStructuredElement> structuredElementList;

		public IList<IStructuredElement> StructuredElementList
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.structuredElementList.Get", TraceEventType.Verbose);

				return structuredElementList;
			}
		}

		public StructuredElements(ResourceManager resourceManager, string nodeId, IList<IStructuredElement> structuredElementList)
			: base(resourceManager, nodeId)
		{
			// The caller's list is kept as given, not copied, so later changes to it show through
			// StructuredElementList. A null or empty list is rejected with ArgumentNullException.
			this.structuredElementList = structuredElementList;

			if (this.structuredElementList == null || this.structuredElementList.Count < 1)
			{
				throw new ArgumentNullException("structuredElementList");
			}
		}

		public StructuredElements(ResourceManager resourceManager, string nodeId, IStructuredElement structuredElement)
			: base(resourceManager, nodeId)
		{
			this.structuredElementList = new List<IStructuredElement>(1);

			if (null == structuredElement)
			{
				throw new ArgumentNullException("structuredElement");
			}

			structuredElementList = new List<IStructuredElement>(1);
			structuredElementList.Add(structuredElement);
		}

		public StructuredElements(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			structuredElementList = new List<IStructuredElement>(5);

			// Reading the subtree reader advances xmlReader too, which is why the checks below
			// inspect xmlReader. The first node returned is the fdt:StructuredElements element
			// itself, which the name test skips.
			XmlReader childXmlReader = xmlReader.ReadSubtree();

			while (childXmlReader.Read())
			{
				if (
					xmlReader.NodeType == XmlNodeType.Element &&
					xmlReader.Name == "fdt:StructuredElement")
				{
					structuredElementList.Add(new StructuredElement(resourceManager, xmlReader));
				}
			}

			childXmlReader.Close();

			// An element with no fdt:StructuredElement children is rejected, matching the
			// non-empty rule of the list constructor.
			if (structuredElementList.Count < 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "StructuredElementList", TraceEventType.Error);
				throw new ArgumentNullException("structuredElementList");
			}

		}

		public StructuredElements(StructuredElements structuredElements)
			: base(structuredElements)
		{
			// $ Cloning list parameter
			structuredElementList = new List<IStructuredElement>(structuredElements.structuredElementList.Count);

			foreach (IStructuredElement structuredElement in structuredElements.structuredElementList)
			{
				structuredElementList.Add((IStructuredElement)structuredElement.Clone());
			}
		}

		public override object Clone()
		{
			return new StructuredElements(this);
		}


		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{

			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement(@"fdt", @"StructuredElements", @"x-schema:FDTDataTypesSchema.xml");

			// Attributes must be written before any child element, so the base attributes come
			// directly after the start tag.
			base.WriteBaseAttributes(xmlWriter, true);

			foreach (IStructuredElement structuredElement in structuredElementList)
			{
				structuredElement.WriteInstanceToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();
		}


	}
}
