using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a record param data list instance in the Profinet parameter set.
    /// </summary>
    [Serializable]
    internal class ProfinetRecordParamDataList : AbstractBaseElement, IProfinetRecordParamDataList
    {
        // ProfinetRecordParamData
        private readonly IList<IProfinetRecordParamData> profinetRecordParamData;

        /// <summary>
        /// Gets the profinet record param data.
        /// </summary>
        public IList <IProfinetRecordParamData> ProfinetRecordParamData
        {
            get
            {
                return this.profinetRecordParamData;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetRecordParamDataList"/>
        /// class from a string nodeID.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="nodeId">The <string name="nodeId">to read.</string></param>
        public ProfinetRecordParamDataList (ResourceManager resourceManager, string nodeId)
            : base (resourceManager, nodeId)
        {
            this.profinetRecordParamData = new List<IProfinetRecordParamData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetRecordParamDataList"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetRecordParamDataList (ResourceManager resourceManager, XmlReader xmlReader)
            : base (resourceManager, xmlReader)
        {

            try
            {
                // The list is created before any parsing, so the property is never null, even when
                // reading fails.
                this.profinetRecordParamData = new List<IProfinetRecordParamData>();
                XmlReader xmlSubtree = xmlReader.ReadSubtree();
                while (xmlSubtree.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element == true)
                    {
                        if (xmlReader.Name == "pnio:RecordParamData")
                        {
                            this.profinetRecordParamData.Add(new ProfinetRecordParamData(this.resourceManager, xmlReader));
                        }
                    }
                }
                xmlSubtree.Close();
                // At least one RecordParamData entry is required; an empty list is logged but
                // kept.
                if (profinetRecordParamData.Count == 0)
                    throw new ArgumentNullException("pnio:RecordParamData");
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
        /// Initializes a new instance of the <see cref="ProfinetRecordParamDataList"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="recordParamDataList">The instance to copy.</param>
        public ProfinetRecordParamDataList (ProfinetRecordParamDataList recordParamDataList)
            : base (recordParamDataList)
        {
            // The items are shared with the source; only the containing list is new.
            this.profinetRecordParamData = new List<IProfinetRecordParamData>(recordParamDataList.ProfinetRecordParamData);
        }

        /// <summary>
        /// Creates a new <see cref="ProfinetRecordParamDataList"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetRecordParamDataList"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone ()
        {
            return new ProfinetRecordParamDataList(this);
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
            
            xmlWriter.WriteStartElement("pnio", "RecordParamDataList", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter, true);
            foreach (IProfinetRecordParamData data in this.profinetRecordParamData)
            {
                ((ProfinetRecordParamData)data).WriteInstanceToXml(xmlWriter);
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
