using System;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Resources;
using System.ComponentModel;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// Defines event handling flags.
    /// </summary>
    internal enum EventAttachStatus
    {
        /// <summary>
        /// No events attached.
        /// </summary>
        NoEventsAttached = 0,
        /// <summary>
        /// Events attached.
        /// </summary>
        EventsAttached = 1
    }
    
    /// <summary>
    /// Provides global constants for the Container.
    /// </summary>
    [DesignerCategory("Code")]    
    public static class GlobalVariables
    {
        #region Configuration section names
        /// <summary>
        /// Names of the four configuration sections. They are matched as exact strings, so renaming
        /// one leaves existing settings unread.
        /// </summary>
        public const string FdtContainerConfigurationSectionName = "Syritia.Fdt.Container.Configuration";
        public const string FdtUserConfigurationSectionName = "Syritia.Fdt.User.Configuration";
        public const string FdtMediatorConfigurationSectionName = "Syritia.Fdt.Mediator.Configuration";
        public const string FdtStoreConfigurationSectionName = "Syritia.Fdt.Store.Configuration";
        #endregion

        #region Configuration file names
        /// <summary>
        /// Configuration names paired with the section names above, one per section.
        /// </summary>
        public const string FdtContainerConfigurationName = "FdtContainerConfiguration";
        public const string FdtUserConfigurationName = "FdtUserConfiguration";
        public const string FdtMediatorConfigurationName = "FdtMediatorConfiguration";
        public const string FdtStoreConfigurationName = "FdtStoreConfiguration";
        #endregion

        #region Recent files section names

        /// <summary>
        /// Defines the section name of the RecentFileList configuration.
        /// </summary>
        public const string FdtMediatorRecentFilesSectionName = "Syritia.Fdt.Mediator.RecentFiles";

        /// <summary>
        /// Defines the name of a RecentFileList entry configuration.
        /// </summary>
        public const string RecentFileListEntryConfigurationName = "RecentFileListEntry";

        /// <summary>
        /// Defines the section name of the application configuration.
        /// </summary>
        public const string ApplicationConfigurationSectionName = "Syritia.Fdt.Mediator.ApplicationConfiguration";

        /// <summary>
        /// Name of the application configuration.
        /// </summary>
        public const string ApplicationConfiguration = "ApplicationConfiguration";

        /// <summary>
        /// Defines the section name of the DtmCatalogFilter configuration.
        /// </summary>
        public const string DtmCatalogFilterSectionName = "Syritia.Fdt.Mediator.DtmCatalogFilter";

        /// <summary>
        /// Defines the section name of the DtmCatalogFilterEntry configuration.
        /// </summary>
        public const string DtmCatalogFilterEntryConfiguration = "DtmCatalogFilterEntry";

        /// <summary>
        /// Defines the section name of the StartupActionList configuration.
        /// </summary>
        public const string StartupActionListSectionName = "Syritia.Fdt.Mediator.StartupActionList";

        /// <summary>
        /// Defines the section name of the StartupAction configuration.
        /// </summary>
        public const string StartupActionEntryConfiguration = "StartupAction";

        #endregion

        #region UI Control Variables

        /// <summary>
        /// Defines the control name for the DTM catalog.
        /// </summary>
        public const string DtmCatalogControlName = "DtmCatalog";

        #endregion

        #region Project and Export File Formats

        /// <summary>
        /// Specifies the default extension for a FDT project file.
        /// </summary>
        public const string DefaultProjectFileExtension = "fdt";

        /// <summary>
        /// Specifies the default filter for FDT project files.
        /// </summary>
        public const string DefaultProjectFileFilter = "FDT Project file (*.fdt)|*.fdt|All Files (*.*)|(*.*)";

        /// <summary>
        /// Specifies the default extension for a FDT export file.
        /// </summary>
        public const string DefaultExportFileExtension = "fdt";

        /// <summary>
        /// Specifies the default filter for FDT export files.
        /// </summary>
        public const string DefaultExportFileFilter = "FDT Export file (*.xml)|*.xml|All Files (*.*)|(*.*)";

        #endregion

        #region File Names

        /// <summary>
        /// Names the file in which the DTM catalog is saved.
        /// </summary>
        public const string DtmCatalogName = "DTMCatalog.dat";

        /// <summary>
        /// Names the file in which the DTM catalog information is saved.
        /// </summary>
        public const string DtmCatalogInfoFileName = "DTMCatalogInfo.xml";

        #endregion

        /// <summary>
        /// Defines use of type names during serialization.
        /// </summary>
        public const FormatterAssemblyStyle DefaultFormatterAssemblyStyle = FormatterAssemblyStyle.Simple;

        /// <summary>
        /// Defines the UserRight for observer level.
        /// </summary>
        public const string ObserverUserRightName = "FDT.OberverLogin";

        /// <summary>
        /// Defines the UserRight for operator level.
        /// </summary>
        public const string OperatorUserRightName = "FDT.OperatorLogin";

        /// <summary>
        /// Defines the UserRight for maintenance level.
        /// </summary>
        public const string MaintenanceUserRightName = "FDT.MaintenanceLogin";

        /// <summary>
        /// Defines the UserRight for PlanningEngineer level.
        /// </summary>
        public const string PlanningEngineerUserRightName = "FDT.PlanningEngineerLogin";

        /// <summary>
        /// Defines the UserRight for administrator level.
        /// </summary>
        public const string AdministratorUserRightName = "FDT.AdministratorLoginFlag";

        /// <summary>
        /// Defines the UserRight for supporter level.
        /// </summary>
        public const string OemServiceUserRightName = "FDT.OemServiceLoginFlag";
    }

    /// <summary>
    /// Interface to manage a list with file names of recently loaded projects.
    /// </summary>
    public interface IRecentFileList
    {
        /// <summary>
        /// Is raised whenever the list of recent files was changed.
        /// </summary>
        event EventHandler<RecentFilesChangedEventArgs> RecentFilesChanged;

        /// <summary>
        /// Returns the list of file names of recently opened or saved projects.
        /// </summary>
        System.Collections.Generic.IList<string> RecentFiles { get; }

        /// <summary>
        /// Gets or sets the maximum number of file names contained by the RecentFileList.
        /// </summary>
        uint MaxListLength { get; set; }

        /// <summary>
        /// Adds an file name to the RecentFileList.
        /// </summary>
        /// <param name="filePath">File path to add.</param>
        void AddFileEntry(string filePath);

        /// <summary>
        /// Removes an file name from the RecentFileList.
        /// </summary>
        /// <param name="filePath">File path to remove.</param>
        void RemoveFileEntry(string filePath);

        /// <summary>
        /// Determine, whether this list contains a given file entry.
        /// </summary>
        /// <param name="filePath">File path to locate.</param> 
        /// <returns>True, if the file has been located.</returns>
        bool ContainsFileEntry(string filePath);

        /// <summary>
        /// return an array, contains all recent files
        /// </summary>
        /// <returns>an array of string contains all recent files</returns>
        string[] ToArray();
    }
}
