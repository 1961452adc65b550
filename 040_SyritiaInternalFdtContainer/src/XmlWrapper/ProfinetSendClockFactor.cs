using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a send clock factor instance in the Profinet parameter set.
    /// </summary>
    internal class ProfinetSendClockFactor : AbstractBaseElement, IProfinetSendClockFactor
    {
        // sendClockFactor
        private ushort sendClockFactor;

        /// <summary>
        /// Gets the SendClockFactor.
        /// This attribute is of data type unsigned short.
        /// </summary>
        public ushort SendClockFactor
        {
            get
            {
                return this.sendClockFactor;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetSendClockFactor"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetSendClockFactor(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // The factor is required; when it is missing only a log entry is made and the
                // field stays 0.
                string tempString = xmlReader.GetAttribute("sendClockFactor");
                if (String.IsNullOrEmpty(tempString) == false)
                {
                    // FormatException or OverflowException from bad text reaches the caller
                    // because only ArgumentNullException is caught.
                    this.sendClockFactor = XmlConvert.ToUInt16(tempString);
                }
                else
                {
                    throw new ArgumentNullException("sendClockFactor");
                }
            }
            catch (ArgumentNullException ane)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetSendClockFactor"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="profinetSendClockFactor">The instance to copy.</param>
        public ProfinetSendClockFactor(ProfinetSendClockFactor profinetSendClockFactor)
            : base(profinetSendClockFactor)
        {
            this.sendClockFactor = profinetSendClockFactor.SendClockFactor;
        }
        /// <summary>
        /// Creates a new <see cref="ProfinetSendClockFactor"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetSendClockFactor"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone()
        {
            return new ProfinetSendClockFactor(this);
        }
        /// <summary>
        /// Writes an object to its XML representation.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter"/> to write to.</param>
        /// <exception cref="ArgumentNullException">If presented with a
        /// <c>null</c> writer object the underlying string data the
        /// exception is thrown.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("pnio", "SendClockFactor", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter);
            // The value is always written, so a failed parse is saved as "0" rather than being
            // left out.
            xmlWriter.WriteAttributeString("sendClockFactor", XmlConvert.ToString(this.sendClockFactor));
            xmlWriter.WriteEndElement();
        }
    }
}
