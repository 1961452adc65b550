#pragma warning disable 1591
namespace Syritia.Fdt.Mediator
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using Syritia.Components;
    using Syritia.Fdt.Container;

    /// <summary>
    /// Describes the interface of the FDT-Mediator.
    /// </summary>
    public interface IFdtMediator2
    {
        /// <summary>
        /// Gets the UsedMessageLog.
        /// Normally, the same log as used by the ClientApplication is used, but
        /// some clients (IEC-61131-3 editor) may use a separate IMessageLog.
        /// Then the IEC editor has to react on the CategoryName used in this IMessageLog
        /// and provide a corresponding ClientApplication as the owner of the IMessageLog
        /// with the chosen category.
        /// </summary>
        IMessageLog2 UsedMessageLog { get; }

        /// <summary>
        /// Gets the Name of the category of the UsedMessageLog.
        /// </summary>
        string UsedMessageLogCategoryName { get; }

        /// <summary>
        /// Gets the directory of all xml schemas.
        /// </summary>
        string XmlSchemaDirectory { get; }

        /// <summary>
        /// Gets or sets the SelectedNode property. Action is performed without refreshing the FDT tree.
        /// </summary>
        IProjectNode SelectedNode { get; set; }

        /// <summary>
        /// Gets or sets the type of FDT control that is currently active.
        /// irrelevant as there is only one single DTM control now
        /// assume always Tree control active (created in CreateContainer).
        /// </summary>
        /// <value>The type of FDT control.</value>
        ActiveControlType ActiveControl { get; set; }

        /// <summary>
        /// Gets the project file filter.
        /// </summary>
        /// <value>The project file filter.</value>
        string ProjectFileFilter { get; }

        /// <summary>
        /// Gets or sets the CmdLineProject property, see project description PRJ file.
        /// </summary>
        string CmdLineProject { get; set; }

        #region command dispatcher

        /// <summary>
        /// Can execute new project.
        /// </summary>
        /// <returns>Command state of new project.</returns>
        CommandStates CanExecuteNewProjectCommand();

        /// <summary>
        /// Can execute open project.
        /// </summary>
        /// <returns>Command state project.</returns>
        CommandStates CanExecuteOpenProjectCommand();

        /// <summary>
        /// Can execute save project.
        /// </summary>
        /// <returns>Command state save project.</returns>
        CommandStates CanExecuteSaveProjectCommand();

        /// <summary>
        /// Can execute save project as.
        /// </summary>
        /// <returns>Command state save project as.</returns>
        CommandStates CanExecuteSaveProjectAsCommand();

        /// <summary>
        /// Can execute close project.
        /// </summary>
        /// <returns>Command state close project.</returns>
        CommandStates CanExecuteCloseProjectCommand();
        #endregion command dispatcher

        #region Project-methodes

        /// <summary>
        /// path of the project file, string.empty if unsaved.
        /// </summary>
        /// <value>The path of the project file.</value>
        string ProjectFilePath { get; }

        /// <summary>
        /// Create a new project.
        /// </summary>
        /// <returns>true if project created.</returns>
        bool NewProject();

        /// <summary>
        /// User specifies a PRJ file to load. If project is changed in alread loaded, user will be asked to save it.
        /// </summary>
        /// <returns>True if project is opened.</returns>
        bool OpenProject();

        /// <summary>
        /// userspecified a PRJ file to load. If project is changed in alread loaded, user will be asked to save it.
        /// </summary>
        /// <param name="projectPath">Path of the PRJ file to load.</param>
        /// <returns>True if project is opened.</returns>
        bool OpenProject(string projectPath);

        /// <summary>
        /// userspecified a PRJ file to load. If project is changed in alread loaded, user will be asked to save it.
        /// </summary>
        /// <param name="stream">Stream to the PRJ file to load.</param>
        /// <returns>True if project is opened.</returns>
        bool OpenProject(Stream stream);

        /// <summary>
        /// userspecified a PRJ file to load (silent mode).
        /// </summary>
        /// <param name="projectPath">Path of the PRJ file to load.</param>
        /// <param name="cancellationToken">allow cancel function.</param>
        /// <returns>True if project is sucessfully opened.</returns>
        IProject OpenProjectSilent(string projectPath, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// save project with currently assigned name.
        /// </summary>
        /// <returns>True if project is saved.</returns>
        bool SaveProject();

        /// <summary>
        /// save project with user specified name.
        /// </summary>
        /// <param name="projectFilePath">filepath of project file.</param>
        /// <returns>True if project is saved.</returns>
        bool SaveProject(string projectFilePath);

        /// <summary>
        /// save project with user specified name (silent mode).
        /// </summary>
        /// <param name="stream">stream of project file to save.</param>
        /// <returns>True if project is saved.</returns>
        bool SaveProject(Stream stream);

        /// <summary>
        /// save project under a new name.
        /// </summary>
        /// <returns>True if project is saved.</returns>
        bool SaveProjectAs();

        /// <summary>
        /// close project, if modification user will be asked to save project.
        /// </summary>
        /// <returns>True if action is terminated sucessfully.</returns>
        bool CloseProject();

        /// <summary>
        /// close project (silent mode).
        /// </summary>
        /// <param name="fdtProject">project to close.</param>
        /// <returns>True if project is successfully closed.</returns>
        bool CloseProjectSilent(IProject fdtProject);

        /// <summary>
        /// Create and return FDT container.
        /// </summary>
        /// <param name="userlevel">Level of user.</param>
        /// <param name="site">Interface for ISite.</param>
        /// <returns>FDT container.</returns>
        ISyritiaFdtContainer CreateFdtContainer(UserLevel userlevel = UserLevel.Expert, ISite site = null);

        /// <summary>
        /// Gets a value indicating whether gets true if project is opened.
        /// </summary>
        /// <value>true if Project is open.</value>
        bool IsProjectOpen { get; }

        /// <summary>
        /// Gets a value indicating whether gets true if FDT container is unchanged.
        /// </summary>
        /// <value>true if FDT container is unchanged.</value>
        bool IsProjectChanged { get; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether errormessages are shown to the user (true) or not (false).
        /// </summary>
        /// <value>True if error messages are displayed and the app is not in interactive mode.</value>
        bool InteractiveMode { get; set; }

        /// <summary>
        /// Gets or sets gets or sets the FileExtension of the ProjectFile.
        /// </summary>
        /// <value>FileExtension of the ProjectFile.</value>
        string ProjectFileExtension { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets wheter DTM CatalogControl should group the DTMs in manufacturers or not.
        /// </summary>
        /// <value>True if dtms in catalog are to be shown grouped, otherwise false.</value>
        bool DTMCatalogShowGroupBars { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets if tag names should be checked for unexpected duplicates.
        /// </summary>
        /// <value>True if unique names shall be used.</value>
        bool UseUniqueNames { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether unique tag naming is mandatory/always active.
        /// </summary>
        /// <value>True if unique names always are on.</value>
        bool UniqueNamesAlwaysOn { get; set; }
        #endregion Project-methodes

        /// <summary>
        /// Gets a value indicating whether gets if the current version is a demo version or not.
        /// </summary>
        /// <returns>bool.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDemoVersion();

        /// <summary>
        /// Gets select a start up option for the fdt mediaor.
        /// </summary>
        /// <value>Start up path of the option STATUP_OPEN_PRJ or STARTUP_OPEN_TPL or STARTUP_NEW_PRJ.</value>
        string ChoosedStartUpAction { get; }

        /// <summary>
        /// Start updating the catalog silently with out to have complete catalog history and without asking and waiting.
        /// </summary>
        /// <param name="runSynchronous">If true updater is started within this context, otherwise starts updater in separate thread.</param>
        void SilentUpdateCatalog(bool runSynchronous);

        /// <summary>
        /// Returns true if a new DTM was installed or false if no was installed.
        /// </summary>
        /// <returns>Bool.</returns>
        bool IsNewDTMInstalled();

        /// <summary>
        /// Gets a sequence of the accessible FDT project path.
        /// </summary>
        /// <value>The recent files.</value>
        IEnumerable<string> RecentFiles { get; }
    }
}
