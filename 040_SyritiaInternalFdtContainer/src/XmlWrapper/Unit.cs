/*
 * Holds a unit given either as an enumerator variable or as a channel reference, plus the read and
 * write access flags handled by AbstractBaseReadWriteAccessElement, and maps it to and from an
 * fdt:Unit XML element. UnitEntry records which of the two is current. The value constructors set
 * it from a non-null argument and otherwise to NotInitialized, and each setter switches it to its
 * own kind. WriteInstanceToXml writes only the child named by UnitEntry, and only when that field
 * is non-null.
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
	public class Unit : AbstractBaseReadWriteAccessElement, IUnit, IAbstractBaseElement, ICloneable
	{
		private IEnumeratorVariable enumeratorVariable;
		private IChannelReference channelReference;

		/// <summary>
		/// Chooses which of the two fields is written. The other field may still hold an object
		/// after a setter switches kinds.
		/// </summary>
		private UnitEntry unitEntry;

		public IEnumeratorVariable EnumeratorVariable
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorVariable.Get", TraceEventType.Verbose);

				return enumeratorVariable;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorVariable.Set", TraceEventType.Verbose);

				enumeratorVariable = value;
				// Unlike SubstituteValue, the entry is switched even when value is null. Writing
				// then emits no child because of the null check in WriteInstanceToXml.
				unitEntry = UnitEntry.EnumeratorVariable;
			}
		}
		public IChannelReference ChannelReference
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelReference.Get", TraceEventType.Verbose);

				return channelReference;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelReference.Set", TraceEventType.Verbose);

				channelReference = value;
				unitEntry = UnitEntry.ChannelReference;
			}
		}
		public UnitEntry UnitEntry
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UnitEntry.Get", TraceEventType.Verbose);

				return unitEntry;
			}
		}


		public Unit(ResourceManager resourceManager, string nodeId, bool readAccess, bool writeAccess, IEnumeratorVariable enumeratorVariable)
			: base(resourceManager, nodeId, readAccess, writeAccess)
		{
			this.enumeratorVariable = enumeratorVariable;
			// A null argument is allowed and leaves the unit NotInitialized instead of throwing.
			if (null != this.enumeratorVariable)
			{
				unitEntry = UnitEntry.EnumeratorVariable;
			}
			else
			{
				unitEntry = UnitEntry.NotInitialized;
			}
		}

		public Unit(ResourceManager resourceManager, string nodeId, bool readAccess, bool writeAccess, IChannelReference channelReference)
			: base(resourceManager, nodeId, readAccess, writeAccess)
		{
			this.channelReference = channelReference;
			if (null != this.channelReference)
			{
				unitEntry = UnitEntry.ChannelReference;
			}
			else
			{
				unitEntry = UnitEntry.NotInitialized;
			}
		}

		/// <summary>
		/// Builds a unit with neither child. It stays NotInitialized until a setter is called.
		/// </summary>
		public Unit(ResourceManager resourceManager, string nodeId)
			: base(resourceManager, nodeId)
		{
			unitEntry = UnitEntry.NotInitialized;
		}

		public Unit(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{

			XmlReader childXmlReader = xmlReader.ReadSubtree();

			while (childXmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					switch (xmlReader.Name)
					{
						case @"fdt:EnumeratorVariable":
							enumeratorVariable = new EnumeratorVariable(resourceManager, xmlReader);
							unitEntry = UnitEntry.EnumeratorVariable;
							break;

						case @"fdt:ChannelReference":
							channelReference = new ChannelReference(resourceManager, xmlReader);
							unitEntry = UnitEntry.ChannelReference;
							break;
					}
				}
			}

			childXmlReader.Close();

			// Having both children is rejected, reported as ArgumentNullException with the name
			// VariableError. Having neither child is accepted.
			if (enumeratorVariable != null && channelReference != null)
			{
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "VariableError", TraceEventType.Error);
				throw new ArgumentNullException("VariableError");
			}

		}

		public Unit(Unit unit)
			: base(unit)
		{
			if (null != unit.EnumeratorVariable)
			{
				enumeratorVariable = unit.EnumeratorVariable.Clone() as IEnumeratorVariable;
			}
			if (null != unit.ChannelReference)
			{
				channelReference = unit.ChannelReference.Clone() as IChannelReference;
			}
			// The entry is copied unchanged, so a NotInitialized source gives a NotInitialized
			// clone with no children.
			unitEntry = unit.UnitEntry;
		}

		public override object Clone()
		{
			return new Unit(this);
		}


		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{

			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement(@"fdt", @"Unit", @"x-schema:FDTDataTypesSchema.xml");

			base.WriteBaseAttributes(xmlWriter, true);

			// NotInitialized, or an entry whose field is null, writes the start and end tags with
			// only the base attributes.
			switch (unitEntry)
			{
				case UnitEntry.EnumeratorVariable:

					if (null != enumeratorVariable)
					{
						enumeratorVariable.WriteInstanceToXml(xmlWriter);
					}

					break;

				case UnitEntry.ChannelReference:

					if (null != channelReference)
					{
						channelReference.WriteInstanceToXml(xmlWriter);
					}

					break;
			}

			xmlWriter.WriteEndElement();
		}


	}
}
