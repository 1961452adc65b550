using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function OfflineCompare for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_OFFLINE_COMPARE.</remarks>
    internal class DeviceOfflineCompare : DeviceStdFunctionCommand
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceOfflineCompare"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceOfflineCompare(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.OfflineCompare";
            // Selects the offline compare function the base class invokes.
            stdFunctionID = ApplicationID.fdtOfflineCompare;
        }
        #endregion
    }
}
