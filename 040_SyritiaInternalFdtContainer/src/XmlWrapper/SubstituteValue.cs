/*
 * Holds a substitute value that is either a substitute type or a variant, with
 * SubstituteValueEntry recording which one is current, and maps it to and from an
 * fdt:SubstituteValue XML element. The value constructors require their one argument. The XML
 * constructor takes whichever child it finds and rejects input that holds both. Setters switch the
 * entry to the kind just set, and WriteInstanceToXml writes only the child named by the entry.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using TraceWrapper = Syritia.Fdt.Container.TraceWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable]
	public class SubstituteValue : AbstractBaseElement, ISubstituteValue, IAbstractBaseElement, ICloneable
	{
		private ISubstituteType substituteType;
		private IVariant variant;

		/// <summary>
		/// Selects which of the two fields WriteInstanceToXml writes. The other field may still
		/// hold an object, as after setting Variant on an instance built from a substitute type.
		/// </summary>
		private SubstituteValueEntry substituteValueEntry;

		public ISubstituteType SubstituteType
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubstituteType.Get", TraceEventType.Verbose);

				return substituteType;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubstituteType.Set", TraceEventType.Verbose);

				substituteType = value;
				// Assigning null clears the field but does not change the entry.
				if (null != substituteType)
				{
					substituteValueEntry = SubstituteValueEntry.SubstituteType;
				}
			}
		}
		public IVariant Variant
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Variant.Get", TraceEventType.Verbose);

				return variant;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Variant.Set", TraceEventType.Verbose);

				variant = value;
				if (null != variant)
				{
					substituteValueEntry = SubstituteValueEntry.Variant;
				}
			}
		}
		public SubstituteValueEntry SubstituteValueEntry
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubstituteValueEntry.Get", TraceEventType.Verbose);

				return substituteValueEntry;
			}
		}


		public SubstituteValue(ResourceManager resourceManager, string nodeId, ISubstituteType substituteType)
			: base(resourceManager, nodeId)
		{

			this.substituteType = substituteType;
			if (null == this.substituteType)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubstituteType", TraceEventType.Error);
				throw new ArgumentNullException("substituteType");
			}

			substituteValueEntry = SubstituteValueEntry.SubstituteType;
		}

		public SubstituteValue(ResourceManager resourceManager, string nodeId, IVariant variant)
			: base(resourceManager, nodeId)
		{
			this.variant = variant;
			if (null == this.variant)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubstituteType", TraceEventType.Error);
				throw new ArgumentNullException("variant");
			}
			substituteValueEntry = SubstituteValueEntry.Variant;
		}

		public SubstituteValue(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// Counts how many of the two children were found; zero is accepted, more than one is
			// not.
			int nrOfVariables = 0;

			XmlReader childXmlReader = xmlReader.ReadSubtree();

			while (childXmlReader.Read())
			{
				// xmlReader moves with the subtree reader, so its NodeType and Name describe the
				// node just read.
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					switch (xmlReader.Name)
					{
						// When both kinds appear, the entry ends on whichever came last, but the
						// count check below rejects that case.
						case @"fdt:SubstituteType":
                            substituteType = new SubstituteType(this.resourceManager, xmlReader);
							substituteValueEntry = SubstituteValueEntry.SubstituteType;
							break;

						case @"fdt:Variant":
                            variant = new Variant(this.resourceManager, xmlReader);
							substituteValueEntry = SubstituteValueEntry.Variant;
							break;
					}
				}
			}

			childXmlReader.Close();

			if (null != substituteType)
			{
				nrOfVariables++;
			}
			if (null != variant)
			{
				nrOfVariables++;
			}

			// Example: a SubstituteType and a Variant child give nrOfVariables 2 and an
			// ArgumentException, while a single Variant child gives 1 and passes.
			if (nrOfVariables > 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ToManyVariablesIntialized", TraceEventType.Error);
				throw new ArgumentException();
			}
		}

		public SubstituteValue(SubstituteValue substituteValue)
			: base(substituteValue)
		{
			if (null != substituteValue.SubstituteType)
			{
				substituteType = substituteValue.SubstituteType.Clone() as ISubstituteType;
			}
			if (null != substituteValue.Variant)
			{
				variant = substituteValue.Variant.Clone() as IVariant;
			}
			// The entry is copied as is, so the clone writes the same child as the source.
			substituteValueEntry = substituteValue.SubstituteValueEntry;
		}

		public override object Clone()
		{
			return new SubstituteValue(this);
		}


		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{

			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement(@"fdt", @"SubstituteValue", @"x-schema:FDTDataTypesSchema.xml");

			base.WriteBaseAttributes(xmlWriter, true);

			// An entry matching neither case writes an element with only the base attributes.
			switch (substituteValueEntry)
			{
				case SubstituteValueEntry.SubstituteType:
					substituteType.WriteInstanceToXml(xmlWriter);
					break;

				case SubstituteValueEntry.Variant:
					variant.WriteInstanceToXml(xmlWriter);
					break;
			}

			xmlWriter.WriteEndElement();
		}


	}
}
