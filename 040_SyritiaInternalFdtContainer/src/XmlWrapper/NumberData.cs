using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Globalization;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// A NumberData holds a number
	/// <ul>
	/// <li>Number: the number</li>
	///	</ul>
	/// </summary>
	[Serializable()]
	public class NumberData : AbstractBaseElement, INumberData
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
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Number.Set", System.Diagnostics.TraceEventType.Verbose);
				this.number = value;
			}
		}

		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="number">the number</param>
		public NumberData(ResourceManager resourceManager, string nodeId, double number): 
			base(resourceManager, nodeId)
		{
			this.number = number;
		}
		/// <summary>
		/// Constructor with given XmlReader and node NumberData
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="xmlReader">the XmlReader</param>
		public NumberData(ResourceManager resourceManager, XmlReader xmlReader): 
			base(resourceManager, xmlReader)
		{
			try
			{
				string attribute = xmlReader.GetAttribute("number");
				// Empty and missing attributes are both treated as absent; they are logged and
				// leave Number at 0.
				if(string.IsNullOrEmpty(attribute))
				{
                    throw new ArgumentNullException("number");
				}
                // The invariant culture matches the invariant-culture formatting in
                // WriteInstanceToXml so values round-trip, e.g. 2.5 is written and read back as
                // "2.5".
                this.number = Convert.ToDouble(attribute, CultureInfo.InvariantCulture);
			}
			catch(ArgumentNullException e)
			{
				// Parse errors are swallowed after logging; the instance is still created, with
				// Number 0.
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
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
		/// Constructor with given NumberData object (cloned)
		/// </summary>
		/// <param name="numberData">the NumberData instance</param>
		public NumberData(NumberData numberData): base(numberData)
		{
			this.number = numberData.Number;
		}

		#region ICloneable Members

		/// <summary>
		/// This method is used to clone an instance of NumberData
		/// </summary>
		/// <returns>
		/// a clone of NumberData
		/// </returns>
		public override object Clone()
		{
			return new NumberData(this);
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
			xmlWriter.WriteStartElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
			base.WriteBaseAttributes(xmlWriter, true);
			xmlWriter.WriteAttributeString("number", this.number.ToString(CultureInfo.InvariantCulture));
			xmlWriter.WriteEndElement();
		}
	}
}
