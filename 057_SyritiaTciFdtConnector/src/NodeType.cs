namespace Syritia.Tci.FdtConnector
{
	#region NodeType

	/// <summary>
	/// Node types in the FDT Project tree.
	/// </summary>
	public enum NodeType
	{
		/// <summary>
		/// Device node type.
		/// </summary>
		Device,

		/// <summary>
		/// Module node type.
		/// </summary>
		Module,

		/// <summary>
		/// Submodule node type.
		/// </summary>
		Submodule,

		/// <summary>
		/// No node type (TCI does not yet know a device with the corresponding ids).
		/// </summary>
		None
	}

	#endregion

}
