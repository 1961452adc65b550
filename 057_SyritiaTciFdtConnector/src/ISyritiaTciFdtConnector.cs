using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.FdtConnector
{

	#region ISyritiaTciFdtConnector Interface

	/// <summary>
	/// Interface of the Connector between the FDT Container and the TCI Infrastructure.
	/// </summary>
	public interface ISyritiaTciFdtConnector : IDisposable
	{

		/// <summary>
		/// This event is triggered, when the TCI based project creation, e.g. the TCI based card creation or the TCI based project creation is started.
		/// </summary>
		event EventHandler<StartTciProjectCreationAssistantEventArgs> StartingTciProjectCreationAssistant;
		
		/// <summary>
		/// This event is triggered, when the TCI mechanism wants to load a FDT-Project. This may be necessary at the start of the TCI based card creation or project creation (e.g. if a communication DTM is available but the project is not loaded yet).
		/// </summary>
		event EventHandler<LoadProjectEventArgs> LoadProject;

		/// <summary>
		/// This event is triggered, when the TCI mechanism wants to create a new FDT-Project. This may be necessary at the start of the TCI based project creation (e.g. if a communication DTM find operation is required an no FDT project is available).
		/// </summary>
		event EventHandler<CreateNewProjectEventArgs> CreateNewProject;
		
		/// <summary>
		/// This event is triggered, when the TCI project creation is started and the FDT project is frozen.
		/// </summary>
		event EventHandler<EventArgs> ProjectCreating;

		/// <summary>
		/// This event is triggered, when the TCI project creation is finalized and the FDT project is unfrozen again.
		/// </summary>
		event EventHandler<EventArgs> ProjectCreated;
		
		/// <summary>
		/// This event is triggered periodically to provide information about the current progress.
		/// </summary>
		event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		/// <summary>
		/// Error occurred Message.
		/// </summary>
		event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;


		/// <summary>
		/// Cache for Device Type depending Dtm proxies.
		/// </summary>
		IDictionary<string, IList<IDtmProxy>> DeviceTypeIdToListOfDtmProxyTable{ get;}

		/// <summary>
		/// Table to get all device type ids of a dtm via its hash key.
		/// </summary>
		IDictionary<string, IList<string>> HashKeyToDeviceTypeIdsTable{ get; }

        /// <summary>
        /// Gets a value that indicates if the wizard dialog is opend.
        /// </summary>
        bool WizardIsRunning
        {
            // Read-only for consumers; only the implementation changes this state.
            get;
        }
		/// <summary>
		/// Connector must be initialized after creation.
		/// </summary>
		/// <param name="syritiaFdtContainer"></param>
		/// <param name="storageHandler"></param>
		/// <param name="xmlSchemaDirectoryPath"></param>
		/// <param name="toolGuid"></param>
		/// <param name="projectFileExtension"></param>
		/// <param name="showErrorsAsDlg"></param>
		void Initialize(ISyritiaFdtContainer syritiaFdtContainer, IStorageHandler storageHandler, string xmlSchemaDirectoryPath, string toolGuid, string projectFileExtension, bool showErrorsAsDlg);

		/// <summary>
		/// Add language dependent tool description.
		/// </summary>
		/// <param name="language"></param>
		/// <param name="toolName"></param>
		/// <param name="toolDescription"></param>
		void AddToolDescriptionForLanguage(string language, string toolName, string toolDescription);

		/// <summary>
		///  Check whether an existing TCI FDT Based project (a project with loaded communication DTM) exists
		/// </summary>
		/// <param name="invocationInterface"></param>
		/// <param name="projectFilePath"></param>
		/// <returns></returns>
		bool CheckForExistingTciFdtProject(IInvocationInterface invocationInterface, out string projectFilePath);

		/// <summary>
		/// Start the TCI based project creation wizard.
		/// </summary>
		/// <param name="invocationInterface"></param>
		/// <param name="fdtProjectStatus"></param>
		/// <param name="projectFilePath"></param>
		void StartTciBasedProjectCreation(IInvocationInterface invocationInterface, FdtProjectStatus fdtProjectStatus, string projectFilePath);

		/// <summary>
		/// Abort TCI based project creation wizard
		/// </summary>
		void AbortTciBasedProjectCreation();
		
	}

	#endregion

}
