namespace Syritia.Tci.FdtConnector
{
	///<summary>
	/// Mode of the TCI project creation wizard regarding the communication DTM.
	/// </summary>
	public enum WizardMode
	{
		/// <summary>
		/// Use selected communication DTM only, no dialog to change communication DTMs will be provided. 
		/// If none are available or selected, an error message will be thrown.
		/// </summary>
		UseSelectedCommunicationDtmOnly,

		/// <summary>
		///	Allow a selection of communication DTMs.
		///	</summary>
		AllowSelectionOfDifferentCommunicationDtm
	}
}
