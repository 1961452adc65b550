using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// A Range is an UnionDataType, defined as lowerRange, upperRange and unit.
	/// </summary>
	[Serializable()]
	public class Range : AbstractBaseElement, IRange
	{
		private ILowerRange	lowerRange;
		private IUpperRange	upperRange;
		private IUnit		unit;
		private ILowerRawValue	lowerRawValue;
		private IUpperRawValue	upperRawValue;

		/// <summary>
		/// Returns LowerRange.
		/// </summary>
		/// <returns>
		/// the LowerRange
		/// </returns>
		public ILowerRange LowerRange
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.LowerRange.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.lowerRange;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.LowerRange.Set", System.Diagnostics.TraceEventType.Verbose);
				this.lowerRange = value;
			}
		}

		/// <summary>
		/// Returns UpperRange.
		/// </summary>
		/// <returns>
		/// the UpperRange
		/// </returns>
		public IUpperRange UpperRange
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UpperRange.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.upperRange;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UpperRange.Set", System.Diagnostics.TraceEventType.Verbose);
				this.upperRange = value;
			}
		}

		/// <summary>
		/// Returns Unit.
		/// </summary>
		/// <returns>
		/// the Unit
		/// </returns>
		public IUnit Unit
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Unit.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.unit;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Unit.Set", System.Diagnostics.TraceEventType.Verbose);
				this.unit = value;
			}
		}

		/// <summary>
		/// Returns LowerRawValue.
		/// </summary>
		/// <returns>
		/// the LowerRawValue
		/// </returns>
		public ILowerRawValue LowerRawValue
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.LowerRawValue.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.lowerRawValue;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.LowerRawValue.Set", System.Diagnostics.TraceEventType.Verbose);
				this.lowerRawValue = value;
			}
		}

		/// <summary>
		/// Returns UpperRawValue.
		/// </summary>
		/// <returns>
		/// the UpperRawValue
		/// </returns>
		public IUpperRawValue UpperRawValue
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UpperRawValue.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.upperRawValue;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UpperRawValue.Set", System.Diagnostics.TraceEventType.Verbose);
				this.upperRawValue = value;
			}
		}

		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="lowerRange">the LowerRange</param>
		/// <param name="upperRange">the UpperRange</param>
		/// <param name="lowerRawValue">the LowerRawValue</param>
		/// <param name="upperRawValue">the UpperRawValue</param>
		/// <param name="unit">the Unit</param>
		public Range(ResourceManager resourceManager, string nodeId, 
			ILowerRange lowerRange, IUpperRange upperRange, 
			IUnit unit, ILowerRawValue lowerRawValue, IUpperRawValue upperRawValue): 
			base(resourceManager, nodeId)
		{
			this.lowerRange = lowerRange;
			// The fields are assigned before the check, but since the constructor throws, no
			// half-built Range escapes; unit and both raw values may stay null.
			if (this.lowerRange == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.LowerRange",System.Diagnostics.TraceEventType.Error);
				throw new System.ArgumentNullException("lowerRange");
			}
			this.upperRange = upperRange;
			if (this.upperRange == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.UpperRange",System.Diagnostics.TraceEventType.Error);
				throw new System.ArgumentNullException("upperRange");
			}
			this.unit = unit;
			this.lowerRawValue = lowerRawValue;
			this.upperRawValue = upperRawValue;
		}
		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="lowerRange">the LowerRange</param>
		/// <param name="upperRange">the UpperRange</param>
		public Range(ResourceManager resourceManager, string nodeId, ILowerRange lowerRange, 
			IUpperRange upperRange): this(resourceManager, nodeId, lowerRange, upperRange, null, null, null)
		{
		}

		/// <summary>
		/// Constructor with given XmlReader, node Range is set
		/// and with its subnodes (lower/upperRange, lower/upperRawValue,unit)
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="xmlReader">the XmlReader</param>
		public Range(ResourceManager resourceManager, XmlReader xmlReader): 
			base(resourceManager, xmlReader)
		{
			// The subtree reader confines the loop to this Range element; the outer reader stays
			// positioned on the same nodes and is used for the checks and child constructors
			// below.
			XmlReader subXmlReader = xmlReader.ReadSubtree(); // lowerUpperRange element has subelements
			while(subXmlReader.Read())
			{
				//is the element an element?
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					// Names are matched with the fdt prefix exactly, so the same elements under
					// another prefix are skipped; if a child appears twice, the last one wins.
					switch(xmlReader.Name)
					{
						case "fdt:LowerRange" :
							// subnode of the range
							this.lowerRange = new LowerRange(this.resourceManager, xmlReader);
							break;
						case "fdt:UpperRange" :
							// subnode of the range
							this.upperRange = new UpperRange(this.resourceManager, xmlReader);
							break;
						case "fdt:Unit" :
							// subnode of the range
							this.unit = new Unit(this.resourceManager, xmlReader);
							break;
						case "fdt:LowerRawValue" :
							// subnode of the range
							this.lowerRawValue = new LowerRawValue(this.resourceManager, xmlReader);
							break;
						case "fdt:UpperRawValue" :
							// subnode of the range
							this.upperRawValue = new UpperRawValue(this.resourceManager, xmlReader);
							break;
					}
				}
			}
			// Closing the subtree reader moves the outer reader to the end of the Range element,
			// so the caller continues after it.
			subXmlReader.Close();
			// A Range needs both bounds; the exception is thrown after the whole subtree has been
			// consumed.
			if (this.lowerRange == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "LowerRange",System.Diagnostics.TraceEventType.Error);
				throw new System.ArgumentNullException("lowerRange");
			}
			if (this.upperRange == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "UpperRange",System.Diagnostics.TraceEventType.Error);
				throw new System.ArgumentNullException("upperRange");
			}
		}
		/// <summary>
		/// Constructor with given Range object (cloned)
		/// </summary>
		/// <param name="range">the Range instance</param>
		public Range(Range range): base(range)
		{
			// Both bounds are assumed non-null, as every constructor enforces; the optional parts
			// are cloned only when present and otherwise stay null.
			this.lowerRange = range.LowerRange.Clone() as ILowerRange;
			this.upperRange = range.UpperRange.Clone() as IUpperRange;
			if (range.Unit != null)
			{
				this.unit = range.Unit.Clone() as IUnit;
			}
			if (range.LowerRawValue != null)
			{
				this.lowerRawValue = range.LowerRawValue.Clone() as ILowerRawValue;
			}
			if (range.UpperRawValue != null)
			{
				this.upperRawValue = range.UpperRawValue.Clone() as IUpperRawValue;
			}
		}

		#region ICloneable Members

		/// <summary>
		/// This method is used to clone an instance of Range
		/// </summary>
		/// <returns>
		/// a clone of Range
		/// </returns>
		public override object Clone()
		{
			return new Range(this);
		}

		#endregion

		/// <summary>
		/// Writes the instance as nested xml into the given XmlWriter
		/// </summary>
		/// <param name="xmlWriter">the XmlWriter</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if(xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter",System.Diagnostics.TraceEventType.Error);
				throw new System.ArgumentNullException("xmlWriter");
			}
			xmlWriter.WriteStartElement("fdt", "Range", "x-schema:FDTDataTypesSchema.xml");
			base.WriteBaseAttributes(xmlWriter, true);

			// Children are written in a fixed order, bounds first and optional parts after; the
			// reader does not depend on that order.
			this.lowerRange.WriteInstanceToXml(xmlWriter);
			this.upperRange.WriteInstanceToXml(xmlWriter);
			if (this.unit != null)
			{
				this.unit.WriteInstanceToXml(xmlWriter);
			}
			if (this.lowerRawValue != null)
			{
				this.lowerRawValue.WriteInstanceToXml(xmlWriter);
			}
			if (this.upperRawValue != null)
			{
				this.upperRawValue.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
	}
}
