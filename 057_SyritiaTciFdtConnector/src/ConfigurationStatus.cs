using System;

namespace Syritia.Tci.FdtConnector
{

	#region ConfigurationStatus Enum

	/// <summary>
	/// Used to communicate the status of the TCI configuration.
	/// </summary>
	public enum ConfigurationStatus
	{

		/// <summary>
		/// The entry point requires an additional configuration (setup) before execution.
		/// </summary>
		SetupRequired,

		/// <summary>
		/// Required configuration (setup) execution finished. The entry point can now be executed.
		/// </summary>
		NodeIsReadyToUse,

		/// <summary>
		/// The entry point can not be executed (for technical or licensing reasons).
		/// </summary>
		NodeIsNotUsable
	}

	#endregion

}
