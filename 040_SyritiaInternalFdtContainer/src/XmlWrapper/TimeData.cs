/*
 * Holds one DateTime and converts it to and from an fdt:TimeData element, whose "time" attribute
 * uses the fixed pattern yyyy-MM-ddTHH:mm:ss. The value can be changed through the property
 * setter. Clone goes through the copy constructor, and WriteInstanceToXml writes the element back.
 */
using System;
using System.Xml;
using Syritia.Fdt.Container;
using readFdt = Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class TimeData : AbstractBaseElement, readFdt.ITimeData, readFdt.IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Only seconds precision survives a write and re-read, because the pattern has no
        /// fractional seconds.
        /// </summary>
        private DateTime time;           // Attribute
        #region --- Properties ---
        /// <summary>
        /// Unlike most sibling wrappers, this value is writable after construction.
        /// </summary>
        public DateTime Time
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Time.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.time;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Time.Set", System.Diagnostics.TraceEventType.Verbose);
                this.time = value;
            }
        }
        #endregion

        public TimeData(System.Resources.ResourceManager resourceManager, string nodeId, System.DateTime time)
            : base(resourceManager, nodeId)
        {
            this.time = time;
        }

        /// <summary>
        /// Parses the "time" attribute of the current element.
        /// </summary>
        public TimeData(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                string s = xmlReader.GetAttribute("time");
                // An absent or empty attribute throws ArgumentNullException. The catch below logs
                // it, and time keeps default(DateTime).
                if (string.IsNullOrEmpty(s))
                    throw new System.ArgumentNullException("time");
                // The string must match the pattern exactly; XmlConvert throws FormatException
                // otherwise, and that exception is not caught here.
                this.time = XmlConvert.ToDateTime(s, "yyyy-MM-ddTHH:mm:ss");
            }
            catch (System.ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
        /// <summary>
        /// Copy Constructor which initializes the class with the value of <code>TimeData</code>.
        /// </summary>
        /// <param name="timeData">a instance of <code>TimeData</code></param>
        public TimeData(TimeData timeData)
            : base(timeData)
        {
            // Rebuilding the value from Ticks keeps the instant, but the new DateTime has Kind
            // Unspecified, whatever the source's Kind was.
            this.time = new System.DateTime(timeData.Time.Ticks);     // struct: no clone necessary
        }
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new TimeData(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // start the root element "TimeData"
            xmlWriter.WriteStartElement("fdt", "TimeData", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);

            // Uses the same pattern as the parser, so fractional seconds and any time zone
            // information are dropped on output.
            xmlWriter.WriteAttributeString("time", XmlConvert.ToString(this.time, "yyyy-MM-ddTHH:mm:ss"));

            // end the root element "TimeData"
            xmlWriter.WriteEndElement();
        }
    }
}
