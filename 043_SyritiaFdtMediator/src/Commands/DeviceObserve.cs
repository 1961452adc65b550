using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function Observe for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_OBSERVE.</remarks>
    internal class DeviceObserve : DeviceStdFunctionCommand
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceObserve"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceObserve(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.Observe";
            // Selects the observe function the base class invokes.
            stdFunctionID = ApplicationID.fdtObserve;
        }
        #endregion
    }
}
