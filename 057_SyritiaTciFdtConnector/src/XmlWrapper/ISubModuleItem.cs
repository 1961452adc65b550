namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region ISubModuleItem Interface

	/// <summary>
	/// Interface of the SubModuleItem class.
	/// </summary>
	public interface ISubModuleItem : IAbstractDeviceItem, IAbstractBaseElement
	{
		#region Properties

		/// <summary>
		/// SubmoduleReference.
		/// </summary>
		string SubmoduleReference{get;set;}

		#endregion
	}

	#endregion
}
