using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IGeneralPid Interface

	/// <summary>
	/// Interface of the GeneralPid class.
	/// </summary>
	public interface IGeneralPid : IAbstractBaseElement, ICloneable
	{
		#region Properties
	
		/// <summary>
		/// List of IToolDescription instances for the element ToolDescription.
		/// </summary>
		IList<IToolDescription> ToolDescriptions
		{
			// One description per language.
			get;
		}

		/// <summary>
		/// An instance of IInvocationPrefix class for the element InvocationPrefix.
		/// </summary>
		IInvocationPrefix InvocationPrefix
		{
			// Settable, unlike the description list.
			get;set;
		}

		/// <summary>
		/// Gets or sets the content of the VendorName element.
		/// </summary>
		string VendorName
		{
			get;
			set;
		}
		#endregion
	}

	#endregion

}
