using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function Configuration for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_CONFIGURATION.</remarks>
    internal class DeviceConfiguration : DeviceStdFunctionCommand
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceConfiguration"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceConfiguration(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.Configuration";
            // The base class uses this id to find and invoke the matching device function.
            stdFunctionID = ApplicationID.fdtConfiguration;
        }
        #endregion
    }
}
