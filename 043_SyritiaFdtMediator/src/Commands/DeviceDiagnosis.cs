using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke the standard function Dignosis for selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_DIAGNOSIS.</remarks>
    internal class DeviceDiagnosis : DeviceStdFunctionCommand
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDiagnosis"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceDiagnosis(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.Diagnosis";
            // Selects the device function that the base class invokes.
            stdFunctionID = ApplicationID.fdtDiagnosis;
        }
        #endregion
    }
}
