using System;

namespace Syritia.Tci.FdtConnector
{

	#region ProjectUpdateMode Enum

	/// <summary>
	/// Scope of a project update.
	/// </summary>
	public enum ProjectUpdateMode
	{
		/// <summary>
		/// The complete project is updated.
		/// </summary>
		CompleteProject,

		/// <summary>
		/// Only the selected path is updated.
		/// </summary>
		SelectedPathOnly
	}

	#endregion

}
