using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;

// ReSharper disable CheckNamespace

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IAbstractItem Interface

	/// <summary>
	/// Interface of the AbstractItem class.
	/// </summary>
	public interface IAbstractItem
	{

		#region Properties

		/// <summary>
		/// Parent item.
		/// </summary>
		IAbstractItem Parent
		{
			// Settable so that items can be re-attached when the tree is rebuilt.
			get; 
			set;
		}

		/// <summary>
		/// Name of the node.
		/// </summary>
		string Name
		{
			get;
		}

		/// <summary>
		/// System tag of the node.
		/// </summary>
		string SystemTag
		{
			get;
		}

		/// <summary>
		/// Selected or not.
		/// </summary>
		bool IsSelected
		{
			// Read-only here, whereas IAbstractDeviceItem lets it be set.
			get;
		}

		/// <summary>
		/// Gets or sets the isRequired flag.
		/// </summary>
		bool IsRequired
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the isUsable flag.
		/// </summary>
		bool IsUsable
		{
			get;
			set;
		}

		/// <summary>
		/// Configuration status of the node.
		/// </summary>
		ConfigurationStatus ConfigurationStatus
		{
			// One of SetupRequired, NodeIsReadyToUse or NodeIsNotUsable.
			get;
		}

		/// <summary>
		/// Instance of the IDtmProxy class for the selected Dtm. 
		/// </summary>
		IDtmProxy SelectedDtmProxy
		{
			get; 
			set;
		}

		/// <summary>
		/// List with IDtmProxy classes of all usable DTMs.
		/// </summary>
		IList<IDtmProxy> UsableDtmProxies
		{
			get;
		}

		/// <summary>
		/// Index of the currently selected entry in the UsableDtmProxies list.
		/// </summary>
		int IndexOfSelectedEntry
		{
			// Index into UsableDtmProxies, so it should stay within that list's bounds and agree
			// with SelectedDtmProxy.
			get; 
			set;
		}

		/// <summary>
		/// Bus address of the node.
		/// </summary>
		string BusAddress
		{
			// Kept as a string, so its format depends on the bus type.
			get;
		}

		#endregion

	}

	#endregion

}
