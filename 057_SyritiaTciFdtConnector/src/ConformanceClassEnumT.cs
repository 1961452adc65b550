using System;

namespace Syritia.Tci.FdtConnector
{

	#region ConformanceClassEnumT Enum

	/// <summary>
	/// Possible values of the ConformanceClass element.
	/// </summary>
	public enum ConformanceClassEnumT
	{
		/// <summary>
		/// Order gives the underlying values 0, 1 and 2; reordering changes stored numeric values.
		/// </summary>
		C1,
		C2,
		C3
	} 
	#endregion

}
