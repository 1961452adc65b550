using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    #region ******** ProfinetInputDataList Class ********

    /// <summary>
    /// Construct an ProfinetInputDataList object from reading an XmlReader.
    /// This class represents a &lt;InputDataList&gt; element.
    /// </summary>
    /// 
    class ProfinetInputDataList : AbstractBaseElement, IProfinetInputDataList
    {
        #region ******** private non-static fields ********

        /// <summary>
        /// Nullable, but the reading constructor always assigns a value, using the enum default
        /// when the attribute is absent.
        /// </summary>
        private Consistency? consistency;

        private IChannelReferences channelReferences;

        #endregion
        
        #region ******** public non-static constructors ********

		/// <summary>
		/// Construct an ProfinetInputDataList object from reading an XmlReader.
		/// </summary>
		/// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
		/// <param name="xmlReader">The XmlReader that should be read to obtain a new ProfinetInputDataList object.</param>
        public ProfinetInputDataList(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Check for exceptions
            try
            {
                // Read the values of the attributes that were found.

                object consistencyObject = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "consistency", typeof(Consistency), false);
                // The last argument marks the attribute as not required, so an absent value
                // arrives here as null.
                if (consistencyObject != null)
                {
                    this.consistency = (Consistency)consistencyObject;
                }
                else
                {
                    // Reading an absent consistency gives the enum's zero value, which is then
                    // written out explicitly, so a round trip adds the attribute.
                    this.consistency = default(Consistency);
                }

                XmlReader subtreeReader = xmlReader.ReadSubtree();
                while (subtreeReader.Read())
                {
                    // Only fdt:ChannelReferences is picked up; every other child element is
                    // ignored.
                    if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "fdt:ChannelReferences"))
                    {
                        this.channelReferences = new ChannelReferences(this.resourceManager, xmlReader);
                    }
                }
                subtreeReader.Close();

                // ChannelReferences is required; when missing it is only logged and the object
                // stays usable with a null value.
                if (this.channelReferences == null)
                    throw new ArgumentNullException("fdt:channelReferences");
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor to make a deep copy, clone, of an ProfinetInputDataList object.
        /// </summary>
        /// <param name="profinetInputDataList">The ProfinetInputDataList object to be cloned.</param>
        public ProfinetInputDataList(ProfinetInputDataList profinetInputDataList) : base(profinetInputDataList) 
		{
            this.consistency = profinetInputDataList.Consistency;
            // The channel references are shared with the source, not copied.
            this.channelReferences = profinetInputDataList.ChannelReferences;
        }
        
        #endregion

        #region ******** public non-static properties ********

        public Consistency? Consistency
        {
            get { return this.consistency; }
        }

        public IChannelReferences ChannelReferences
		{
			get { return this.channelReferences; }
		}

        #endregion

        #region ******** IdCloneable Interface ********

        /// <summary>
        /// Get a deep copy of the ProfinetInputDataList object.
        /// </summary>
        /// <returns>A cloned object is the new ProfinetInputDataList object resulting from the clone operation.</returns>
        public override Object Clone()
        {
            return new ProfinetInputDataList(this);
        }

        #endregion

        #region ******** public non-static methods ********

		/// <summary>
		/// This method is used to write the current values of an ProfinetInputDataList object into
		/// an XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">The output XmlWriter to which the data are written.</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{

            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("pnio", "InputDataList", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter);
            // Enum.GetName returns null for a null value or a number that is not defined in the
            // enum, and WriteAttributeString then writes an empty attribute.
            xmlWriter.WriteAttributeString("consistency", Enum.GetName(typeof(Consistency), this.consistency));
            if (this.channelReferences != null)
                this.channelReferences.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
		}
        #endregion
    }
    #endregion
}
