using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command Factory for Function Commands of DTMs
    /// </summary>
    public static class DtmFunctionCommandFactory
    {
        /// <summary>
        /// tries to factory an <c>DtmFunctionCommand</c> for DevicesList function (long running function)
        /// </summary>
        /// <returns></returns>
        public static Components.Command CreateDtmLiveListCommand(FdtMediator fdtMediator)
        {
            // Devices list runs as an auto-online command, unlike topology below; the name string
            // must match the function name the device exposes.
            return new DtmFunctionAutoOnlineCommand("Device.DevicesList", fdtMediator);
        }

        /// <summary>
        /// tries to factory an <c>DtmFunctionCommand</c> for Topology function
        /// </summary>
        /// <returns></returns>
        public static Components.Command CreateDtmTopologyCommand(FdtMediator fdtMediator)
        {
            // Topology uses the plain function command, so no automatic online step is taken
            // before it runs.
            return new DtmFunctionCommand("Device.Topology", fdtMediator);
        }

        /// <summary>
        /// tries to factory an <c>DtmFunctionCommand</c> for PortList function (long running function)
        /// </summary>
        /// <returns></returns>
        public static Components.Command CreateDtmPortListCommand(FdtMediator fdtMediator)
        {
            // Port list, like the devices list, goes through the auto-online command variant.
            return new DtmFunctionAutoOnlineCommand("Device.PortList", fdtMediator);
        }
    }
}
