using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IEntryPoint Interface

	/// <summary>
	/// Interface of the EntryPoint class.
	/// </summary>
	public interface IEntryPoint : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// InfoText entry point.
		/// </summary>
		IList<IInfoText> InfoTextList
		{
			// One entry per language.
			get;
		}

		/// <summary>
		/// EntryPoint Id.
		/// </summary>
		string Id
		{
			get; 
			set;
		}
		#endregion
	}

	#endregion

}
