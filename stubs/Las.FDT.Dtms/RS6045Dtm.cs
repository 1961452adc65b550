// Stand-in device DTM (a maker's driver for its sensor): the RS6045 sensor on the simulated bus,
// with its measuring range, unit and filter as parameters.
namespace Las.FDT
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ProgId("Las.FDT.RS6045DTM")]
    [Guid("5A9C3E61-2B7D-4C4E-9F10-2F1B6C3A0002")]
    public class RS6045Dtm : DtmBase
    {
        internal const string DeviceTypeIdValue = "6045";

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
