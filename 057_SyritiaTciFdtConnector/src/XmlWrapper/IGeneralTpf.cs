using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IGeneralTpf Interface

	/// <summary>
	/// Interface of the GeneralTpf class.
	/// </summary>
	public interface IGeneralTpf : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// Current language.
		/// </summary>
		string CurrentLanguage
		{
			// Language used to pick among language-dependent texts.
			get; 
			set;
		}

		/// <summary>
		/// EntryPoint.
		/// </summary>
		string SelectedEntryPoint
		{
			// Id of the entry point the request targets.
			get; 
			set;
		}

		/// <summary>
		/// Bus category of the configured device.
		/// </summary>
		string BusCategory
		{
			get;
			set;
		}

		/// <summary>
		/// Communication Server ProgID.
		/// </summary>
		string CommServerProgId
		{
			get; 
			set;
		}

		/// <summary>
		/// Path to project.
		/// </summary>
		string ProjectRelatedPath
		{
			// Path relative to the project.
			get; 
			set;
		}

		/// <summary>
		/// PLC name.
		/// </summary>
		string PlcName
		{
			get; 
			set;
		}

		/// <summary>
		/// PLC id.
		/// </summary>
		string PlcId
		{
			// Identifies the controller, together with PlcName.
			get; 
			set;
		}

		/// <summary>
		/// Display name of ES.
		/// </summary>
		string DisplayNameES
		{
			get; 
			set;
		}
		#endregion
	}

	#endregion

}
