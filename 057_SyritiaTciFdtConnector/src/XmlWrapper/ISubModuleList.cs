using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region ISubModuleList Interface

	/// <summary>
	/// Interface of the SubModuleList class.
	/// </summary>
	public interface ISubModuleList : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// List of ISubModuleItem instances for the element SubModuleList.
		/// </summary>
		IList<ISubModuleItem> SubModulItems{get;}

		#endregion
	}

	#endregion

}
