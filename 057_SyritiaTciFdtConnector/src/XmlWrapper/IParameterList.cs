using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IParameterList Interface

	/// <summary>
	/// Interface of the ParameterList class.
	/// </summary>
	public interface IParameterList : IAbstractBaseElement, ICloneable
	{
		#region Properties

		/// <summary>
		/// Collection whith ParameterItem objects.
		/// </summary>
		IList<IParameterItem> ParameterItems
		{
			// Parameters in document order.
			get;
		}
		
		/// <summary>
		/// Collection whith the parameter objects assigned to its index.
		/// </summary>
		IDictionary<string, StringCollection> ParameterHashTable
		{
			// Maps an index string to its values, so one key can hold several entries.
			get;
		}
		#endregion
	}

	#endregion

}
