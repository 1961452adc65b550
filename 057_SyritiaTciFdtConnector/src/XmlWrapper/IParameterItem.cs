using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IParameterItem Interface

	/// <summary>
	/// Interface of the ParameterItem class.
	/// </summary>
	public interface IParameterItem : IAbstractBaseElement, ICloneable
	{
		#region Properties

		/// <summary>
		/// Name attribute of the Parameter element.
		/// </summary>
		string Name
		{
			// Name attribute, used as the lookup key.
			get; 
			set;
		}

		/// <summary>
		/// Value attribute of the Parameter element.
		/// </summary>
		string Value
		{
			// Kept as text whatever the parameter's type.
			get; 
			set;
		}
		#endregion
	}

	#endregion

}
