// Stand-in communication DTM (a maker's driver for a bus interface): it offers the simulated sensor
// bus to the device DTMs below its channel.
namespace Las.FDT
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using Jigfdt.Fdt100;

    [ComVisible(true)]
    [ProgId("Las.FDT.StdCommDTM")]
    [Guid("5A9C3E61-2B7D-4C4E-9F10-2F1B6C3A0001")]
    public class StdCommDtm : DtmBase, IDtmChannel, IFdtEvents
    {
        private CommunicationChannel channel;

        protected override string DeviceTypeId
        {
            get { return "1"; }
        }

        protected override string DeviceName
        {
            get { return "Las Std Comm"; }
        }

        protected override string CommunicationType
        {
            get { return "supported"; }
        }

        protected override IDictionary<string, string> DefaultParameters
        {
            get { return new Dictionary<string, string> { { "Port", "COM1" }, { "BaudRate", "19200" } }; }
        }

        protected override int DefaultBusAddress
        {
            get { return 0; }
        }

        /// <summary>
        /// The interface has no device of its own on the bus.
        /// </summary>
        protected override bool RequiresDevice
        {
            get { return false; }
        }

        public IList GetChannels()
        {
            if (this.channel == null)
            {
                this.channel = new CommunicationChannel(this);
            }
            return new ArrayList { this.channel };
        }

        /// <summary>
        /// A device DTM below changed its parameters; the interface keeps none of them.
        /// </summary>
        public void OnChildParameterChanged(string systemTag)
        {
        }

        internal IDtmScanEvents ScanEvents
        {
            get { return Events as IDtmScanEvents; }
        }
    }
}
