using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a reduction ratio instance in the Profinet parameter set.
    /// </summary>
    internal class ProfinetReductionRatio : AbstractBaseElement, IProfinetReductionRatio
    {
        // reductionRatio
        private ushort reductionRatio;
        
        /// <summary>
        /// Gets the ReductionRatio. Non-optional attribute.
        /// This attribute is of data type unsigned short.
        /// </summary>
        public ushort ReductionRatio
        {
            get
            {
                return this.reductionRatio;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetReductionRatio"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetReductionRatio (ResourceManager resourceManager, XmlReader xmlReader)
            : base (resourceManager, xmlReader)
        {
            try
            {
                // The ratio is required; when it is missing the field keeps 0, which is then
                // written back as "0".
                string tempString = xmlReader.GetAttribute("reductionRatio");
                if (String.IsNullOrEmpty(tempString) == false)
                {
                    // Text outside 0..65535 or not a number throws an exception that is not caught
                    // here.
                    this.reductionRatio = XmlConvert.ToUInt16(tempString);
                }
                else
                {
                    throw new ArgumentNullException("reductionRatio");                    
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
        /// Initializes a new instance of the <see cref="ProfinetReductionRatio"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="profinetReductionRatio">The instance to copy.</param>
        public ProfinetReductionRatio (ProfinetReductionRatio profinetReductionRatio)
            : base (profinetReductionRatio)
        {
            this.reductionRatio = profinetReductionRatio.ReductionRatio;
        }
        /// <summary>
        /// Creates a new <see cref="ProfinetReductionRatio"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetReductionRatio"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone ()
        {
            return new ProfinetReductionRatio(this);
        }
        /// <summary>
        /// Writes an object to its XML representation.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter"/> to write to.</param>
        /// <exception cref="ArgumentNullException">If presented with a
        /// <c>null</c> writer object the underlying string data the
        /// exception is thrown.</exception>
        public override void WriteInstanceToXml (XmlWriter xmlWriter)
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

            xmlWriter.WriteStartElement("pnio", "ReductionRatio", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter);
            // The value is written even when parsing failed, so a missing ratio comes out as "0".
            xmlWriter.WriteAttributeString("reductionRatio", XmlConvert.ToString(this.reductionRatio));
            xmlWriter.WriteEndElement();
        }
    }
}
