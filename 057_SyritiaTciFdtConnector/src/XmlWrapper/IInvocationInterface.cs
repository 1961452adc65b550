using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IInvocationInterface Interface

	/// <summary>
	/// Interface of the InvocationInterface class.
	/// </summary>
	public interface IInvocationInterface : IAbstractBaseElement, ICloneable
	{

		#region Properties

		/// <summary>
		/// IDocumentInfo instance.
		/// </summary>
		IDocumentInfo DocumentInfo
		{
			// Child elements of the parsed parameter file; the getters expose no setters, so the
			// structure is fixed after loading.
			get;
		}

		/// <summary>
		/// ConformanceClass instance.
		/// </summary>
		IConformanceClass ConformanceClass
		{
			get;
		}

		/// <summary>
		/// General instance.
		/// </summary>
		IGeneralTpf General
		{
			get;
		}

		/// <summary>
		/// ISubsystemList instance.
		/// </summary>
		ISubSystemList SubSystemList
		{
			get;
		}

		/// <summary>
		/// List of all setupe requiring items.
		/// </summary>
		IList<IAbstractItem> AllSetupRequiringItems { get; }

		/// <summary>
		/// List of all selected setup requiring items.
		/// </summary>
		IList<IAbstractItem> SelectedSetupRequiringItems { get; }

		/// <summary>
		/// IDtmProxy instances of all removed nodes from tree structure.
		/// </summary>
		IList<IDtmProxy> RemovedDtmProxies
		{
			// Filled when nodes leave the tree, so their DTM instances can be handled afterwards.
			get;
		}

		/// <summary>
		/// Set to true to initialize required path only.
		/// </summary>
		bool InitializeRequiredPathOnly
		{
			// Limits initialization to the path of required nodes instead of the whole tree.
			get;
			set;
		}

		/// <summary>
		/// Set to true to force the setup of the communication DTM
		/// </summary>
		bool ForceSetupOfCommunicationDtm
		{
			get;
			set;
		}

		/// <summary>
		/// Set to true to use the communication server
		/// </summary>
		bool UseCommunicationServer
		{
			get;
			set;
		}
		
		/// <summary>
		/// Count of set nodes used for nodes removing
		/// </summary>
		int RemoveOperationCount
		{
			// The operation counts size the progress reporting for each kind of update.
			get;
		}

		/// <summary>
		/// Count of set nodes used for selected path only update
		/// </summary>
		int SelectedPathUpdateOperationCount
		{
			get;
		}
		/// <summary>
		/// Count of set nodes used for complete project update
		/// </summary>
		int CompleteProjectUpdateOperationCount
		{
			get;
		}

		/// <summary>
		/// Count of set nodes used for creating a project
		/// </summary>
		int OverallOperationCount
		{
			// Total across the operations of a project creation.
			get;
		}

		/// <summary>
		/// IDtmProxy instance of the TCI Communication Dtm.
		/// </summary>
		IDtmProxy TciCommDtmProxy
		{
			get;
			set;
		}

		/// <summary>
		/// IDtmProxy instance of the selected node.
		/// </summary>
		IDtmProxy SelectedNode
		{
			get;
			set;
		}

		/// <summary>
		/// File path to the TPF-File.
		/// </summary>
		string TpfPath
		{
			// Read-only; fixed when the interface is built from the parameter file.
			get;
		}

		/// <summary>
		/// Wizard mode
		/// </summary>
		WizardMode WizardMode
		{
			get;
			set;
		}

		#endregion

		#region Functions


		/// <summary>
		/// Increases the overall operation count for the given dtm proxy.
		/// </summary>
		/// <param name="abstractItem"></param>
		void IncreaseProjectUpdateOperationCount(IAbstractItem abstractItem);
	    

		#endregion
	}

	#endregion

}
