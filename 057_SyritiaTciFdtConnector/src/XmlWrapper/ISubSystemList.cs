using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region ISubSystemList Interface

	/// <summary>
	/// Interface of the SubSystem class.
	/// </summary>
	public interface ISubSystemList : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// List of ISubsystemItem instances for the element SubSystemList.
		/// </summary>
		IList<ISubSystemItem> SubSystemItems{get;}

		#endregion
	}

	#endregion

}
