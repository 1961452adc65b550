using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a record param data instance in the Profinet parameter set.
    /// </summary>
    [Serializable]
    public class ProfinetRecordParamData : AbstractBaseElement, IProfinetRecordParamData
    {
        // Index
        private ushort index;
        // RecordData
        private string recordData;
        private string name;
      
        /// <summary>
        /// Gets the Index. Non-optional attribute.
        /// This attribute is of data type unsigned short.
        /// </summary>
        public ushort Index
        {
            get
            {
                return this.index;
            }
        }
		
        /// <summary>
        /// Gets or sets the RecordData. Non-optional attribute.
        /// This attribute is of data type hexBinary.
        /// </summary>
        public string RecordData
        {
            get
            {
                return this.recordData;
            }
            set
            {
                this.recordData = value;
            }
        }

        /// <summary>
        /// Get the name of the RecordParamData element.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetRecordParamData"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetRecordParamData (ResourceManager resourceManager, XmlReader xmlReader)
            : base (resourceManager, xmlReader)
        {
            try
            {
                string tempString = xmlReader.GetAttribute("index");
                if (string.IsNullOrEmpty(tempString))
                    throw new ArgumentNullException("index");
                // FormatException or OverflowException from a bad index is not caught here.
                this.index = XmlConvert.ToUInt16(tempString);

                // recordData is kept as raw hexBinary text; it is not decoded or checked.
                this.recordData = xmlReader.GetAttribute("recordData");
                if (string.IsNullOrEmpty(this.recordData))
                    throw new ArgumentNullException("recordData");

                // The name is optional and stays null when it is absent.
                this.name = xmlReader.GetAttribute("fdt:name");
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
        /// Initializes a new instance of the <see cref="ProfinetRecordParamData"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="profinetRecordParamData">The instance to copy.</param>
        public ProfinetRecordParamData (ProfinetRecordParamData profinetRecordParamData)
            : base (profinetRecordParamData)
        {
            this.index = profinetRecordParamData.Index;
            this.recordData = profinetRecordParamData.RecordData;
            this.name = profinetRecordParamData.Name;
        }
        /// <summary>
        /// Creates a new <see cref="ProfinetRecordParamData"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetRecordParamData"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone ()
        {
            return new ProfinetRecordParamData(this);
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

            xmlWriter.WriteStartElement("pnio", "RecordParamData", "x-schema:#FDTProfinetIOParameterSchema.xml");
            // ToString() follows the current culture, while the other numeric attributes use
            // XmlConvert; for a ushort both give plain digits.
            xmlWriter.WriteAttributeString("index", this.Index.ToString());
            xmlWriter.WriteAttributeString("recordData", this.RecordData);
            // An empty name is left out of the output, so it reads back as null.
            if (string.IsNullOrEmpty(this.name) == false)
            {
                xmlWriter.WriteAttributeString("fdt", "name", "x-schema:FDTDataTypesSchema.xml", this.name);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// A new string representation of the current instance.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> object representing the current instance. The
        /// string is the formatted XML representation of the current instance.
        /// </returns>
        public override string ToString ()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.NewLineOnAttributes = true;
                XmlWriter xmlWriter = XmlWriter.Create(builder, settings);
                this.WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
                builder.Replace(" encoding=\"utf-16\"", "");
            }
            catch (ArgumentNullException ane)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    null,
                    "ArgumentNullException.ToString",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
            return builder.ToString();
        }
    }
}
