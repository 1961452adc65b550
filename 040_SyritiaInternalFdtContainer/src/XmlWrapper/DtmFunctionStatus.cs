using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// <see cref="XmlWrapper.DtmFunctionStatus">DtmFunctionStatus</see> is a class that contains Status element needed to describe a function.
    /// </summary>
    [Serializable()]
    public class DtmFunctionStatus : AbstractBaseStatus, IDtmFunctionStatus
    {
        /// <summary>
        /// Both flags are fixed at construction; there are no setters.
        /// </summary>
        private bool toggle;
        private bool isChecked;
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmFunctionStatus.Toggle">Toggle</see> attribute.
        /// </summary>
        public bool Toggle
        {
            get { return this.toggle; }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmFunctionStatus.Checked">Checked</see> flag.
        /// </summary>
        public bool Checked
        {
            get { return this.isChecked; }
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmFunctionStatus">DtmFunctionStatus</see> class.
        /// </summary>
        public DtmFunctionStatus(ResourceManager resourceManager,
                                 string nodeId,
                                 bool toggle,
                                 bool isChecked,
                                 bool enabled,
                                 bool hidden,
                                 bool separator)
            : base(resourceManager, nodeId, enabled, hidden, separator)
        {
            this.toggle = toggle;
            this.isChecked = isChecked;
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmFunctionStatus">DtmFunctionStatus</see> class.
        /// </summary>
        public DtmFunctionStatus(ResourceManager resourceManager,
                                 XmlReader xmlReader) : base(resourceManager, xmlReader)
        {
            // Take the toggle
            toggle = XmlConvert.ToBoolean(xmlReader.GetAttribute("toggle"));

            // Take the checked
            isChecked = XmlConvert.ToBoolean(xmlReader.GetAttribute("checked"));
        }

        /// <summary>
        /// Makes a copy of the <see cref="XmlWrapper.DtmFunctionStatus">DtmFunctionStatus</see> object.
        /// </summary>
        public DtmFunctionStatus(DtmFunctionStatus dtmFunctionStatus)
            : base(dtmFunctionStatus)
        {
            toggle = dtmFunctionStatus.Toggle;
            isChecked = dtmFunctionStatus.Checked;
        }

        /// <summary>
        /// Clone the current instance..
        /// </summary>
        public override object Clone()
        {
            return new DtmFunctionStatus(this);
        }

        /// <summary>
        /// Write the instance attributes.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Validate parameter
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Write the start element
            xmlWriter.WriteStartElement("Status");

            // Write the base attributes
            base.WriteBaseAttributes(xmlWriter);

            // Write the toogle
            xmlWriter.WriteAttributeString("toggle", XmlConvert.ToString(toggle));

            // Write the checked
            xmlWriter.WriteAttributeString("checked", XmlConvert.ToString(isChecked));

            // Write the enabled
            xmlWriter.WriteAttributeString("enabled", XmlConvert.ToString(Enabled));

            // Write the hidden
            xmlWriter.WriteAttributeString("hidden", XmlConvert.ToString(Hidden));

            // Write the separator
            xmlWriter.WriteAttributeString("separator", XmlConvert.ToString(Separator));

            // Write end element
            xmlWriter.WriteEndElement();
        }
    }
}
