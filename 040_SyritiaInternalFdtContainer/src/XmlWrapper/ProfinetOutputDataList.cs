using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a out put data list instance in the Profinet parameter set.
    /// </summary>
    internal class ProfinetOutputDataList : AbstractBaseElement, IProfinetOutputDataList
    {
        // Consistency
        Nullable <Consistency> consistency;
        // Channel references
        IChannelReferences channelReferences;
        
        /// <summary>
        /// Gets the Consistency. Non-optional attribute.
        /// </summary>
        public Nullable <Consistency> Consistency
        {
            get
            {
                return this.consistency;
            }
        }

        /// <summary>
        /// This specifies channel references to the process channels.
        /// </summary>
        public IChannelReferences ChannelReferences
        {
            get
            {
                return this.channelReferences;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetOutputDataList"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetOutputDataList (ResourceManager resourceManager, XmlReader xmlReader)
            : base (resourceManager, xmlReader)
        {
            try
            {
                // When the attribute is absent or empty the schema default is used, so Consistency
                // is never null after this step.
                object tempConsistency = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "consistency", typeof(Consistency), false);
                if (tempConsistency != null)
                {
                    this.consistency = (Consistency)tempConsistency;
                }
                else
                {
                    // default value as specified in the schema, non optional attribute
                    this.consistency = Syritia.Fdt.Container.Consistency.item;
                }
                                
                XmlReader xmlSubtree = xmlReader.ReadSubtree();
                while (xmlSubtree.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element == true)
                    {
                        if (xmlReader.Name == "fdt:ChannelReferences")
                        {                           
                            // The last ChannelReferences element wins if there are several.
                            this.channelReferences = new ChannelReferences(this.resourceManager, xmlReader);
                        }
                    }
                }
                xmlSubtree.Close();
                // ChannelReferences is required; when it is missing the error is logged and the
                // reference stays null.
                if (this.channelReferences == null)
                    throw new ArgumentNullException("fdt:channelReferences");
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
        /// Initializes a new instance of the <see cref="ProfinetOutputDataList"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="profinetOutputDataList">The instance to copy.</param>
        public ProfinetOutputDataList (ProfinetOutputDataList profinetOutputDataList)
            : base (profinetOutputDataList)
        {
            this.consistency = profinetOutputDataList.Consistency;
            // The channel references object is shared, not cloned.
            this.channelReferences = profinetOutputDataList.ChannelReferences;
        }
        /// <summary>
        /// Creates a new <see cref="ProfinetOutputDataList"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetOutputDataList"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone ()
        {
            return new ProfinetOutputDataList(this);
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

            xmlWriter.WriteStartElement("pnio", "OutputDataList", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter);
            // Enum.GetName on the nullable value gives null when Consistency is null, and this
            // constructor never leaves it null.
            xmlWriter.WriteAttributeString("consistency", Enum.GetName(typeof(Consistency), this.consistency));
            // After a failed parse this is null and no child is written.
            if (this.channelReferences != null)
            {
                this.channelReferences.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
    }
}
