using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function OnlineParameter for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_ONLINE_PARAMETER.</remarks>
    internal class DeviceOnlineParameter : DeviceStdFunctionCommand
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceOnlineParameter"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceOnlineParameter(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.OnlineParameter";
            // Selects the online parameter function the base class invokes.
            stdFunctionID = ApplicationID.fdtOnlineParameterize;
        }
        #endregion
    }
}
