namespace Syritia.Fdt.Mediator.Configuration
{
    using System;

#pragma warning disable SA1629 // Documentation text must end with a period
    using Syritia.Fdt.Container;

    /// <summary>
    /// Interface to configure the Fdt Mediator.
    /// </summary>
    public interface IFdtMediatorConfiguration
    {
#pragma warning restore SA1629 // Documentation text must end with a period
        /// <summary>
        /// Gets or sets a value indicating whether gets or sets the doing of a autmatic topology scan after a project is opened.
        /// </summary>
        /// <value>True if automatic topology scan is on, otherwise false.</value>
        bool AutomaticTopologyScan { get; set; }

        /// <summary>
        /// Gets or sets the default project directory path.
        /// </summary>
        /// <value>path to the default project directory.</value>
        string DefaultProjectDirectory { get; set; }

        /// <summary>
        /// Gets or sets directory of FDT templates.
        /// </summary>
        /// <value>directory of FDT templates.</value>
        string DefaultTemplateDirectory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether checking of installed DTM in catalog, do not use it.
        /// </summary>
        /// <value>True if checking of installed DTM is disabled, otherwise false.</value>
        bool DisableDTMCatalogInstalledCheck { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enables/disables the new DTM management functionallity to the Control Container.
        ///  - if false -> disable DTM Catalog management.
        /// </summary>
        /// <value>True if new management functionality is enabled, otherwise false..</value>
        bool DTMCatalogManagement2 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether displays or not DTM catalog groups.
        /// </summary>
        /// <value>True if dtm catalog group is shown, otherwise false.</value>
        bool DTMCatalogShowGroupBars { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether the bus address type shall be used in DTM instances names (true) or not (default - false).
        ///  To have effect, the flag has to be set before OpenProject is called.
        /// </summary>
        /// <value>true if bus address type is used in dtm name, otherwise false.</value>
        bool DtmNameDisplayBusAddress { get; set; }

        /// <summary>
        /// Gets or sets the used pattern for DTM name display.
        /// </summary>
        /// <value>The pattern to display Dtm names.</value>
        DtmNameDisplayPattern DtmNameDisplayPattern { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets if silent update is enabled or not.
        /// </summary>
        /// <value>True if silent update is enabled, otherwise false.</value>
        bool DTMSilentUpdate { get; set; }

        /// <summary>
        /// Gets or sets the date of the last catalog update.
        /// </summary>
        /// <value>Date of the last catalog update.</value>
        DateTime DTMUpdateLastDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets how often the catalog is update.
        /// </summary>
        /// <value>Index of update option value.</value>
        int DTMUpdateOption { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets a value indicating whether it is allowed to have a integrated project management, no longer used.
        /// </summary>
        /// <value>True if the participants of project with UnitRef are automatically taken from the Unit referenced by UnitRef.</value>
        bool IntegratedProjectManagement { get; set; }

        /// <summary>
        /// Gets or sets the LANSettingProxyAddress property.
        /// </summary>
        /// <value>Proxy address of LAN connection.</value>
        string LANSettingProxyAddress { get; set; }

        /// <summary>
        /// Gets or sets the LANSettingProxyIENoProxy property.
        /// </summary>
        /// <value>No Proxy settings of LAN connection.</value>
        int LANSettingProxyIENoProxy { get; set; }

        /// <summary>
        /// Gets or sets the LANSettingProxyPort property.
        /// </summary>
        /// <value>The proxy port of LAN connection.</value>
        string LANSettingProxyPort { get; set; }

        /// <summary>
        /// Gets or sets the LANSettingUseSystemCredential property.
        /// </summary>
        /// <value>True if the system credential should be used on the LAN connection, otherwise false.</value>
        bool LANSettingUseSystemCredential { get; set; }

        /// <summary>
        /// Gets or sets the last catalog modification comment.
        /// </summary>
        /// <value>The last DTM Catalog Modification comment.</value>
        DateTime LastDTMCatalogModificationComment { get; set; }

        /// <summary>
        /// Gets or sets the last catalog modification flag.
        /// </summary>
        /// <value>The last DTM Catalog Modification flag.</value>
        string LastDTMCatalogModificationFlag { get; set; }

        /// <summary>
        /// Gets or sets the maximum count of Dtm instances.
        /// </summary>
        /// <value>Max count of Dtm instances.</value>
        int MaxCountDtmInstance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether error messages should be shown to the user (true) or suppressed (false).
        /// </summary>
        /// <value>True if error messages should be popped up, otherwise false.</value>
        bool PopupErrorMessages { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether pressed AcitveX buttons can be printed (true) or not (false).
        /// </summary>
        /// <value>True if invoked ActiveX can be printed, otherwise false.</value>
        bool PrintAsHtmlDocument { get; set; }

        /// <summary>
        /// Gets or sets gets or sets the maximum allowed length of the recent file list.
        /// </summary>
        /// <value>path of recently used projects.</value>
        uint RecentFileListMaxListLength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether channel access Dtms should be shown, otherwise filtered or not.
        /// </summary>
        /// <value>True if channels should be shown, otherwise false.</value>
        bool ShowChannels { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the standard function shall be automaticall activated when a topology scan is been done.
        /// </summary>
        /// <value>True if standard function shall automatically activated after topology scan is done, otherwise false.</value>
        bool StandardFunctionAfterTopologyScan { get; set; }

        /// <summary>
        /// Gets or sets the projectfile path which should be opened at startup of the Fdt Mediator by default.
        /// { string.empty, STATUP_OPEN_PRJ or STARTUP_OPEN_TPL or STARTUP_NEW_PRJ }.
        /// </summary>
        /// <value>Path of startup open selection.</value>
        string StartUpOpenSelection { get; set; }

        /// <summary>
        /// Gets or sets the template path which should be opened at startup of the Fdt Mediator per Default.
        /// only if StartUpOpenSelection is set to STARTUP_OPEN_TPL.
        /// </summary>
        /// <value>The startup open template.</value>
        string StartUpOpenTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether setting tag of the TabPage of the FdtControl container should be done (true) or not (false).
        /// </summary>
        /// <value>True if title bar update should be suppressed, otherwise false.</value>
        bool SuppressTitleBarUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether configures when the automated topology scan is done after loadig a project from a template. A template is a fixed project.
        ///  When this flag is set false the automatic scan is not done if the project is is loaded from a template.
        ///  Default: true (scan is done)
        /// </summary>
        /// <value>True if load a project should include start a topology scan automatically.</value>
        bool TopologyScanAfterTemplateLoaded { get; set; }

        /// <summary>
        /// Gets or sets the topology scan mismatch URL.
        /// </summary>
        /// <value>Url for the topology scan mismatch.</value>
        string TopologyScanMismatchURL { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether tag naming should be checked for unexpected duplicates or not.
        /// </summary>
        /// <value>True if unique names always are on, otherwise false.</value>
        bool UniqueNamesAlwaysOn { get; set; }

        /// <summary>
        /// Gets or sets the pattern according to which the unique tag names mechanism operates.
        /// </summary>
        /// <value>The pattern of unique names.</value>
        string UniqueNamesPattern { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets whether tag naming should be checked for unexpected duplicates or not.
        /// </summary>
        /// <value>True if unique names shall be used, otherwise false.</value>
        bool UseUniqueNames { get; set; }
    }
}
