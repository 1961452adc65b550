using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region ISubSystemItem Interface

	/// <summary>
	/// Interface of the SubSystemItem class.
	/// </summary>
	public interface ISubSystemItem : IAbstractBaseElement, ICloneable
	{
		#region Properties

		/// <summary>
		/// Instance of IDeviceList class for the element DeviceList.
		/// </summary>
		IDeviceList DeviceList{get;}

		/// <summary>
		/// Gets the content of the Name element.
		/// </summary>
		string Name{ get; }

		/// <summary>
		/// Gets the content of the Id element.
		/// </summary>
		string Id{ get;}

		/// <summary>
		/// Gets the BusCategory.
		/// </summary>
		string BusCategory{ get; }

		/// <summary>
		/// Gets or sets the isRequired flag.
		/// </summary>
		bool IsRequired
		{
			// Marks subsystems on the required path.
			get;
			set;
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
		/// Flag to indicate whether the communication server should be used (default = true).
		/// </summary>
        bool UseCommunicationServer
        {
            // Can be set per subsystem, alongside the flag of the same name on
            // IInvocationInterface.
            get;
            set;
        }

		#endregion
	}

	#endregion

}
