// Stand-in channel of the communication DTM (part of a maker's driver): the bus access that the
// container gives the device DTMs below it, and the scan of the simulated bus.
namespace Las.FDT
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;

    using Jigfdt.Fdt100;

    public class CommunicationChannel : IFdtChannel, IFdtCommunication, IFdtChannelSubTopology, IFdtChannelSubTopology2, IFdtChannelScan
    {
        private readonly StdCommDtm dtm;
        private readonly List<string> children = new List<string>();

        internal CommunicationChannel(StdCommDtm dtm)
        {
            this.dtm = dtm;
        }

        internal SimulatedDevice FindDevice(int address)
        {
            return SimulatedBus.Find(address);
        }

        #region IFdtChannel

        public string GetChannelPath()
        {
            return "Channel1";
        }

        public string GetChannelParameters(string parameterPath, string protocolId)
        {
            return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTBasicChannelParameterSchema.xml\"><ChannelParameters protocolId=\"" + DtmBase.BusCategoryId + "\"/></FDT>";
        }

        public bool SetChannelParameters(string parameterPath, string protocolId, string parameters)
        {
            return true;
        }

        #endregion

        #region IFdtCommunication

        public string GetSupportedProtocols()
        {
            return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                   "<SupportedProtocols><SupportedProtocol fdt:busCategory=\"" + DtmBase.BusCategoryId + "\"/></SupportedProtocols></FDT>";
        }

        public bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame)
        {
            if (callback != null)
            {
                ThreadPool.QueueUserWorkItem(state => callback.OnConnectResponse(invokeId, fieldbusFrame));
            }
            return true;
        }

        public bool DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            return true;
        }

        public void Abort(string fieldbusFrame)
        {
        }

        #endregion

        #region IFdtChannelSubTopology

        public bool ValidateAddChild(string systemTag)
        {
            return true;
        }

        public bool ValidateRemoveChild(string systemTag)
        {
            return true;
        }

        public void OnAddChild(string systemTag)
        {
            if (!this.children.Contains(systemTag))
            {
                this.children.Add(systemTag);
            }
        }

        public void OnRemoveChild(string systemTag)
        {
            this.children.Remove(systemTag);
        }

        /// <summary>
        /// Scans the bus; the devices found are reported to the container after returning.
        /// </summary>
        public bool ScanRequest(string invokeId)
        {
            IDtmScanEvents events = this.dtm.ScanEvents;
            if (events == null)
            {
                return false;
            }
            string response = ScanResponse();
            ThreadPool.QueueUserWorkItem(state => events.OnScanResponse(invokeId, response));
            return true;
        }

        /// <summary>
        /// The devices of the simulated bus keep the addresses they were found at, so the list
        /// comes back as it was given.
        /// </summary>
        public string SetChildrenAdresses(string deviceList)
        {
            return deviceList;
        }

        #endregion

        #region IFdtChannelScan

        public bool ScanRequest(string invokeId, string scanRequest)
        {
            return ScanRequest(invokeId);
        }

        public bool CancelAction(string invokeId)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// The scan result of the bus: one identification (address, maker, type and protocol
        /// version, each with its name on the bus) for each device, in the bus's identification
        /// document, which the container transforms with the bus's transformation
        /// (FDTSchemas/&lt;bus category&gt;).
        /// </summary>
        internal static string ScanResponse()
        {
            StringBuilder text = new StringBuilder();
            text.Append("<?xml version=\"1.0\"?><ident:ScanResponse xmlns:ident=\"x-schema:LasDeviceTypeIdentSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            text.Append("<ident:ScanIdentifications fdt:busCategory=\"" + DtmBase.BusCategoryId + "\" resultState=\"final\">");
            foreach (SimulatedDevice device in SimulatedBus.Devices)
            {
                text.Append("<ident:ScanIdentification>");
                text.Append(DtmBase.IdElement("IdAddress", device.Address.ToString(), "SlaveAddress"));
                text.Append(DtmBase.IdentificationElements(device.DeviceTypeId));
                text.Append("</ident:ScanIdentification>");
            }
            text.Append("</ident:ScanIdentifications></ident:ScanResponse>");
            return text.ToString();
        }
    }
}
