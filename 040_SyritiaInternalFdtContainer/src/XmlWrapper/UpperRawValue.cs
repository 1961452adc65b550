/*
 * Holds a single double and converts it to and from an fdt:UpperRawValue element, whose "number"
 * attribute is always read and written with the invariant culture. Parse failures in the XML
 * constructor are logged, not thrown, so a bad attribute produces an instance with number 0. The
 * value cannot be changed after construction, and Clone goes through the copy constructor.
 */
using System;
using System.Xml;
using Syritia.Fdt.Container;
using readFdt = Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class UpperRawValue : AbstractBaseElement, readFdt.IUpperRawValue, readFdt.IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Stays 0 when the XML constructor cannot read or parse the attribute.
        /// </summary>
        private double number;                // Attribute
        #region --- Properties ---
        public double Number
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Number.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.number;
            }
        }
        #endregion

        public UpperRawValue(System.Resources.ResourceManager resourceManager, string nodeId, double number)
            : base(resourceManager, nodeId)
        {
            // Traces construction. No validation is done, so NaN or infinity are stored as given.
            TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, this.resourceManager, "UpperRawValue.UpperRawValue", System.Diagnostics.TraceEventType.Verbose);

            this.number = number;
        }

        public UpperRawValue(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // An absent or empty attribute throws ArgumentNullException. The catch below logs
                // it, and number stays 0.
                string s = xmlReader.GetAttribute("number");
                if (string.IsNullOrEmpty(s))
                    throw new System.ArgumentNullException("number");
                // Parsing with the invariant culture means "1.5" gives 1.5, even when the current
                // culture uses a comma as its decimal separator. Text that is not a number raises
                // FormatException, and a value beyond the double range may raise
                // OverflowException; both are logged below.
                this.number = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (System.ArgumentNullException ane)
            {
                // None of the three handlers rethrows, so construction always completes. They log
                // with a null resource manager.
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
            catch (System.FormatException fe)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "FormatException", fe.Message, System.Diagnostics.TraceEventType.Error);
            }
            catch (System.OverflowException oe)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "OverflowException", oe.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
        /// <summary>
        /// Copy Constructor which initializes the class with the value of <code>UpperRawValue</code>.
        /// </summary>
        /// <param name="upperRawValue">a instance of <code>UpperRawValue</code></param>
        public UpperRawValue(UpperRawValue upperRawValue)
            : base(upperRawValue)
        {
            // A double is a value type, so assigning it copies it.
            this.number = upperRawValue.Number;           // double: no clone necessary
        }
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new UpperRawValue(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // start the root element "UpperRawValue"
            xmlWriter.WriteStartElement("fdt", "UpperRawValue", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            // The invariant culture keeps "." as the decimal separator, so the output parses back
            // through the XML constructor regardless of the thread culture.
            xmlWriter.WriteAttributeString("number", this.number.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // end the root element "UpperRawValue"
            xmlWriter.WriteEndElement();
        }
    }
}
