using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function OfflineParameter for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_OFFLINE_PARAMETER.</remarks>
    internal class DeviceOfflineParameter : DeviceStdFunctionCommand
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceOfflineParameter"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceOfflineParameter(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.OfflineParameter";
            // Selects the offline parameter function the base class invokes.
            stdFunctionID = ApplicationID.fdtOfflineParameterize;
        }
        #endregion
    }
}
