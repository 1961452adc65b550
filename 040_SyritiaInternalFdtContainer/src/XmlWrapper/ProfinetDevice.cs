using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    #region ******** ProfinetDevice Class ********

    /// <summary>
    /// Construct an ProfinetDevice object from reading an XmlReader.
    /// This class represents a &lt;Device&gt; element.
    /// </summary>
    /// 
    [Serializable]
    public class ProfinetDevice : AbstractBaseElement, IProfinetDevice
    {
        #region ******** private non-static fields ********

        /// <summary>
        /// The required pnio:Identification child; it is null only when reading failed and the
        /// failure was logged.
        /// </summary>
        private IProfinetIdentification identification;

        /// <summary>
        /// One entry per pnio:AR child in document order; it can be empty.
        /// </summary>
        private IList<IProfinetAR> aR;
        
        private IProfinetTimingProperties timingProperties;

        #endregion
        
        #region ******** public non-static constructors ********

		/// <summary>
		/// Construct an ProfinetDevice object from reading an XmlReader.
		/// </summary>
		/// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
		/// <param name="xmlReader">The XmlReader that should be read to obtain a new ProfinetDevice object.</param>
        public ProfinetDevice(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Check for exceptions
            try
            {
                XmlReader subtreeReader = xmlReader.ReadSubtree();
                // The list is created before reading so that AR is never null, even when reading
                // fails part way.
                this.aR = new List<IProfinetAR>();
                while (subtreeReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "pnio:Identification":
                                // A repeated Identification element replaces the earlier one.
                                this.identification = new ProfinetIdentification(this.resourceManager, xmlReader);
                                break;
                            case "pnio:AR":
                                // Each AR reads its own subtree and leaves the reader on its own
                                // end tag, so the next Read continues with the following sibling.
                                this.aR.Add(new ProfinetAR(this.resourceManager, xmlReader));
                                break;
                            case "pnio:TimingProperties":
                                this.timingProperties = new ProfinetTimingProperties(this.resourceManager, xmlReader);
                                break;
                        }
                    }
                }
                subtreeReader.Close();

                // Only a missing Identification is reported; missing AR or TimingProperties
                // elements are accepted.
                if (this.identification == null)
                    throw new ArgumentNullException("pnio:Identification");
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
        
        /// <summary>
        /// Copy constructor to make a deep copy, clone, of an ProfinetDevice object.
        /// </summary>
        /// <param name="profinetDevice">The ProfinetDevice object to be cloned.</param>
        public ProfinetDevice(ProfinetDevice profinetDevice) : base(profinetDevice)
        {
            this.identification = profinetDevice.Identification;
            // A new list is created, but its entries and the other children are shared with the
            // source, so changes to an entry show in both copies.
            this.aR = new List<IProfinetAR>(profinetDevice.AR);
            this.timingProperties = profinetDevice.TimingProperties;
        }
        
        #endregion

        #region ******** public non-static properties ********

		public IProfinetIdentification Identification
		{
			get { return this.identification; }
		}

		public IList<IProfinetAR> AR
		{
			get { return this.aR; }
		}

		public IProfinetTimingProperties TimingProperties
		{
			get { return this.timingProperties; }
		}


        #endregion

        #region ******** IdCloneable Interface ********

        /// <summary>
        /// Get a deep copy of the ProfinetDevice object.
        /// </summary>
        /// <returns>A cloned object is the new ProfinetDevice object resulting from the clone operation.</returns>
        public override Object Clone()
        {
            return new ProfinetDevice(this);
        }

        #endregion
        
        #region ******** public non-static methods ********

		/// <summary>
		/// This method is used to write the current values of an ProfinetDevice object into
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

            xmlWriter.WriteStartElement("pnio", "Device", "x-schema:#FDTProfinetIOParameterSchema.xml");
            // Base attributes must follow the start tag directly, before any child element is
            // written.
            base.WriteBaseAttributes(xmlWriter);
            if (this.identification != null)
                this.identification.WriteInstanceToXml(xmlWriter);
            // Writes the AR elements in list order, between Identification and TimingProperties.
            foreach (IProfinetAR ar in this.aR)
                ar.WriteInstanceToXml(xmlWriter);
            if (this.timingProperties != null)
                this.timingProperties.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
		}

        public override System.String ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                XmlWriter xmlWriter;
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.Encoding = System.Text.Encoding.UTF8;
                // Each attribute goes on its own line here, unlike the document-level output.
                settings.NewLineOnAttributes = true;
                xmlWriter = XmlWriter.Create(sb, settings);
                WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
                // Removes the utf-16 declaration that a StringBuilder target always produces.
                sb.Replace(" encoding=\"utf-16\"", "");
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException.ToString", e.Message, System.Diagnostics.TraceEventType.Error);
            }
            return sb.ToString();
        }
        #endregion
    }
    #endregion
}
