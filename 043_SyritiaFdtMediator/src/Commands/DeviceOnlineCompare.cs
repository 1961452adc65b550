using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function OnlineCompare for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_ONLINE_COMPARE.</remarks>
    internal class DeviceOnlineCompare : DeviceStdFunctionCommand
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceOnlineCompare"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceOnlineCompare(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.OnlineCompare";
            // Selects the online compare function the base class invokes.
            stdFunctionID = ApplicationID.fdtOnlineCompare;
        }
        #endregion
    }
}
