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
    public class StdCommDtm : DtmBase, IDtmChannel, IFdtEvents, IDtmActiveXInformation
    {
        /// <summary>
        /// The function that the frame's start-up wizard opens to set up the communication.
        /// </summary>
        internal const string WizardViewLabel = "Ixmerix.FDT.WizardView";
        internal const string WizardViewFunctionId = "2";

        private CommunicationChannel channel;

        /// <summary>
        /// The set-up of the interface, as the default (standard) function and as the wizard's view.
        /// </summary>
        public override string GetFunctions(string operationPhase)
        {
            const string status = "<Status enabled=\"1\" toggle=\"0\" checked=\"0\"/>";
            return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" defaultFunctionId=\"1\"><Functions fdt:name=\"Functions\" help=\"\" label=\"Functions\">" + status +
                   "<StandardFunction functionId=\"1\" fdt:name=\"Configuration\" help=\"\" label=\"Configuration\">" + status + "<appId:ApplicationId applicationId=\"fdtConfiguration\"/></StandardFunction>" +
                   "<Function functionId=\"" + WizardViewFunctionId + "\" fdt:name=\"WizardView\" help=\"\" label=\"" + WizardViewLabel + "\" hasGUI=\"1\">" + status + "</Function></Functions></FDT>";
        }

        /// <summary>
        /// Every function opens the set-up view (its class id and ProgID).
        /// </summary>
        public string GetActiveXGuid(string functionCall)
        {
            return typeof(CommSetupControl).GUID.ToString();
        }

        public string GetActiveXProgId(string functionCall)
        {
            return CommSetupControl.ProgIdValue;
        }

        /// <summary>
        /// Tells the wizard, through a finished progress of its view, whether it is to connect to the
        /// device when it ends.
        /// </summary>
        internal void ReportWizardView(bool connect)
        {
            Events.OnProgress(SystemTag, WizardViewLabel + (connect ? ":Connect" : string.Empty), 100, false);
        }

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
