/*
 * Abstract, serializable base for XML-wrapped elements whose own state is a resource manager and a
 * nodeId, with reading, writing and copying of that id. Derived types build it from raw values,
 * from an XmlReader, or from another instance, and serialize through WriteBaseAttributes. A null
 * reader or writer is traced and raises ArgumentNullException, while a null resource manager is
 * only traced.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable]
	public abstract class AbstractBaseElement : Syritia.Fdt.Container.XmlWrapper.IAbstractBaseElement, ICloneable
	{
		[NonSerialized]
		internal static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.XmlWrapper", SourceLevels.Error);
		/// <summary>
		/// Not serialized, so after deserialization this is null and trace calls receive a null
		/// resource manager.
		/// </summary>
		[NonSerialized]
		internal ResourceManager resourceManager;

		internal string nodeId;

		public abstract void WriteInstanceToXml(XmlWriter xmlWriter);
		public abstract object Clone();

		public string NodeId
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.NodeId.Get", TraceEventType.Verbose);

				return nodeId;
			}
		}

		protected AbstractBaseElement(ResourceManager resourceManager, string nodeId)
		{
			if (resourceManager == null)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, null, "ArgumentNullException.ResourceManager", TraceEventType.Verbose);
			}
			this.resourceManager = resourceManager;
			this.nodeId = nodeId;
		}

		protected AbstractBaseElement(ResourceManager resourceManager, XmlReader xmlReader)
		{
			try
			{
				this.resourceManager = resourceManager;

				if (this.resourceManager == null)
				{
					TraceWrapper.WriteMessageToLogDebug(traceSource, null, "ArgumentNullException.ResourceManager", TraceEventType.Verbose);
				}

                if (xmlReader == null)
                {
                    throw new ArgumentNullException("xmlReader");
                }

				// The schema-qualified attribute wins; the unqualified one is only a fallback, and
				// if neither exists nodeId stays null.
				string nodeIdString = xmlReader.GetAttribute(@"nodeId", @"x-schema:FDTDataTypesSchema.xml");

				if (nodeIdString != null)
				{
					nodeId = nodeIdString;
				}
				else
				{
					nodeIdString = xmlReader.GetAttribute(@"nodeId");
					if (nodeIdString != null)
					{
						nodeId = nodeIdString;
					}
				}
			}
			catch (ArgumentNullException argEx)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.AbstractBaseElement", argEx.Message, TraceEventType.Error);
			}
		}

		protected AbstractBaseElement(AbstractBaseElement abstractBaseElement)
		{
			resourceManager = abstractBaseElement.resourceManager;

			// Goes through NodeId, which emits a verbose trace; a null or empty source id becomes
			// string.Empty, so the copy writes an empty nodeId attribute where the original wrote
			// none.
			nodeId = GetClonedString(abstractBaseElement.NodeId);
		}

		[Obsolete]
		public virtual void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
		{
			if (nodeId != null)
			{
				xmlTextWriter.WriteAttributeString(@"fdt:nodeId", nodeId);
			}
		}

		/// <summary>
		/// Only validates the reader; overrides are expected to read their own content.
		/// </summary>
		internal virtual void ReadBaseElements(XmlReader xmlReader)
		{
			if (xmlReader == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlReader", TraceEventType.Error);
				throw new ArgumentNullException("xmlReader");
			}
		}

		internal virtual void WriteBaseAttributes(XmlWriter xmlWriter, bool isInternalUsage)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}
			// Internal output uses a bare nodeId attribute, while external output binds it to the
			// fdt prefix and schema namespace that the reader constructor checks first.
			if (isInternalUsage)
			{
				WriteInternalReadWriteAttributes(xmlWriter);
			}
			else
			{
				WriteExternalReadWriteAttributes(xmlWriter);
			}
		}
		internal virtual void WriteBaseAttributes(XmlWriter xmlWriter)
		{
			WriteBaseAttributes(xmlWriter, false);
		}

		internal virtual void WriteBaseElements(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}
		}
		/// <summary>
		/// Never returns null, because both null and "" map to string.Empty.
		/// </summary>
		internal static string GetClonedString(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				return value.Clone() as string;
			}
			return string.Empty;
		}
		private void WriteInternalReadWriteAttributes(XmlWriter xmlWriter)
		{
			if (nodeId != null)
			{
				xmlWriter.WriteAttributeString(@"nodeId", nodeId);
			}
		}
		private void WriteExternalReadWriteAttributes(XmlWriter xmlWriter)
		{
			if (nodeId != null)
			{
				xmlWriter.WriteAttributeString(@"fdt", @"nodeId", @"x-schema:FDTDataTypesSchema.xml", nodeId);
			}
		}
	}
}
