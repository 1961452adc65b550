using System;
using System.Linq;
using System.Resources;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    #region ******** ProfinetIdentification Class ********

    /// <summary>
    /// Construct an ProfinetIdentification object from reading an XmlReader.
    /// This class represents a &lt;Identification&gt; element.
    /// </summary>
    /// 
    [Serializable]
    public class ProfinetIdentification : AbstractBaseElement, IProfinetIdentification
    {
        #region ******** private non-static fields ********

		/// <summary>
		/// The fields are also settable through properties, so a written result can differ from
		/// what was read.
		/// </summary>
		private UInt16 localIndex;

		private UInt32 deviceTypeId;

		private UInt32 manufacturerId;

		private String infoText;

        #endregion
        
        #region ******** public non-static constructors ********

		/// <summary>
		/// Construct an ProfinetIdentification object from reading an XmlReader.
		/// </summary>
		/// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
		/// <param name="xmlReader">The XmlReader that should be read to obtain a new ProfinetIdentification object.</param>
        public ProfinetIdentification(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Check for exceptions
            try
            {
                // Read the values of the attributes that were found.

								String localIndexString = xmlReader.GetAttribute("localIndex");
				// A missing localIndex also skips the two required ids and infoText after it,
				// leaving the ids at zero and infoText null.
				if (String.IsNullOrEmpty(localIndexString))
                    throw new ArgumentNullException("localIndex");
                // The value must be between 0 and 65535, otherwise XmlConvert throws an exception
                // that this catch does not handle.
                this.localIndex = XmlConvert.ToUInt16(localIndexString);

				String deviceTypeIdString = xmlReader.GetAttribute("fdt:deviceTypeId");
				if (String.IsNullOrEmpty(deviceTypeIdString))
                    throw new ArgumentNullException("fdt:deviceTypeId");
                this.deviceTypeId = XmlConvert.ToUInt32(deviceTypeIdString);

				String manufacturerIdString = xmlReader.GetAttribute("fdt:manufacturerId");
				if (String.IsNullOrEmpty(manufacturerIdString))
                    throw new ArgumentNullException("fdt:manufacturerId");
                this.manufacturerId = XmlConvert.ToUInt32(manufacturerIdString);

				// InfoText is optional and stays null when the attribute is absent.
				this.infoText = xmlReader.GetAttribute("infoText");

            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
        
        /// <summary>
        /// Copy constructor to make a deep copy, clone, of an ProfinetIdentification object.
        /// </summary>
        /// <param name="profinetIdentification">The ProfinetIdentification object to be cloned.</param>
        public ProfinetIdentification(ProfinetIdentification profinetIdentification) : base(profinetIdentification) 
		{
						// Strings are immutable, so copying the reference still gives an
						// independent clone.
						this.localIndex = profinetIdentification.localIndex;

			this.deviceTypeId = profinetIdentification.deviceTypeId;

			this.manufacturerId = profinetIdentification.manufacturerId;

			this.infoText = profinetIdentification.infoText;
		}
        
        #endregion

        #region ******** public non-static properties ********

		public UInt16 LocalIndex 
		{
			get { return localIndex; }
			set { localIndex = value; }
		}

		public UInt32 DeviceTypeId 
		{
			get { return deviceTypeId; }
			set { deviceTypeId = value; }
		}

		public UInt32 ManufacturerId 
		{
			get { return manufacturerId; }
			set { manufacturerId = value; }
		}

		public String InfoText 
		{
			get { return infoText; }
			set { infoText = value; }
		}

        #endregion

        #region ******** IdCloneable Interface ********

        /// <summary>
        /// Get a deep copy of the ProfinetIdentification object.
        /// </summary>
        /// <returns>A cloned object is the new ProfinetIdentification object resulting from the clone operation.</returns>
        public override Object Clone()
        {
            return new ProfinetIdentification(this);
        }

        #endregion
        
        #region ******** public non-static methods ********

		/// <summary>
		/// This method is used to write the current values of an ProfinetIdentification object into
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

            xmlWriter.WriteStartElement("pnio", "Identification", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter);
        
			// Written with the culture-dependent ToString, while reading uses XmlConvert; plain
			// integers come out in the same form in both.
			xmlWriter.WriteAttributeString("localIndex", this.localIndex.ToString());

			// The ids are written as attributes in the fdt namespace, matching the "fdt:" prefixed
			// names the reader asks for.
			xmlWriter.WriteAttributeString("fdt", "deviceTypeId", "x-schema:FDTDataTypesSchema.xml", this.deviceTypeId.ToString());

			xmlWriter.WriteAttributeString("fdt", "manufacturerId", "x-schema:FDTDataTypesSchema.xml", this.manufacturerId.ToString());

			// An empty infoText is left out entirely, so it reads back as null, not as an empty
			// string.
			if (!String.IsNullOrEmpty(this.infoText)) {
				xmlWriter.WriteAttributeString("infoText", this.infoText);
			}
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
                settings.NewLineOnAttributes = true;
                xmlWriter = XmlWriter.Create(sb, settings);
                WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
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
