/*
 * Base element that adds optional read and write access flags and moves them to and from XML. Each
 * flag is a nullable bool, and a null flag produces no attribute at all. The flags come from
 * constructor arguments, from defaults, from XML attributes or from another instance.
 * WriteBaseAttributes appends them after the base attributes, either unqualified or with the fdt
 * prefix.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable()]
	public  abstract class AbstractBaseReadWriteAccessElement : AbstractBaseElement, IAbstractBaseReadWriteAccessElement
	{
		/// <summary>
		/// Null means unset. The XML constructor leaves a flag null when neither attribute form is
		/// present.
		/// </summary>
		private bool? readAccess = null;
		private bool? writeAccess = null;

		public bool? ReadAccess
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ReadAccess.Get", TraceEventType.Verbose);
				return readAccess;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ReadAccess.Set", TraceEventType.Verbose);
				readAccess = value;
			}
		}

		public bool? WriteAccess
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.WriteAccess.Get", TraceEventType.Verbose);
				return writeAccess;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.WriteAccess.Set", TraceEventType.Verbose);
				writeAccess = value;
			}
		}

		protected AbstractBaseReadWriteAccessElement(ResourceManager resourceManager, string nodeId, bool readAccess, bool writeAccess) : base(resourceManager,nodeId)
		{
			this.readAccess  = readAccess;
			this.writeAccess = writeAccess;			
		}

		/// <summary>
		/// Without explicit flags, the element defaults to readable and not writable.
		/// </summary>
		protected AbstractBaseReadWriteAccessElement(ResourceManager resourceManager, string nodeId) : base(resourceManager, nodeId)
		{
			readAccess  = true;
			writeAccess = false;
		}

		protected AbstractBaseReadWriteAccessElement(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager,xmlReader)
		{
			string help;
			
			// The attribute is parsed as an unsigned number and any non-zero value counts as true.
			// For example, "1" gives true and "0" gives false. A non-numeric value makes
			// Convert.ToUInt32 throw.
			help = xmlReader.GetAttribute("readAccess", "x-schema:FDTDataTypesSchema.xml");
			if ((help != null) &&(help.Length > 0))
				readAccess = Convert.ToBoolean(Convert.ToBoolean(Convert.ToUInt32(help)));
			help = xmlReader.GetAttribute("writeAccess", "x-schema:FDTDataTypesSchema.xml");
			if ((help != null) &&(help.Length > 0))
				writeAccess = Convert.ToBoolean(Convert.ToBoolean(Convert.ToUInt32(help)));
			
			// für evtl Kompatibilität
			help = xmlReader.GetAttribute("readAccess");
			// The unqualified attributes are read after the schema-qualified ones. When an element
			// carries both forms, the unqualified value wins.
			if ((help != null) &&(help.Length > 0))
				readAccess = Convert.ToBoolean(Convert.ToBoolean(Convert.ToUInt32(help)));
			help = xmlReader.GetAttribute("writeAccess");
			if ((help != null) &&(help.Length > 0))
				writeAccess = Convert.ToBoolean(Convert.ToBoolean(Convert.ToUInt32(help)));

		}

		protected AbstractBaseReadWriteAccessElement(AbstractBaseReadWriteAccessElement abstractBaseReadWriteAccessElement) : base(abstractBaseReadWriteAccessElement)
		{
			readAccess  = abstractBaseReadWriteAccessElement.readAccess;
			writeAccess = abstractBaseReadWriteAccessElement.writeAccess;
		}

		/// <summary>
		/// Internal usage writes plain readAccess and writeAccess attributes. Otherwise they get
		/// the fdt prefix and the FDTDataTypesSchema namespace. Base attributes come first, and all
		/// of them must be written while the caller's start element is still open.
		/// </summary>
		internal override void WriteBaseAttributes(XmlWriter xmlWriter, bool isInternalUsage)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}
			base.WriteBaseAttributes(xmlWriter, isInternalUsage);

			if (isInternalUsage)
			{
				WriteInternalReadWriteAttributes(xmlWriter);
			}
			else
			{
				WriteExternalReadWriteAttributes(xmlWriter);
			}
		}

		/// <summary>
		/// The one-argument overload always uses the external, namespace-qualified form.
		/// </summary>
		internal override void WriteBaseAttributes(XmlWriter xmlWriter)
		{
			WriteBaseAttributes(xmlWriter, false);
		}

		private void WriteInternalReadWriteAttributes(XmlWriter xmlWriter)
		{
			// Convert.ToUInt32 on the boxed flag gives 1 for true and 0 for false. The written
			// value therefore reads back unchanged through the XML constructor.
			if (readAccess.HasValue)
			{
				xmlWriter.WriteAttributeString("readAccess", (Convert.ToUInt32(readAccess)).ToString());
			}
			if (writeAccess.HasValue)
			{
				xmlWriter.WriteAttributeString("writeAccess", (Convert.ToUInt32(writeAccess)).ToString());
			}

		}

		private void WriteExternalReadWriteAttributes(XmlWriter xmlWriter)
		{
			if (readAccess.HasValue)
			{
				xmlWriter.WriteAttributeString("fdt", "readAccess", "x-schema:FDTDataTypesSchema.xml", (Convert.ToUInt32(readAccess)).ToString());
			}
			if (writeAccess.HasValue)
			{
				xmlWriter.WriteAttributeString("fdt", "writeAccess", "x-schema:FDTDataTypesSchema.xml", (Convert.ToUInt32(writeAccess)).ToString());
			}
		}
	}
}
