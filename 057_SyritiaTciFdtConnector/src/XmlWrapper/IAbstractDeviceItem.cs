using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;


namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IAbstractDeviceItem Interface

	/// <summary>
	/// Interface of the AbstractDeviceItem class.
	/// </summary>
	public interface IAbstractDeviceItem : IAbstractBaseElement, ICloneable
	{
		#region Properties

		/// <summary>
		/// Property for the parameterList element.
		/// </summary>
		IParameterList ParameterList { get; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Selected or not.
		/// </summary>
		bool IsSelected { get; set; }

		/// <summary>
		/// Gets or sets the isRequired flag.
		/// </summary>
		bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets the isUsable flag.
		/// </summary>
		bool IsUsable { get; set; }

		/// <summary>
		/// Instance of the IDtmProxy class for the selected Dtm. 
		/// </summary>
		IDtmProxy SelectedDtmProxy { get; set; }

		/// <summary>
		/// List with IDtmProxy classes of all usable DTMs.
		/// </summary>
		IList<IDtmProxy> UsableDtmProxies {get;}

		/// <summary>
		/// Node type (Device, Module or SubModule).
		/// </summary>
		NodeType NodeType{ get;}

		/// <summary>
		/// Bus address of the node.
		/// </summary>
		string BusAddress { get; }

		#endregion

	}

	#endregion
}
