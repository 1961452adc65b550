using System;
using Syritia.Components;
using Syritia.Fdt.Container;
using System.IO;

using Syritia.Fdt.Mediator.Configuration;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// Provides access to the configuration and the project handling of the mediator.
    /// </summary>
    public interface IFdtMediator
    {
        #region Events

        /// <summary>
        /// Is called whenever the main application configuration was changed.
        /// </summary>
        event EventHandler<FdtMediatorConfigurationChangedEventArgs> FdtMediatorConfigurationChanged;
        #endregion Events

        #region Properties
        /// <summary>
        /// Message log and category name the mediator writes to.
        /// </summary>
        IMessageLog2 UsedMessageLog { get; }
        string UsedMessageLogCategoryName { get; }

        /// <summary>
        /// Settable, unlike the other configuration sections.
        /// </summary>
        FdtMediatorConfiguration FdtMediatorConfiguration { get; set;}

        FdtContainerConfiguration FdtContainerConfiguration { get; }
        FdtUserConfiguration FdtUserConfiguration { get; }
        FdtStoreConfiguration FdtStoreConfiguration { get; }
        /// <summary>
        /// Directory holding the XML schemas.
        /// </summary>
        string XmlSchemaDirectory { get; }

        /// <summary>
        /// project UI interface
        /// </summary>
        IProjectNode SelectedNode { get; set; }
        /// <summary>
        /// property between project UI interface and FdtMediator classes.
        /// </summary>
        ActiveControlType ActiveControl { get; set; }

        /// <summary>
        /// File dialog filter for project files.
        /// </summary>
        string ProjectFileFilter { get; }

        /// <summary>
        /// Gets a value that indicate is select project as cmd line argument
        /// </summary>
        string CmdLineProject { get; set; }
        #endregion Mediator Properties
        #region Mediator Methods
        /// <summary>
        /// Queries the current command state for the ProjectNew command.
        /// </summary>
        /// <returns>Returns the command state for the ProjectNew command.</returns>
        CommandStates CanExecuteNewProjectCommand();

        /// <summary>
        /// Queries the current command state for the ProjectOpen command.
        /// </summary>
        /// <returns>Returns the command state for the ProjectOpen command.</returns>
        CommandStates CanExecuteOpenProjectCommand();

        /// <summary>
        /// Queries the current command state for the ProjectSave command.
        /// </summary>
        /// <returns>Returns the command state for the ProjectSave command.</returns>
        CommandStates CanExecuteSaveProjectCommand();

        /// <summary>
        /// Queries the current command state for the ProjectSaveAs command.
        /// </summary>
        /// <returns>Returns the command state for the ProjectSaveAs command.</returns>
        CommandStates CanExecuteSaveProjectAsCommand();

        /// <summary>
        /// Queries the current command state for the ProjectClose command.
        /// </summary>
        /// <returns>Returns the command state for the ProjectClose command.</returns>
        CommandStates CanExecuteCloseProjectCommand();

        /// <summary>
        /// Path of the current project file.
        /// </summary>
        string ProjectFilePath { get; }
        bool NewProject();
        bool OpenProject();
        /// <summary>
        /// Each OpenProject overload returns whether a project was opened. The parameterless form
        /// has no path of its own to open from.
        /// </summary>
        bool OpenProject(string projectPath);
        bool OpenProject(Stream stream);
        bool SaveProject();
        /// <summary>
        /// Each SaveProject overload returns whether saving succeeded.
        /// </summary>
        bool SaveProject(string projectFilePath);
        bool SaveProject(Stream stream);
        bool SaveProjectAs();
        /// <summary>
        /// Returns whether the project was closed.
        /// </summary>
        bool CloseProject();
        bool IsProjectOpen { get; }
        /// <summary>
        /// True when the open project has unsaved changes.
        /// </summary>
        bool IsProjectChanged { get; }
        /// <summary>
        /// Settable flag selecting interactive operation.
        /// </summary>
        bool InteractiveMode { get; set; }
        #endregion Commones Mediator Methods
    }
}
