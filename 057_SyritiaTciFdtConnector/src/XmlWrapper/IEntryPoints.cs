using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IEntryPoints Interface

	/// <summary>
	/// Interface of the EntryPoints class.
	/// </summary>
	public interface IEntryPoints : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// EntryPoint objects
		/// </summary>
		IList<IEntryPoint> EntryPointList
		{
			// All entry points declared in the file.
			get;
		}
		#endregion
	}

	#endregion

}
