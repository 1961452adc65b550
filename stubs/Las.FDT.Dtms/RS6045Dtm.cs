// Stand-in device DTM (a maker's driver for its sensor): the RS6045 sensor on the simulated bus,
// with its measuring range, unit and filter as parameters, and its standard functions (parameters
// online and offline, their compare and the configuration) in its own user interface.
namespace Las.FDT
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using Jigfdt.Fdt100;

    [ComVisible(true)]
    [ProgId("Las.FDT.RS6045DTM")]
    [Guid("5A9C3E61-2B7D-4C4E-9F10-2F1B6C3A0002")]
    public class RS6045Dtm : DtmBase, IDtmActiveXInformation
    {
        internal const string DeviceTypeIdValue = "6045";

        internal const int OnlineParameterId = 1;
        internal const int OfflineParameterId = 2;
        internal const int OnlineCompareId = 3;
        internal const int OfflineCompareId = 4;
        internal const int ConfigurationId = 5;

        /// <summary>
        /// The standard functions, each with the application that it serves; the online parameters
        /// are the default function.
        /// </summary>
        public override string GetFunctions(string operationPhase)
        {
            return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" defaultFunctionId=\"" + OnlineParameterId + "\"><Functions fdt:name=\"Functions\" help=\"\" label=\"Functions\">" + Status +
                   StandardFunction(OnlineParameterId, "Online parameter", "The parameters in the device", "fdtOnlineParameterize") +
                   StandardFunction(OfflineParameterId, "Offline parameter", "The parameters in the data set", "fdtOfflineParameterize") +
                   StandardFunction(OnlineCompareId, "Online compare", "The data set compared with the device", "fdtOnlineCompare") +
                   StandardFunction(OfflineCompareId, "Offline compare", "The data set compared with the last upload or download", "fdtOfflineCompare") +
                   StandardFunction(ConfigurationId, "Configuration", "The parameters in the data set", "fdtConfiguration") + "</Functions></FDT>";
        }

        private const string Status = "<Status enabled=\"1\" toggle=\"0\" checked=\"0\"/>";

        private static string StandardFunction(int functionId, string name, string help, string applicationId)
        {
            return "<StandardFunction functionId=\"" + functionId + "\" fdt:name=\"" + name + "\" help=\"" + help + "\">" + Status + "<appId:ApplicationId applicationId=\"" + applicationId + "\"/></StandardFunction>";
        }

        /// <summary>
        /// Every standard function opens the DTM's parameter view (its class id and ProgID).
        /// </summary>
        public string GetActiveXGuid(string functionCall)
        {
            return typeof(ParameterControl).GUID.ToString();
        }

        public string GetActiveXProgId(string functionCall)
        {
            return ParameterControl.ProgIdValue;
        }

        protected override string DeviceTypeId
        {
            get { return DeviceTypeIdValue; }
        }

        protected override string DeviceName
        {
            get { return "RS6045"; }
        }

        protected override string CommunicationType
        {
            get { return "required"; }
        }

        protected override IDictionary<string, string> DefaultParameters
        {
            get { return new Dictionary<string, string> { { "MeasuringRange", "1000" }, { "Unit", "mm" }, { "Filter", "off" } }; }
        }

        protected override int DefaultBusAddress
        {
            get { return 1; }
        }

        /// <summary>
        /// The parameters a new sensor comes with.
        /// </summary>
        internal static IDictionary<string, string> FactoryParameters()
        {
            return new Dictionary<string, string> { { "MeasuringRange", "4000" }, { "Unit", "mm" }, { "Filter", "average" } };
        }
    }
}
