namespace Syritia.Tci.FdtConnector
{
	///<summary>
	///	Wizrad execution mode. Used when implementing the
	/// <i>StartApplication</i>-entry point of the <i>IStartableAdapter</i>-interface
	/// </summary>
	public enum WizardExecutionMode
	{
		/// <summary>
		/// The project creation is executed (Default).
		/// </summary>
		ExecuteProjectCreation,

		/// <summary>
		/// The project creation is skipped because e.g. the TCI project creation wizard already did the job.
		/// </summary>
		SkipProjectCreation
	}
}
