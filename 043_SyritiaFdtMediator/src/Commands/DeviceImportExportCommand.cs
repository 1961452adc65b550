using Syritia.Components;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Device import/export command, always disabled
	/// </summary>
    class DeviceImportExportCommand : AbstractBaseCommand
    {
		public DeviceImportExportCommand(FdtMediator fdtMediator) : base(fdtMediator)
		{
			// Evil hardcoded value.
			OriginalName = "Device.ImportExport";
		}

		#region methods

		/// <summary>
		/// Gets the state of the command
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Exports are not implemented actually but exist in the existing MENU structure
			return CommandStates.Disabled;
		}

		protected override void OnExecute(object context,params object[] parameters)
		{
		}
		#endregion
    }
}
