using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IDeviceList Interface

	/// <summary>
	/// Interface of the IDeviceList class.
	/// </summary>
	public interface IDeviceList : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// List with instances of the IDeviceItem class.
		/// </summary>
		IList<IDeviceItem> DeviceItems{get;}

		#endregion
	}

	#endregion

}
