using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// XmlWrapper for the FDT BoolValue tag.
    /// </summary>
    [Serializable]
    public class BoolValue : AbstractBaseElement, IBoolValue
    {
        /// <summary>
        /// Null means the attribute is absent or unreadable, which is distinct from false.
        /// </summary>
        private bool? boolValueValue;

        /// <summary>
        /// BoolValue value property.
        /// </summary>
        public Nullable<bool> BoolValueValue
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Value.Get", TraceEventType.Verbose);
                return this.boolValueValue;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Value.Set", TraceEventType.Verbose);
                this.boolValueValue = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="value">BoolValue value.</param>
        public BoolValue(ResourceManager resourceManager, string nodeId, bool? value)
            : base(resourceManager, nodeId)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "BoolValue.BoolValue", TraceEventType.Verbose);
            this.boolValueValue = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        public BoolValue(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="xmlReader">XmlReader set in the correct position. XmlReader.NodeType should be XmlNodeType.Element.</param>
        public BoolValue(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            string attribute = xmlReader.GetAttribute("boolValue");
            // A missing or empty attribute leaves the value null instead of raising an error.
            if (attribute != null && attribute.Length > 0)
            {
                try
                {
                    // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case
                    // and surrounding whitespace; "1" or "yes" throw FormatException.
                    boolValueValue = Convert.ToBoolean(attribute);
                }
                catch (InvalidCastException ice)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "InvalidCastException.BoolValue", ice.Message, TraceEventType.Error);
                }
                catch (FormatException fe)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "InvalidCastException.BoolValue", fe.Message, TraceEventType.Error);
                }
            }
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="boolValue">BoolValue</param>
        public BoolValue(BoolValue boolValue) : base(boolValue)
        {
            this.boolValueValue = boolValue.BoolValueValue;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>New instance cloned from the current instance.</returns>
        public override object Clone()
        {
            return new BoolValue(this);
        }

        /// <summary>
        /// Writes instance to xml.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "BoolValue", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			if (boolValueValue != null)
			{
				// Nullable ToString yields "True" or "False", which the reader above can parse
				// back.
				xmlWriter.WriteAttributeString("boolValue", boolValueValue.ToString());
			}
			xmlWriter.WriteEndElement();
		}
    }
}
