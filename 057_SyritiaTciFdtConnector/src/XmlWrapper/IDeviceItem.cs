namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IDeviceItem Interface

	/// <summary>
	/// Interface of the DeviceItem class.
	/// </summary>
	public interface IDeviceItem : IAbstractDeviceItem, IAbstractBaseElement
	{
		#region Properties

		/// <summary>
		/// The IModuleList instance assigned to the IDeviceItem.
		/// </summary>
		IModuleList ModuleList{get; set;}

		/// <summary>
		/// Device reference.
		/// </summary>
		string DeviceReference{get;set;}

		/// <summary>
		/// Device communcation reference.
		/// </summary>
		string DeviceCommReference{get;set;}

		#endregion
	}

	#endregion
}
