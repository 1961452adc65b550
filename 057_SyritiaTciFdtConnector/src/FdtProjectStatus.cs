using System;

namespace Syritia.Tci.FdtConnector
{

	#region FdtProjectStatus Enum

	///<summary>
	/// Information about the current FDT-Project. Used when implementing the
	/// <i>StartApplication</i>-entry point of the <i>IStartableAdapter</i>-interface
	/// </summary>
	public enum FdtProjectStatus
	{
		/// <summary>
		/// FDT project is already loaded.
		/// </summary>
		AlreadyLoaded,

		/// <summary>
		///	FDT project must be loaded first.
		///	</summary>
		LoadingRequired,

		/// <summary>
		///	A new FDT project must be created.
		///	</summary>
		CreationRequired,

		/// <summary>
		///	None of the above
		/// </summary>
		None
	}
	#endregion

}
