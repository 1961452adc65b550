using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Text;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    #region ******** ProfinetDeviceList Class ********

    /// <summary>
    /// Construct an ProfinetDeviceList object from reading an XmlReader.
    /// This class represents a &lt;DeviceList&gt; element.
    /// </summary>
    /// 
    [Serializable]
    class ProfinetDeviceList : AbstractBaseElement, IProfinetDeviceList
    {
        #region ******** private non-static fields ********

        /// <summary>
        /// The list object is fixed after construction, but its contents can still be changed
        /// through Devices.
        /// </summary>
        private readonly IList<IProfinetDevice> devices;
        
        private readonly IProfinetNetwork network;



        #endregion
        
        #region ******** public non-static constructors ********

		/// <summary>
		/// Construct an empty ProfinetDeviceList object.
		/// </summary>
		/// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
		/// <param name="nodeId">The node id of the new ProfinetDeviceList object.</param>
        public ProfinetDeviceList(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {
            this.devices = new List<IProfinetDevice>();
            // Network starts as null and cannot be set later because the field is readonly.
            this.network = null;
        }

        /// <summary>
        /// Construct an ProfinetDeviceList object from reading an XmlReader.
        /// </summary>
        /// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
        /// <param name="xmlReader">The XmlReader that should be read to obtain a new ProfinetDeviceList object.</param>
        public ProfinetDeviceList(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Check for exceptions
            try
            {
                this.devices = new List<IProfinetDevice>();

                XmlReader subtreeReader = xmlReader.ReadSubtree();
                while (subtreeReader.Read())
                {
                    // Nested elements are looked at too, but each child reader moves the cursor
                    // past its own subtree.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "pnio:Device":
                                this.devices.Add(new ProfinetDevice(this.resourceManager, xmlReader));
                                break;
                            case "pnio:Network":
                                // A later pnio:Network element replaces an earlier one.
                                this.network = new ProfinetNetwork(this.resourceManager, xmlReader);
                                break;
                        }
                    }
                }
                subtreeReader.Close();

				// At least one device is required; an empty list is logged but still kept.
				if (this.devices.Count == 0)
                    throw new ArgumentNullException("pnio:Device");

                // This check is not reached when there are no devices, so a missing network then
                // goes unreported.
                if (this.network == null)
                    throw new ArgumentNullException("pnio:Network");
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
        
        /// <summary>
        /// Copy constructor to make a deep copy, clone, of an ProfinetDeviceList object.
        /// </summary>
        /// <param name="deviceList">The ProfinetDeviceList object to be cloned.</param>
        public ProfinetDeviceList(ProfinetDeviceList deviceList) : base(deviceList) 
		{
            // Copies the list but shares the device objects and the network with the source.
            this.devices = new List<IProfinetDevice>(deviceList.Devices);
            this.network = deviceList.Network;
        }
        
        #endregion

        #region ******** public non-static properties ********

		public IList<IProfinetDevice> Devices
		{
			get { return this.devices; }
		}

		public IProfinetNetwork Network
		{
			get { return this.network; }
		}


        #endregion

        #region ******** IdCloneable Interface ********

        /// <summary>
        /// Get a deep copy of the ProfinetDeviceList object.
        /// </summary>
        /// <returns>A cloned object is the new ProfinetDeviceList object resulting from the clone operation.</returns>
        public override Object Clone()
        {
            return new ProfinetDeviceList(this);
        }

        #endregion
        
        #region ******** public non-static methods ********

		/// <summary>
		/// This method is used to write the current values of an ProfinetDeviceList object into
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

            xmlWriter.WriteStartElement("pnio", "DeviceList", "x-schema:#FDTProfinetIOParameterSchema.xml");
            // Declares the "x" prefix on the root so descendants can use it.
            xmlWriter.WriteAttributeString("xmlns", "x", null, "urn:schemas-microsoft-com:xml-data");
            // The true flag is passed only here; what it controls depends on WriteBaseAttributes.
            base.WriteBaseAttributes(xmlWriter, true);
            // The network is written before the devices, the reverse of any order the reader
            // accepts, since the reader takes either order.
            if (this.network != null)
                this.network.WriteInstanceToXml(xmlWriter);
            foreach (IProfinetDevice device in this.devices)
                ((ProfinetDevice)device).WriteInstanceToXml(xmlWriter);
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
