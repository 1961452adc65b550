using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function Identify for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_IDENTIFY.</remarks>
    internal class DeviceIdentify : DeviceStdFunctionCommand
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceIdentify"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceIdentify(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.Identify";
            // Selects the identification function the base class invokes.
            stdFunctionID = ApplicationID.fdtIdentify;
        }
        #endregion
    }
}
