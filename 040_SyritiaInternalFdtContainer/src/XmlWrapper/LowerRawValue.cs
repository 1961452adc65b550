using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Globalization;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// A LowerRawValue is defined as 
	/// number: the raw value of the LowerRanges value.
	/// <br></br>
	/// Note: the access to the values is READ-ONLY !
	/// </summary>
	[Serializable()]
	public class LowerRawValue : AbstractBaseElement, ILowerRawValue
	{
		private double number;

		/// <summary>
		/// Returns the Number.
		/// </summary>
		/// <returns>
		/// the Number
		/// </returns>
		public double Number
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Number.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.number;
			}
		}

		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="number">the raw value of the LowerRanges value.</param>
		public LowerRawValue(ResourceManager resourceManager, string nodeId, double number): 
			base(resourceManager, nodeId)
		{
			TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "LowerRawValue.LowerRawValue", System.Diagnostics.TraceEventType.Verbose);
			this.number = number;
		}

		/// <summary>
		/// Constructor with given XmlReader and node LowerRawValue
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="xmlReader">the XmlReader</param>
		public LowerRawValue(ResourceManager resourceManager, XmlReader xmlReader): 
			base(resourceManager, xmlReader)
		{
			try
			{
				string attribute = xmlReader.GetAttribute("number");
				// A missing or empty attribute is turned into ArgumentNullException so that it
				// goes through the same catch-and-log path as parse failures; the number then
				// stays 0.
				if(string.IsNullOrEmpty(attribute))
				{
                    throw new ArgumentNullException("number");
				}
                // The invariant culture keeps "1.5" parsing as one and a half on machines whose
                // decimal separator is a comma; writing uses the same culture so the text
                // round-trips.
                this.number = Convert.ToDouble(attribute, CultureInfo.InvariantCulture);
			}
			catch(ArgumentNullException e)
			{
				// Parse failures are only logged, never rethrown, so a bad number yields an
				// instance with Number 0 instead of an exception.
				TraceWrapper.WriteMessageToLog(traceSource, null,"ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
			}
			catch(FormatException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "FormatException", e.Message, System.Diagnostics.TraceEventType.Error);
			}
			catch(OverflowException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "OverflowException", e.Message, System.Diagnostics.TraceEventType.Error);
			}
		}
		/// <summary>
		/// Constructor with given LowerRawValue object (cloned)
		/// </summary>
		/// <param name="lowerRawValue">the LowerRawValue instance</param>
		public LowerRawValue(LowerRawValue lowerRawValue): base(lowerRawValue)
		{
			this.number = lowerRawValue.Number;
		}

		#region ICloneable Members

		/// <summary>
		/// This method is used to clone an instance of LowerRawValue
		/// </summary>
		/// <returns>
		/// a clone of LowerRawValue
		/// </returns>
		public override object Clone()
		{
			return new LowerRawValue(this);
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
			xmlWriter.WriteStartElement("fdt", "LowerRawValue", "x-schema:FDTDataTypesSchema.xml");
			base.WriteBaseAttributes(xmlWriter, true);
			// The invariant culture keeps the output readable by the invariant-culture parse in
			// the XmlReader constructor.
			xmlWriter.WriteAttributeString("number", this.number.ToString(CultureInfo.InvariantCulture));
			xmlWriter.WriteEndElement();
		}
	}
}
