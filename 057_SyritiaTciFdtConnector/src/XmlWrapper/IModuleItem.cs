namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IModuleItem Interface

	/// <summary>
	/// Interface of the ModuleItem class.
	/// </summary>
	public interface IModuleItem : IAbstractDeviceItem, IAbstractBaseElement
	{
		#region Properties

		/// <summary>
		/// The ISubModuleList instance assigned to the IModuleItem.
		/// </summary>
		ISubModuleList SubModuleList{ get; set;}

		/// <summary>
		/// Module reference.
		/// </summary>
		string ModuleReference{ get;set;}

		#endregion
	}

	#endregion
}
