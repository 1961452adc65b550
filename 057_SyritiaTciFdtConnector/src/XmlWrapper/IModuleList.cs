using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IModuleList Interface

	/// <summary>
	/// Interface of the ModuleList class.
	/// </summary>
	public interface IModuleList : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// List of IModuleItem instances for the element ModuleList.
		/// </summary>
		IList<IModuleItem> ModulItems{get;}

		#endregion
	}

	#endregion

}
