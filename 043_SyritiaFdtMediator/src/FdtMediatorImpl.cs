/*
 * Connects the hosting component framework, its UI framework and one FDT container. When startup
 * completes, it fetches the services and hooks up event handlers. Project create, open, save and
 * close calls go through BasicFrameOperations, and container events become editor windows, modal
 * dialogs, message boxes, progress display and log entries. Startup runs in a fixed order from the
 * StartupCompleting handler: services, then application configuration, then the container with its
 * recent-file list and disk catalog, then the progress and topology-scan forms and the
 * deactivated-menu table. Three dictionaries, keyed by invoke id and by editor frame, let a
 * repeated open request reuse an editor and let close events find the right frame. On termination
 * the configuration and recent files are written back, and the framework, container, login, role,
 * UI and recent-file subscriptions are detached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.Mediator.Configuration;
using Syritia.Fdt.Mediator.Controls;
using Syritia.Fdt.Mediator.Properties;
using Syritia.Fdt.UI.Controls;

using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Mediator;
using Syritia.UIFramework;
using Syritia.UserManagement;
using Syritia.Internal.Fdt.Container.Manager;
using MessageSeverity = Syritia.Components.MessageSeverity;

#pragma warning disable 1591

namespace Syritia.Fdt.Mediator {
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
  [SyritiaComponentService(typeof (IFdtMediator2))]
  public partial class FdtMediator : SyritiaComponent, IServiceProvider, IFdtMediator, IFdtMediator2, IFdtMediatorUIEvents, IFdtMediatorDeactivatedMenuEntry {
    /// <summary>
    /// Created by InitializeProgressControl once the container exists. The project-verified and
    /// catalog-updated handlers call EndDisplay on it before they report their results.
    /// </summary>
    private ProgressForm progressForm;
    /// <summary>
    /// Opened before every topology scan. Its three events let a scan be rolled back by saving the
    /// project to a temporary file first and reloading that file later.
    /// </summary>
    private TopologyScanWizardForm topologyScanWizardForm;
    private ActiveControlType activeControl;
    /// <summary>
    /// These three sections are read once in InitializeFdtContainer. They stay null until startup
    /// has completed, and an object of another type in a section also leaves the field null.
    /// </summary>
    private FdtContainerConfiguration fdtContainerConfiguration;
    private FdtUserConfiguration fdtUserConfiguration;
    private FdtStoreConfiguration fdtStoreConfiguration;

    /// <summary>
    /// Queried by SetUserLevel for the rights that decide the container's user level and its
    /// administrator and OEM flags.
    /// </summary>
    private IAuthorizationService authorizationService;

    /// <summary>
    /// Filled from the RecentFiles section and handed to the RecentFileList constructor. It is
    /// rebuilt from RecentFileList.RecentFiles after every change and written back as an array when
    /// the program terminates.
    /// </summary>
    private List<RecentFileListEntryConfiguration> recentFileListEntryConfigurations;
    /// <summary>
    /// Holds the full filter entries read from configuration. dtmFilterProgId holds only their
    /// ProgId strings, and only that list goes to the container.
    /// </summary>
    private List<DtmCatalogFilterEntryConfiguration> dtmCatalogFilterEntryConfigurations;
    private ApplicationConfiguration applicationConfiguration;

    /// <summary>
    /// Created in the constructor, before any service exists. Its updateEnded event can lead on to
    /// the DTM catalog dialog.
    /// </summary>
    private DTMWebUpdate webUpdateManager;
    private readonly ResourceManager resourceManager;
    /// <summary>
    /// Supplies the localized names of the standard application ids that are used in editor
    /// captions. It is loaded from a separate UI assembly.
    /// </summary>
    private readonly ResourceManager fdtUiResourceManager;
    /// <summary>
    /// uiFramework, synchronizeInvoke, progress, storageHandler, authentication, roleAccess and
    /// pathService are fetched in InitializeServices. A missing service stops startup with
    /// ServiceNotFoundException.
    /// </summary>
    private IUIFramework2 uiFramework;
    /// <summary>
    /// Carries form work onto the UI thread. Its Invoke method is also handed to the container as
    /// the container's own invoke callback.
    /// </summary>
    private ISynchronizeInvoke synchronizeInvoke;
    private ISyritiaComponentFramework componentFramework;
    private IStorageHandler storageHandler;
    /// <summary>
    /// Created in InitializeFdtContainer. ProjectFilePath, the command checks' callers and the
    /// event handlers use it without a null test, so they depend on startup having completed.
    /// </summary>
    private Syritia.Fdt.Container.SyritiaFdtContainer syritiaFdtContainer;
    /// <summary>
    /// These three are resolved on first use and then cached by GetMessageLogs, GetMessageLog and
    /// GetGeneralMessageLog.
    /// </summary>
    private IMessageLogs2 messageLogs2;
    private IMessageLog2 usedMessageLog;
    private IMessageLog2 generalMessageLog;
    private IAuthentication authentication;
    private IRoleAccess roleAccess;
    private ISyritiaApplicationPathService pathService;
    /// <summary>
    /// invokeIdEditorTable, editorInvokeIdTable and invokeIdProjectNodeTable are filled together
    /// when a DTM user interface opens as a docked editor, and emptied together when the container
    /// reports it closed. editorInvokeIdTable is the reverse lookup of invokeIdEditorTable.
    /// </summary>
    private readonly IDictionary<string, IEditorFrame2> invokeIdEditorTable;
    private readonly IDictionary<IEditorFrame2, string> editorInvokeIdTable;
    private readonly IDictionary<string, IProjectNode> invokeIdProjectNodeTable;
    /// <summary>
    /// Maps a project name to its saved file path. ProjectFilePath looks up the open project here,
    /// and other code reaches the table through SolutionLocationTable.
    /// </summary>
    private readonly IDictionary<string, string> solutionLocations;
    private IProjectNode selectedNode;
    private IRecentFileList recentFileList;
    /// <summary>
    /// Built lazily by the DtmFilterProgId property. CreateFdtContainer reads that property, so
    /// creating the first container also reads the filter section.
    /// </summary>
    private IList<string> dtmFilterProgId;
    private IProgress progress;
    /// <summary>
    /// These flags guard the Attach and Detach methods. A subscription is added only while its flag
    /// is NoEventsAttached and removed only while it is EventsAttached.
    /// </summary>
    private EventAttachStatus componentFrameworkEventsAttachStatus;
    private EventAttachStatus uiFrameworkEventsAttachStatus;
    private EventAttachStatus syritiaFdtContainerEventsAttachStatus;
    private EventAttachStatus recentFileListEventsAttachStatus;
    private EventAttachStatus authenticationEventsAttachStatus;
    private EventAttachStatus roleAccessEventsAttachStatus;
    private readonly string usedMessageLogCategoryName;
    private readonly string generalMessageLogCategoryName;
    private string defaultProjectDirectory;
    private string defaultTemplateDirectory;
    private string projectFileFilter;
    /// <summary>
    /// Set from the command line through CmdLineProject. InitializeStartupDefaultProject opens it
    /// in preference to the configured startup action.
    /// </summary>
    private string cmdlineProject;
    /// <summary>
    /// True only while ReadCatalogFromDisk loads the catalog. fdtContainer_CatalogChanged checks it
    /// so that loading does not immediately write the same catalog back to disk.
    /// </summary>
    private bool initializeCatalog;
    /// <summary>
    /// True from the first shown progress event until a hide event. It pairs every progress.Begin
    /// with one progress.End.
    /// </summary>
    private bool initializeProgress;
    /// <summary>
    /// Set by topologyScanWizardForm_PrepareTopologyScanRollback and read by the rollback handler,
    /// which reloads the project saved there.
    /// </summary>
    private string currentTemporaryProjectFilePath;
    /// <summary>
    /// Set while editor_Closing or userControl_Closing is running. CloseEditor and
    /// userControl_Closing check it so that a close does not re-enter itself.
    /// </summary>
    private bool editorIsClosing;
    /// <summary>
    /// Set when the startup action loads a template. syritiaFdtContainer_ProjectLoaded uses it to
    /// decide on a topology scan and then clears it.
    /// </summary>
    private bool templateLoading;
    public string parametersString;
    public IFdtChannelParameters fdtChannelParameters;
    public IDtmParameters parametersObject;
    /// <summary>
    /// Highest percentage shown in the current run. Lower values are dropped, and the field returns
    /// to 0 at 100 or when the progress is hidden.
    /// </summary>
    private short lastProgress;
    /// <summary>
    /// Prepared by the control-opened handlers when a control is to be shown as a dialog. The
    /// ShowModalDialog handler shows it and clears the field, and the closing handler closes it if
    /// no editor matches the invoke id.
    /// </summary>
    private FdtModalDialog modalDialog;
    /// <summary>
    /// Set by InitializeApplicationConfiguration. It disables the save commands and adds a demo
    /// marker to the window title.
    /// </summary>
    private bool demoVersion;
    /// <summary>
    /// Set when termination begins so that TraceWrapper_ErrorOccurred no longer pops up the message
    /// log.
    /// </summary>
    private bool isShutdownInProgress;
    /// <summary>
    /// Its ids are removed by CloseUIControl when a docked user control closes.
    /// </summary>
    private readonly InvokeIdManager invokeIdObjectManager;
    /// <summary>
    /// Fake progress value for marquee operations. It restarts at 0 on Start and Stop and grows by
    /// 20 with each text update.
    /// </summary>
    private float counter;
    private bool interactiveMode = true;

    /// <summary>Creates a new instance of FdtMediator.</summary>
    public FdtMediator() {
      // Every field set here is independent of the host's services, which do not exist yet. Those
      // are fetched later in InitializeServices.
      activeControl = ActiveControlType.FdtView;
      usedMessageLogCategoryName = "FDT";
      generalMessageLogCategoryName = "General";
      resourceManager = new ResourceManager("Syritia.Fdt.Mediator.FdtMediatorResource", Assembly.GetExecutingAssembly());
      // The UI resource assembly is loaded by name during construction. If it cannot be loaded,
      // Assembly.Load throws and no mediator is created.
      fdtUiResourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.Load("Syritia.Fdt.UIImpl"));
      // The capacity of 5 is only a starting size; these tables grow as more editors open.
      invokeIdEditorTable = new Dictionary<string, IEditorFrame2>(5);
      editorInvokeIdTable = new Dictionary<IEditorFrame2, string>(5);
      invokeIdProjectNodeTable = new Dictionary<string, IProjectNode>(5);
      solutionLocations = new Dictionary<string, string>(5);
      this.webUpdateManager = new DTMWebUpdate(this);
      // When a web update ends, webUpdateManager_updateEnded checks whether the catalog dialog
      // should follow.
      this.webUpdateManager.updateEnded += webUpdateManager_updateEnded;
      invokeIdObjectManager = new InvokeIdManager(resourceManager, 5);
    }

    /// <summary>
    /// Dictionary with information about menu command IDs which are saved during action execution.
    /// </summary>
    private MultiDictionary<string, string> deactivatedMenuEntryList;

    /// <summary>
    /// Runs on a timer thread once the demo period has passed. It shows the exit box modally and
    /// then ends the process with exit code 0, without the Terminating handler, so configuration
    /// and recent files are not written back.
    /// </summary>
    private static void OnDemoTimer(object source, ElapsedEventArgs e) {
      var exitMsgBox = new ExitMsgBox();
      exitMsgBox.ShowDialog();
      Environment.Exit(0);
    }

    /// <summary>Releases the FDT container.</summary>
    protected override void Dispose(bool disposing) {
      // The base class is disposed first and the container after it, and only on an explicit
      // Dispose, never from a finalizer path.
      base.Dispose(disposing);
      if (disposing)
        syritiaFdtContainer.Dispose();
    }

    #region ComponentFramework  

    #region SyritiaComponent

    /// <summary>Gets the FdtMediator's commands. The commands of any FDT relevant components for the UI should also
    /// be added.</summary>
    public override IEnumerable Commands {
      // Builds a new array of command objects on every read, each bound to this mediator. The last
      // three come from DtmFunctionCommandFactory instead of direct construction.
      get {
        return new Command[] {
          // file menu commands
          new FileNewCommand(this), new FileNewTemplateCommand(this), new FileOpenCommand(this),
          new FileSaveCommand(this), new FileSaveAsCommand(this), new FileExportCommand(this), new FileCloseCommand(this), new FileVerifyCommand(this), new FilePropertiesCommand(this), new FilePrintCommand(this),
	        new FileRecentFilesCommand(this), new FileQuitCommand(this),
          // print
          new PrintTreeCommand(this), new PrintTreeFromSelectionCommand(this), new PrintCatalogCommand(this),
          // edit menu commands
          new EditAddCommand(this), new EditCutCommand(this), new EditCopyCommand(this), new EditPasteCommand(this), new EditDeleteCommand(this),
	        // device menu commands
          new DeviceConnectCommand(this), new DeviceDisconnectCommand(this), new DeviceUploadCommand(this), new DeviceDownloadCommand(this), new DeviceAbortCommand(this), new DeviceOnlineParameter(this),
	        new DeviceOfflineParameter(this), new DeviceOnlineCompare(this), new DeviceOfflineCompare(this), new DeviceConfiguration(this), new DeviceTopologyScan(this), new DeviceObserve(this),
          new DeviceDiagnosis(this), new DeviceInfoCommand(this), new DeviceImportExportCommand(this), new DeviceFunctionsCommand(this),
	        // extras menu commands
          new ExtrasCatalogManagementCommand(this), new GetParameterCommand(this), new SetParameterCommand(this), DtmFunctionCommandFactory.CreateDtmLiveListCommand(this),
          DtmFunctionCommandFactory.CreateDtmTopologyCommand(this), DtmFunctionCommandFactory.CreateDtmPortListCommand(this)
        };
      }
    }

    #endregion

    #endregion

    #region IFdtMediator Members

    /// <summary>Gets the ActiveControl. The FdtMediator stores this property for internal usage.</summary>
    /// <value>The ActiveControl. Default value is ActiveControl.FdtView.</value>
    public ActiveControlType ActiveControl {
      get { return activeControl; }
      set { activeControl = value; }
    }

    #region MessageLog

    /// <summary>
    /// Provides the FDT message log only, used in all Syritia.Fdt components for logging.
    /// </summary>
    public IMessageLog2 UsedMessageLog {
      // Resolves the FDT category log on first access through GetMessageLog and returns the cached
      // instance afterwards.
      get { return GetMessageLog(); }
    }

    /// <summary>Gets the used AuthorizationService.</summary>
    public IAuthorizationService AuthorizationService {
      get { return authorizationService; }
    }

    /// <summary>
    /// The used message log name (FDT) used in the message log service.
    /// </summary>
    public string UsedMessageLogCategoryName {
      get { return usedMessageLogCategoryName; }
    }

    #endregion

    #region Configuration

    /// <summary>Gets / Sets the configuration of the mediator.</summary>
    public FdtMediatorConfiguration FdtMediatorConfiguration {
      // Reads the section again on every access. A missing section throws
      // ConfigurationMissingException, and a section of another type gives null. Code that changes
      // a value and wants it stored assigns the object back through the setter, as
      // SetDefaultTemplateDirectory does.
      get { return ReadConfiguration("Syritia.Fdt.Mediator.Configuration") as FdtMediatorConfiguration; }

      // A null assignment is ignored, so the stored section cannot be cleared through this
      // property.
      set {
        if (value != null)
          WriteConfiguration("Syritia.Fdt.Mediator.Configuration", value);
      }
    }

    /// <summary>
    /// Gets / Sets the path to the project, which shall directly be openend after application startup.
    /// </summary>
    public string CmdLineProject {
      get { return cmdlineProject; }
      // A null assignment keeps the previous command-line project.
      set {
        if (value != null)
          cmdlineProject = value;
      }
    }

    /// <summary>Gets the configuration settings of the FdtContainer.</summary>
    public FdtContainerConfiguration FdtContainerConfiguration {
      get { return fdtContainerConfiguration; }
    }

    /// <summary>Gets the configuration settings for the FdtUser.</summary>
    public FdtUserConfiguration FdtUserConfiguration {
      get { return fdtUserConfiguration; }
    }

    /// <summary>Gets the configuration settings for the project storage.</summary>
    public FdtStoreConfiguration FdtStoreConfiguration {
      get { return fdtStoreConfiguration; }
    }

    /// <summary>Gets / Sets the configuration for the default project directory.</summary>
    public string DefaultProjectDirectory {
      get { return defaultProjectDirectory; }
      set { defaultProjectDirectory = value; }
    }

    /// <summary>Gets / Sets the configuration for the default template directory.</summary>
    public string DefaultTemplateDirectory {
      get { return defaultTemplateDirectory; }
      set { defaultTemplateDirectory = value; }
    }

    #endregion

    #region MetaDataExplorer

    /// <summary>Gets the path of the project, if a project is open and was stored before, otherwise "". Each
    /// assignment to this property will reset the property to the value "".</summary>
    public string ProjectFilePath {
      // Returns an empty string when no project is open or the table is empty. Otherwise it
      // indexes by project name, so if the table has entries but none for this project, the
      // indexer throws KeyNotFoundException.
      get {
        string retVal = string.Empty;

        if ((syritiaFdtContainer.Project != null) && (solutionLocations != null) && (solutionLocations.Count>0))
          retVal = solutionLocations[syritiaFdtContainer.Project.Name];

        return retVal;
      }
    }

    /// <summary>
    /// Gets the start up action which the user has choosed in the configuration dialog.
    /// </summary>
    public string ChoosedStartUpAction {
      get {
        // Returns the raw enum id string that InitializeStartupDefaultProject switches on, such as
        // LoadEmptyProject or LoadTemplateProject.
        return FdtMediatorConfiguration.StartUpAction.EnumId;
      }
    }

    /// <summary>Gets the schema directory of all XML files.</summary>
    public string XmlSchemaDirectory {
      // Reflects any override that InitializeFdtContainer wrote into FdtPaths from the path
      // service.
      get { return FdtPaths.FdtSchemasPath; }
    }

    /// <summary>Gets / Sets the project node which is currently selected.</summary>
    public IProjectNode SelectedNode {
      get {
        return selectedNode;
      }
      set {
        // Assigning the node that is already selected (by Equals) stores it again but pushes no
        // new SelectionObject, so the UI framework sees only real changes. When nothing was
        // selected before, any value, null included, is pushed.
        bool nodeEqualed = false;

        if (selectedNode != null && selectedNode.Equals(value))
          nodeEqualed = true;

        selectedNode = value;

        if (!nodeEqualed)
          uiFramework.SelectedObject = new SelectionObject(selectedNode);
      }
    }

    #endregion
    #region Functions

    #region properties

    #region Internal properties

    internal IDictionary<string, string> SolutionLocationTable {
      get { return solutionLocations; }
    }

    /// <summary>Gets the ProgressForm. This is an complete UI control.</summary>
    /// <value>The ProgressForm.</value>
    internal ProgressForm ProgressForm {
      get { return progressForm; }
    }

    /// <summary>Gets the first found FdtContainer.</summary>
    /// <value>The first found FdtContainer.</value>
    internal ISyritiaFdtContainer SyritiaFdtContainer {
      get { return syritiaFdtContainer; }
    }

    /// <summary>Gets the handle of the main window.</summary>
    /// <value>The handle of the main window.</value>
    internal IWin32Window MainWinHandle {
      get {
        // On Windows the process main window handle is used directly. The form search runs only
        // when that handle is zero.
        IntPtr handle = Process.GetCurrentProcess().MainWindowHandle;
        // Mono reports no main window handle, and its message boxes need an owner that is a control:
        // the program's first visible top-level form (what the handle names on Windows) stands for it.
        if (handle == IntPtr.Zero) {
          foreach (Form form in Application.OpenForms)
            if (form.Visible && form.TopLevel && form.Owner == null && !form.Modal)
              return form;
          // If no form qualifies, the ISynchronizeInvoke service is used when it is itself a
          // window. Otherwise the zero handle is wrapped as it is.
          if (synchronizeInvoke is IWin32Window uiParent)
            return uiParent;
        }
        return new WindowWrapper(handle);
      }
    }

    /// <summary>Windows framework used in the component.</summary>
    /// <value>The used framework.</value>
    internal IUIFramework2 UIFramework {
      get { return uiFramework; }
    }

    /// <summary>ComponentFramework gives information about the components.</summary>
    /// <value>The used ComponentFramework.</value>
    internal ISyritiaComponentFramework SyritiaComponentFramework {
      get { return componentFramework; }
    }

    /// <summary>Gets the resource manager.</summary>
    /// <value>The resource manager.</value>
    internal ResourceManager ResourceManager {
      get { return resourceManager; }
    }

    /// <summary>
    /// Gets the list of the recently used files.
    /// </summary>
    internal IRecentFileList RecentFileList {
      // Lazy creation also runs AttachSyritiaFdtContainerEvents, so the container must already
      // exist before this property is first read.
      get {
        if (recentFileList == null)
          InitializeRecentFileList();

        return recentFileList;
      }
    }

    /// <summary>
    /// Gets the DtmFilter which shall be used in the DtmCatalogManagement
    /// </summary>
    internal IList<string> DtmFilterProgId {
      get {
        // Built on the first read, which is normally the CreateFdtContainer call made during
        // startup.
        if (dtmFilterProgId == null)
          InitializeDtmCatalogFilterList();

        return dtmFilterProgId;
      }
    }

    /// <summary>Gets the manager of the invoke ids.</summary>
    internal InvokeIdManager InvokeIdObjectManager {
      get { return invokeIdObjectManager; }
    }

    #endregion

    #region IFdtMediator
    /// <summary>Gets the File name filter for Project files.</summary>
    /// <value>The File name filter for Project files.</value>
    public string ProjectFileFilter {
      get { return projectFileFilter; }
    }

    #endregion

    public DTMWebUpdate WebUpdateManager {
      get { return webUpdateManager; }
    }

    /// <summary>Gets / Sets the file extension of project files.</summary>
    public string ProjectFileExtension {
      // Goes through FdtStoreConfiguration, which is null before InitializeFdtContainer runs.
      get { return FdtStoreConfiguration.ProjectFileExtension; }
      set { FdtStoreConfiguration.ProjectFileExtension = value; }
    }

    /// <summary>Gets / Sets whether the DTM catalog shows group bars.</summary>
    public bool DTMCatalogShowGroupBars {
      // These three properties get and set through a freshly read configuration object each time.
      get { return FdtMediatorConfiguration.DTMCatalogShowGroupBars; }
      set { FdtMediatorConfiguration.DTMCatalogShowGroupBars = value; }
    }

    /// <summary>Gets / Sets whether unique names are used.</summary>
    public bool UseUniqueNames {
      get { return FdtMediatorConfiguration.UseUniqueNames; }
      set { FdtMediatorConfiguration.UseUniqueNames = value; }
    }

    /// <summary>Gets / Sets whether unique names are always enforced.</summary>
    public bool UniqueNamesAlwaysOn {
      get { return FdtMediatorConfiguration.UniqueNamesAlwaysOn; }
      set { FdtMediatorConfiguration.UniqueNamesAlwaysOn = value; }
    }

    #endregion

    #region methods

    #region FdtMediator
    /// <summary>Checks if the new project command can be executed.</summary>
    public CommandStates CanExecuteNewProjectCommand() {
      // Opening and creating projects need only the container, so they stay enabled even in demo
      // mode.
      if (syritiaFdtContainer != null)
        return CommandStates.Enabled;
      return CommandStates.Disabled;
    }

    /// <summary>Checks if the open project command can be executed.</summary>
    public CommandStates CanExecuteOpenProjectCommand() {
      if (syritiaFdtContainer != null)
        return CommandStates.Enabled;
      return CommandStates.Disabled;
    }

    /// <summary>Checks if the save project command can be executed.</summary>
    public CommandStates CanExecuteSaveProjectCommand() {
      // Saving needs an open project and is blocked in demo mode. Closing, checked below, stays
      // possible in demo mode.
      if (syritiaFdtContainer != null && syritiaFdtContainer.Project != null && !demoVersion)
        return CommandStates.Enabled;
      return CommandStates.Disabled;
    }

    /// <summary>Checks if the save project as command can be executed.</summary>
    public CommandStates CanExecuteSaveProjectAsCommand() {
      if (syritiaFdtContainer != null && syritiaFdtContainer.Project != null && !demoVersion)
        return CommandStates.Enabled;
      return CommandStates.Disabled;
    }

    /// <summary>Checks if the close project command can be executed.</summary>
    public CommandStates CanExecuteCloseProjectCommand() {
      if (syritiaFdtContainer != null && syritiaFdtContainer.Project != null)
        return CommandStates.Enabled;
      return CommandStates.Disabled;
    }

    /// <summary>Create a new empty project.</summary>
    /// <returns>True if creation was successfull, false otherwise.</returns>
    public bool NewProject() {
      // The interactive project operations hand this mediator, the storage handler, the message
      // logs and the FDT category name to BasicFrameOperations, which does the work.
      return BasicFrameOperations.CreatNewProject(this, storageHandler, GetMessageLogs(), usedMessageLogCategoryName);
    }

    /// <summary>Create a new empty project and save it as the provided file.</summary>
    /// <returns>True if creation was successfull, false otherwise.</returns>
    public bool NewProject(string projectPath) {
      // Creates the project from the given file. The template startup path uses this overload with
      // the template file.
      return BasicFrameOperations.CreatNewProject(this, projectPath, storageHandler, GetMessageLogs(), usedMessageLogCategoryName);
    }

    /// <summary>Open an existing project.</summary>
    /// <returns>True if the project could be opened, false otherwise.</returns>
    public bool OpenProject() {
      return BasicFrameOperations.OpenProject(this, storageHandler, GetMessageLogs(), usedMessageLogCategoryName);
    }

    /// <summary>Open the project altogether with it's DTMs of the specified project file silently.
    /// No message box and settings about notifications will be displayed.</summary>
    /// <param name="projectPath">Project file to be opened.</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>True if the project could be opened, false otherwise.</returns>
    public IProject OpenProjectSilent(string projectPath, CancellationToken cancellationToken = default(CancellationToken)) {
      // Takes no message logs and passes the cancellation token through. It returns the project
      // object from BasicFrameOperations rather than a success flag.
      return BasicFrameOperations.OpenProjectSilent(this, projectPath, storageHandler, cancellationToken);
    }

    /// <summary>Open an existing project.</summary>
    /// <param name="projectPath">The path of the project.</param>
    /// <returns>True if the project could be opened, false otherwise.</returns>
    public bool OpenProject(string projectPath) {
      return BasicFrameOperations.OpenProject(this, projectPath, storageHandler, GetMessageLogs(), usedMessageLogCategoryName);
    }

    /// <summary>Open an existing project.</summary>
    /// <param name="stream">The stream containing the project.</param>
    /// <returns>True if the project could be opened, false otherwise.</returns>
    public bool OpenProject(Stream stream) {
      // The stream variants of open and save get neither a path nor the message logs.
      return BasicFrameOperations.OpenProject(this, storageHandler, stream);
    }

    /// <summary>Checks the programm for demo version.</summary>
    /// <returns>True if the programm is an demo version, false otherwise.</returns>
    public bool IsDemoVersion() {
      return demoVersion;
    }

    /// <summary>
    /// Gets the list of recently used files as full path names, consisting of folder path and filename.
    /// </summary>
    public IEnumerable<string> RecentFiles {
      get {
        // Reading this can create the recent-file list, with the container precondition noted at
        // RecentFileList.
        return RecentFileList.RecentFiles;
      }
    }

    /// <summary>Save the current project to the last given location.</summary>
    /// <returns>True if it could be saved, false otherwise.</returns>
    public bool SaveProject() {
      // Without a path, BasicFrameOperations decides where the last save location is.
      return BasicFrameOperations.SaveProject(this, storageHandler);
    }

    /// <summary>Save the current project to the given location.</summary>
    /// <param name="projectFilePath">The path, where to save the project to.</param>
    /// <returns>True if it could be saved, false otherwise.</returns>
    public bool SaveProject(string projectFilePath) {
      return BasicFrameOperations.SaveProject(projectFilePath, this, storageHandler);
    }

    /// <summary>Save the current project to the given stream.</summary>
    /// <param name="stream">The stream, where to save the project to.</param> 
    /// <returns>True if it could be saved, false otherwise.</returns> 
    public bool SaveProject(Stream stream) {
      return BasicFrameOperations.SaveProject(this, storageHandler, stream);
    }

    /// <summary>Save the current to a specified file.</summary>
    /// <returns>True if it could be saved, false otherwise.</returns>
    public bool SaveProjectAs() {
      return BasicFrameOperations.SaveProjectAs(this, storageHandler);
    }

    /// <summary>Close the current project.</summary>
    /// <returns>True if it could be closed, false otherwise.</returns>
    public bool CloseProject() {
      return BasicFrameOperations.CloseProject(this, storageHandler, GetMessageLogs(), usedMessageLogCategoryName);
    }

    /// <summary>Close the given project silently.</summary>
    /// <param name="fdtProject">The project to close.</param>
    /// <returns>True if it could be closed, false otherwise.</returns>
    public bool CloseProjectSilent(IProject fdtProject) {
      // Closes the given project object instead of the container's current one, without any user
      // interaction.
      return BasicFrameOperations.CloseProjectSilent(this, fdtProject);
    }

    /// <summary>Determines if a Project is open.</summary>
    public bool IsProjectOpen {
      get {
        return syritiaFdtContainer != null && syritiaFdtContainer.Project != null;
      }
    }

    /// <summary>Determines if the Project has changed.</summary>
    public bool IsProjectChanged {
      get {
        // False when no project is open; ProjectChanged is read only when a project exists.
        return syritiaFdtContainer != null && syritiaFdtContainer.Project != null && syritiaFdtContainer.Project.ProjectChanged;
      }
    }

    /// <summary>
    /// Used for interactive work. Should be set to false when command line options are provided.
    /// </summary>
    public bool InteractiveMode {
      get { return interactiveMode; }
      set { interactiveMode = value; }
    }
    #endregion

    #region SyritiaComponent

    /// <summary>Initializes the SyritiaComponent.</summary>
    public override void Initialize() {
      // Only the component framework and its events are set up here. Every other service is
      // fetched when the framework raises StartupCompleting.
      base.Initialize();

      componentFramework = ComponentFramework;

      if (componentFramework == null)
        throw new ServiceNotFoundException("ComponentFramework");

      AttachComponentFrameworkEvents();
    }
    #endregion

    #region IServiceProvider Members

    object IServiceProvider.GetService(Type serviceType) {
      // Answers only a request for exactly ISyritiaFdtContainer, compared by Type equality rather
      // than assignability. Any other request returns null, and before startup even that answer is
      // null.
      if (serviceType.Equals(typeof (ISyritiaFdtContainer)))
        return syritiaFdtContainer;
      return null;
    }

    #endregion
    #endregion

    #region private methods

    /// <summary>Initializes the service instances which are directly related to the FDT Mediator.</summary>
    private void InitializeServices() {
      // Services are fetched in a fixed order, and the method throws at the first missing one. The
      // fields after it then stay null and no events are attached.
      uiFramework = GetService(typeof (IUIFramework2)) as IUIFramework2;
      if (uiFramework == null)
        throw new ServiceNotFoundException("IUIFramework2");

      synchronizeInvoke = GetService(typeof (ISynchronizeInvoke)) as ISynchronizeInvoke;
      if (synchronizeInvoke == null)
        throw new ServiceNotFoundException("ISynchronizeInvoke");

      progress = GetService(typeof (IProgress)) as IProgress;
      if (progress == null)
        throw new ServiceNotFoundException("IProgress");

      storageHandler = GetService(typeof (IStorageHandler)) as IStorageHandler;
      if (storageHandler == null)
        throw new ServiceNotFoundException("IStorageHandler");

      authorizationService = GetService(typeof (IAuthorizationService)) as IAuthorizationService;
      if (authorizationService == null)
        throw new ServiceNotFoundException("IAuthorizationService");

      authentication = GetService(typeof (IAuthentication)) as IAuthentication;
      if (authentication == null)
        throw new ServiceNotFoundException("IAuthentication");

      roleAccess = GetService(typeof (IRoleAccess)) as IRoleAccess;
      if (roleAccess == null)
        throw new ServiceNotFoundException("IRoleAccess");

      pathService = GetService(typeof(ISyritiaApplicationPathService)) as ISyritiaApplicationPathService;
      if (pathService == null)
        throw new ServiceNotFoundException("ISyritiaApplicationPathService");

      // Events are attached only after every service has been found, so a failed startup leaves no
      // half-attached handlers.
      AttachUIFrameworkEvents();
      AttachAuthorizationEvents();
      AttachRoleAccessEvents();
    }

    /// <summary>
    /// Initializes the controls for managing the progress bar.
    /// </summary>
    public void InitializeProgressControl() {
      // Public, and it needs the container, so it is called after InitializeFdtContainer.
      progressForm = new ProgressForm();
      progressForm.Initialize(syritiaFdtContainer);
    }

    /// <summary>
    /// Initializes the topology scan wizard form.
    /// </summary>
    public void InitializeTopologyScanWizardForm() {
      topologyScanWizardForm = new TopologyScanWizardForm();
      // Reads MainWinHandle and the automatic-scan settings from the configuration at this moment.
      topologyScanWizardForm.Initialize(SyritiaFdtContainer, MainWinHandle, FdtMediatorConfiguration.AutomaticTopologyScan,
        FdtMediatorConfiguration.TopologyScanMismatchURL);
      // The prepare handler saves a temporary copy, the rollback handler reloads it, and the
      // finish handler may start the default standard function.
      topologyScanWizardForm.PrepareTopologyScanRollback += topologyScanWizardForm_PrepareTopologyScanRollback;
      topologyScanWizardForm.DoTopologyScanRollback += topologyScanWizardForm_DoTopologyScanRollback;
      topologyScanWizardForm.TopologyScanFinished += topologyScanWizardForm_TopologyScanFinished;
    }

    /// <summary>
    /// Initializes the fdtContainer control.
    /// </summary>
    private void InitializeFdtContainer() {
      // The path service can override the device description and schema paths. FdtPaths exposes
      // them as static properties, which are set by reflection that also reaches non-public
      // setters. The schema override must come before the container is built from
      // FdtPaths.FdtSchemasPath.
      string deviceDescriptionPath = pathService.GetPath("DeviceDescriptions", null);
      if (!string.IsNullOrEmpty(deviceDescriptionPath))
      {
        typeof(FdtPaths).GetProperty("DeviceDescriptionPath", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, deviceDescriptionPath, null);
      }
      // The catalog file sits in the application data folder, and ReadCatalogFromDisk may look for
      // it again beside the assembly.
      string dtmCatalogPath = Path.Combine(ApplicationPaths.ApplicationDataPath, "DTMCatalog.dat");

      // read Container Configuration
      ConfigurationService.Sections["Syritia.Fdt.Mediator.Configuration"].ConfigurationChanged += FdtMediator_ConfigurationChanged;
      // FdtMediator_ConfigurationChanged, subscribed just above, reacts to later changes of the
      // mediator section. ReadConfiguration throws when a section is missing, which stops startup
      // here.
      fdtContainerConfiguration = ReadConfiguration("Syritia.Fdt.Container.Configuration") as FdtContainerConfiguration;

      // read Store Configuration
      fdtStoreConfiguration = ReadConfiguration("Syritia.Fdt.Store.Configuration") as FdtStoreConfiguration;
      
      // read User Configuration
      fdtUserConfiguration = ReadConfiguration("Syritia.Fdt.User.Configuration") as FdtUserConfiguration;


      // The filter stored in the store configuration is a resource key, and it is resolved to the
      // dialog filter text here.
      projectFileFilter = CommonResourceService.GetString(fdtStoreConfiguration.ProjectFileFilter, true);

      // The container configuration can be null when its section holds another type, so its schema
      // cache path is read with ?. and the path service decides the result.
      string xmlSchemasPath = pathService.GetPath("FDTSchemas", fdtContainerConfiguration?.XmlSchemaCachePath);
      if (!string.IsNullOrEmpty(xmlSchemasPath))
      {
        typeof(FdtPaths).GetProperty("FdtSchemasPath", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, xmlSchemasPath, null);
      }
      

      // set paths with path attribute
      if (!ComponentFramework.IsComponentAvailable("Syritia.Project.SolutionManager")) {
        // Runs only when no solution manager component is present. Otherwise both default
        // directories stay null unless they are assigned through their properties.
        SetDefaultProjectDirectory(FdtMediatorConfiguration.DefaultProjectDirectory);
        SetDefaultTemplateDirectory(FdtMediatorConfiguration.DefaultTemplateDirectory);
      }
      // TraceWrapper's events are static, so these subscriptions keep the mediator reachable until
      // ComponentFramework_Terminating removes them.
      TraceWrapper.UserMessage += TraceWrapper_UserMessage;
      TraceWrapper.TraceSourceAdded += TraceWrapper_TraceSourceAdded;

      // Termination detaches this handler under the same setting, read again at that point, so
      // both reads must give the same answer for the subscription to be removed.
      if (FdtMediatorConfiguration.PopupErrorMessages)
        TraceWrapper.ErrorOccured += TraceWrapper_ErrorOccurred;

      // The container starts at the anonymous user level. SetUserLevel raises it once an identity
      // is known.
      syritiaFdtContainer = (Syritia.Fdt.Container.SyritiaFdtContainer) CreateFdtContainer(UserLevel.Anonymous, this.Site);

      // prepare managements
      InitializeRecentFileList();
      // InitializeRecentFileList, called just above, has already attached the container events, so
      // they are in place before the catalog is read.
      AttachRecentFileListEvents();

      // The catalog is loaded last. initializeCatalog stops the CatalogChanged handler from
      // writing the file back during the load.
      ReadCatalogFromDisk(dtmCatalogPath);
    }

    /// <inheritedoc />
    public ISyritiaFdtContainer CreateFdtContainer(UserLevel userlevel = UserLevel.Anonymous, ISite site = null)
    {
      // Every call builds a new container with the current configuration and the UI thread's
      // Invoke as its callback. Only the one created in InitializeFdtContainer is stored and wired
      // to the mediator's events. fdtContainerConfiguration must already be read, or the
      // constructor arguments throw NullReferenceException.
      var container = new Syritia.Fdt.Container.SyritiaFdtContainer("FdtDefaultUser", userlevel, false, false, FdtMediatorConfiguration.MaxCountDtmInstance, FdtPaths.FdtSchemasPath, fdtContainerConfiguration.PrivateDialogsEnabled, synchronizeInvoke.Invoke, fdtContainerConfiguration.FdtOperationsThreadUsage,fdtContainerConfiguration.OnlineOperationsThreadUsage, fdtContainerConfiguration.ThreadApartmentState, DtmFilterProgId)
      {
        Site = site
      };

      // New containers take the DTM name display pattern from the mediator section.
      // FdtMediator_ConfigurationChanged updates it later.
      container.SetDtmNameDisplayPattern(FdtMediatorConfiguration.DtmNameDisplayPattern, FdtMediatorConfiguration.DtmNameDisplayBusAddress);

      return container;
    }

    private void InitializeRecentFileList() {
      // Every call replaces both the entry list and the RecentFileList object. The attach-status
      // guard makes only the first call subscribe to the container events.
      recentFileListEntryConfigurations = new List<RecentFileListEntryConfiguration>(10);

      // A missing section throws ConfigurationMissingException out of ReadConfiguration. A section
      // of another type simply yields an empty list.
      RecentFileListEntryConfiguration[] recentFileEntries = ReadConfiguration("Syritia.Fdt.Mediator.RecentFiles") as RecentFileListEntryConfiguration[];
      if (recentFileEntries != null)
        foreach (var r in recentFileEntries)
          recentFileListEntryConfigurations.Add(r);

      // The list length limit comes from the mediator section and is stored back there whenever
      // the recent files change.
      recentFileList = new RecentFileList(recentFileListEntryConfigurations, FdtMediatorConfiguration.RecentFileListMaxListLength);

      AttachSyritiaFdtContainerEvents();
    }

    private void InitializeDtmCatalogFilterList() {
      dtmCatalogFilterEntryConfigurations = new List<DtmCatalogFilterEntryConfiguration>(10);
      dtmFilterProgId = new List<string>(10);

      // A missing filter section throws here, and so out of the DtmFilterProgId getter and
      // CreateFdtContainer. A section of another type gives an empty filter.
      DtmCatalogFilterEntryConfiguration[] dtmCatalogFilterEntries = ReadConfiguration("Syritia.Fdt.Mediator.DtmCatalogFilter") as DtmCatalogFilterEntryConfiguration[];
      if (dtmCatalogFilterEntries != null)
        foreach (var r in dtmCatalogFilterEntries) {
          dtmCatalogFilterEntryConfigurations.Add(r);
          dtmFilterProgId.Add(r.ProgId); /* use only the ProgId attribute value in Syritia.Fdt.Container */
        }
    }

    private void InitializeApplicationConfiguration() {
      try {
        // A missing section is caught and treated like a section with an unknown application guid.
        applicationConfiguration = ReadConfiguration("Syritia.Fdt.Mediator.ApplicationConfiguration") as ApplicationConfiguration;
      }
      catch (ConfigurationMissingException) {
        applicationConfiguration = null;
      }
      // Any application configuration other than one whose ApplicationGuid equals fullVersionGuid
      // switches on demo mode.
      if ((applicationConfiguration != null && applicationConfiguration.ApplicationGuid != fullVersionGuid) || (applicationConfiguration == null)) {
        demoVersion = true;
        // The timer raises Elapsed on a thread pool thread. OnDemoTimer ends the process at the
        // first tick, so the interval is the demo session length.
        var aTimer = new System.Timers.Timer(7200000); // 2 hours
        aTimer.Elapsed += OnDemoTimer;
        aTimer.Enabled = true;

        // The demo marker is added to the current title. SetMainFormProjectInfo later rebuilds the
        // title with its own demo prefix.
        uiFramework.SolutionName = uiFramework.SolutionName + " *** Demo *** ";
      }
    }

    private void InitializeDeactivatedMenuEntryList()
    {
      DeactivateFdtMenuEntriesConfiguration[] deactivatedMenuCmdList = null;
      // The table is built once, and later calls keep it. A missing section, or one of another
      // type, leaves it empty instead of stopping startup.
      if (deactivatedMenuEntryList == null)
      {
        deactivatedMenuEntryList = new MultiDictionary<string, string>();
        try
        {
          deactivatedMenuCmdList = ConfigurationService.ReadConfiguration("Syritia.Fdt.Mediator.DeactivateFdtMenuEntryList") as DeactivateFdtMenuEntriesConfiguration[];
        }
        catch (ConfigurationMissingException)
        {
          deactivatedMenuCmdList = null;
        }

        if (deactivatedMenuCmdList != null)
        {
          foreach (var r in deactivatedMenuCmdList)
          {
            // Each configured entry adds one menu id under the ProgId of its DTM.
            // GetDeactivatedMenuEntriesforDtm reads them back.
            deactivatedMenuEntryList.Add(r.ProgId, r.MenuId);
          }
        }
      }
    }

    /// <summary>
    /// Selects the startup workspace on FDT application startup
    /// </summary>
    private void InitializeStartupDefaultProject() {
      // If a project is already open, e.g. from commandline --project or from Project module,
      // do not open anything
      if (syritiaFdtContainer.Project != null)
        return;

      // A command-line project takes precedence over the configured startup action. With no
      // mediator section readable this method throws from the getter instead of doing nothing.
      var config = FdtMediatorConfiguration;
      if (config != null) {
        if (!string.IsNullOrEmpty(cmdlineProject))
        {
          OpenProject(cmdlineProject);
          return;
        }

        // Only the three listed action ids do anything; any other id opens no project.
        switch(config.StartUpAction.EnumId) {
          case "LoadEmptyProject":
            NewProject();
            break;
          case "LoadLastProject":
            // Opens the first entry of the recent list. With an empty list no project is opened at
            // all.
            if(RecentFileList.RecentFiles.Count > 0)
              OpenProject(RecentFileList.RecentFiles[0]);
            break;
          case "LoadTemplateProject":
            // load default template (set in FDT configuration file)
            if (string.IsNullOrEmpty(config.StartUpOpenTemplate)) {
              // With no template configured, the template action falls back to an empty project.
              NewProject();
              break;
            }
            // With an empty DTM catalog the template branch opens nothing, not even an empty
            // project.
            if (syritiaFdtContainer.DtmCatalog.DtmTypes.Count > 0)
            {
              // Set before the template is opened so that syritiaFdtContainer_ProjectLoaded can
              // start a topology scan for it.
              templateLoading = true;

              string fileName = "";
              // The template name is combined with DefaultTemplateDirectory. For example,
              // directory D:\Templates and name Plant.fdt give D:\Templates\Plant.fdt. An absolute
              // name is returned as it is by Path.Combine, and a null directory leaves the name
              // relative to the current directory.
              if (config.DefaultTemplateDirectory != null)
                fileName = Path.Combine(config.DefaultTemplateDirectory, config.StartUpOpenTemplate);
              else
                fileName = config.StartUpOpenTemplate;
              if (!File.Exists(fileName))
              {
                // When the template file is missing, the Templates folder beside the executing
                // assembly is copied into the default template directory, overwriting files with
                // the same name.
                string sourceDir = Path.Combine(Path.GetDirectoryName((Assembly.GetExecutingAssembly()).Location), "Templates");
                if (Directory.Exists(sourceDir))
                {
                  string[] files;
                  // Copy files to user folder
                  try {
                    // The folder of the expected template file is created even when
                    // DefaultTemplateDirectory is null, although nothing is copied in that case.
                    if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                      Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    files = Directory.GetFiles(sourceDir);
                    foreach (string file in files)
                      if (config.DefaultTemplateDirectory != null)
                        File.Copy(file, Path.Combine(config.DefaultTemplateDirectory, Path.GetFileName(file)), true);
                  }
                  catch (Exception e) {
                    // Copy failures are only traced. The check below then decides between the
                    // template and an empty project.
                    Trace.WriteLine("InitializeStartupDefaultProject: "+e.Message);
                  }
                }
              }
              // The template opens only if the file exists after the copy attempt. Otherwise an
              // empty project is created.
              if (File.Exists(fileName))
                NewProject(fileName);
              else
                NewProject();
            }
            break;
        }
      }
    }

    /// <summary>
    /// Shows the initial dialogs.
    /// </summary>
    public void InitializeStartupDialogs() {

      // DTM update has higher priority
      if (InitializeMustShowDTMUpdateDialog())
        InitializeShowDTMUpdateDialog();
      else if (InitializeMustShowCatalogDialog()) {
        // silent update from project
        if (FdtMediatorConfiguration.DTMSilentUpdate)
          SilentUpdateCatalog(false);
        else
          InitializeShowCatalogDialog();
      }
    }

    /// <summary>
    /// Returns true, if the update type is available and the DTM update dialog shall be shown.
    /// </summary>
    /// <returns></returns>
    protected bool InitializeMustShowDTMUpdateDialog()
    {
      // The DTM update dialog is offered only when the application config file has a
      // DTMWebServiceSection with at least one type mapping, and the mediator section allows it.
      var config = FdtMediatorConfiguration;
      if (config == null)
        return false;
      var webServiceMap = System.Configuration.ConfigurationManager.GetSection(DTMWebServiceSection.SectionName) as DTMWebServiceSection;
      if ((webServiceMap == null) || (webServiceMap.TypeMappings.Count == 0))
        return false;
      // AfterWeek uses whole days. For example, 6 days and 23 hours since the last update gives
      // Days = 6 and returns false, while 7 days returns true.
      switch (config.DTMUpdateOption)
      {
        case DTMUpdateOptions.OnEveryStartup:
          return true;
        case DTMUpdateOptions.AfterWeek:
          DateTime dateTime = config.DTMUpdateLastDate;
          TimeSpan span = DateTime.Now - dateTime;
          return (span.Days > 6);
        default:
          return false;
      }
    }

    /// <summary>
    /// Tries en-US, then en-GB, then the current culture. A day/month-ambiguous string is therefore
    /// read month-first. If all three fail, a fixed fallback value built in the code is returned
    /// instead of throwing.
    /// </summary>
    private DateTime GetDateTimeFromString(string datetime)
    {
      DateTime dateTime;
      var culture = new CultureInfo("en-US");
      bool dateTimeParsed = DateTime.TryParse(datetime, culture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.NoCurrentDateDefault, out dateTime);
      if (dateTimeParsed == false)
      {
        var culture2 = new CultureInfo("en-GB");
        dateTimeParsed = DateTime.TryParse(datetime, culture2, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.NoCurrentDateDefault, out dateTime);
      }
      if (dateTimeParsed == false)
      {
        dateTimeParsed = DateTime.TryParse(datetime, null, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.NoCurrentDateDefault, out dateTime);
      }
      if (dateTimeParsed == false)
      {
        dateTime = new DateTime(1900, 1, 1, 12, 0, 0);
      }
      return dateTime;
    }
    /// <summary>
    /// Returns true, if the value in the DTM catalog info file is different from the flag in FDT configuration file.
    /// </summary>
    /// <returns></returns>
    public bool IsNewDTMInstalled()
    {
      // Also reports a new DTM when the catalog file in application data does not exist yet.
      // InitializeMustShowCatalogDialog writes the mediator section as a side effect.
      return (InitializeMustShowCatalogDialog() || !File.Exists(Path.Combine(ApplicationPaths.ApplicationDataPath, "DTMCatalog.dat")));
    }

    /// <summary>
    /// Returns true, if the value in the DTM catalog info file is different from the flag in FDT configuration file.
    /// </summary>
    /// <returns></returns>
    protected bool InitializeMustShowCatalogDialog() {
      // Compares ModificationFlag and ModificationComment under HKLM
      // SOFTWARE\FDT\DTMCatalogUpdates with a fresh DtmCatalogInfoFile. That file's empty fields
      // are first filled from the last values stored in the mediator section.
      var config = FdtMediatorConfiguration;
      if (config != null) {
        // The configuration can switch the whole registry check off, in which case no catalog
        // change is ever reported.
        if (config.DisableDTMCatalogInstalledCheck)
          return false;
        var key = Microsoft.Win32.Registry.LocalMachine;
        key = key.OpenSubKey(@"SOFTWARE\FDT\DTMCatalogUpdates", false);
        // A missing registry key means that no catalog change is reported.
        if (key == null)
          return false;
        string newModificationComment = "";
        // A missing value makes GetValue return null and ToString throw. The empty catch then
        // leaves the string empty.
        try {
          newModificationComment = key.GetValue("ModificationComment").ToString();
        }
        catch {
        }
        string newModificationFlag = "";
        try {
          newModificationFlag = key.GetValue("ModificationFlag").ToString();
        }
        catch {
        }
        var info = new DtmCatalogInfoFile();
        // The current mediator section is written back before the comparison starts.
        ConfigurationService.WriteConfiguration("Syritia.Fdt.Mediator.Configuration", config);
        if (string.IsNullOrEmpty(info.ModificationFlag)) {
          info.ModificationFlag = config.LastDTMCatalogModificationFlag;
        }
        if (string.IsNullOrEmpty(info.ModificationComment)) {
          // The stored comment is a DateTime, and only its short time string serves as the
          // fallback comment.
          info.ModificationComment = config.LastDTMCatalogModificationComment.ToShortTimeString();
        }
        // A non-empty registry flag that differs from the stored one wins first. For example,
        // stored flag 3 and registry flag 4 returns true and copies both registry values into the
        // info object.
        if (!string.IsNullOrEmpty(newModificationFlag) && (newModificationFlag != info.ModificationFlag)) {
          info.ModificationComment = newModificationComment;
          info.ModificationFlag = newModificationFlag;
          return true;
        }
        // Otherwise a non-empty comment that differs reports a change. string.Compare here is
        // culture- and case-sensitive, so a change of case alone counts.
        if (!string.IsNullOrEmpty(newModificationComment)) {
          if (string.Compare(newModificationComment, info.ModificationComment)!=0) {
            info.ModificationComment = newModificationComment;
            info.ModificationFlag = newModificationFlag;
            return true;
          }
          return false;
        }
      }
      return false;
    }

    /// <summary>
    /// Shows the DTM update dialog
    /// </summary>
    protected void InitializeShowDTMUpdateDialog()
    {
      var config = FdtMediatorConfiguration;
      // The date used by the AfterWeek rule is set on the configuration object once
      // CheckForWebUpdate returns.
      webUpdateManager.CheckForWebUpdate();
      config.DTMUpdateLastDate = DateTime.Now;
    }

    protected void webUpdateManager_updateEnded(object sender, CancelEventArgs e)
    {
      // After a web update ends, the catalog dialog follows only when the registry reports a
      // catalog change. The cancel flag in the arguments is not read.
      if (InitializeMustShowCatalogDialog())
        InitializeShowCatalogDialog();
    }

    /// <summary>
    /// Shows the DTM catalog management dialog
    /// </summary>
    protected void InitializeShowCatalogDialog() {
      // The mediator section chooses between two catalog management dialogs. Both are shown
      // modally with the container.
      if (!FdtMediatorConfiguration.DTMCatalogManagement2)
      {
        var dtmCatalogManagement = new DtmCatalogManagement();
        dtmCatalogManagement.Init(syritiaFdtContainer);
        dtmCatalogManagement.ShowDialog();
      }
      else
      {
        var dtmCatalogManagement2 = new DtmCatalogManagement2();
        dtmCatalogManagement2.Init(syritiaFdtContainer);
        dtmCatalogManagement2.ShowDialog();
      }
    }

    public void SilentUpdateCatalog(bool runSynchronous) {
      // Every catalog entry is first marked as not belonging to the user catalog.
      // SilentUpdateCatalog_CatalogUpdated marks all entries of the updated catalog as user
      // entries again and then saves.
      foreach (IDtmProxy dtmCatalogItem in syritiaFdtContainer.DtmCatalog.DtmTypes)
        dtmCatalogItem.IsUserCatalogObject = false;
      if (runSynchronous)
      {
        // The container events are detached around a synchronous update so that the regular
        // CatalogUpdated handler, with its progress end and result box, does not run.
        DetachSyritiaFdtContainerEvents();
        syritiaFdtContainer.StartUpdateCatalogSynchronous();
        // Called directly with null arguments, because no event reaches it on this path.
        SilentUpdateCatalog_CatalogUpdated(null, null);
        AttachSyritiaFdtContainerEvents();
      }
      else
      { 
        // The asynchronous path adds a handler that removes itself on the first CatalogUpdated.
        // The regular CatalogUpdated handler also runs alongside it.
        syritiaFdtContainer.CatalogUpdated += SilentUpdateCatalog_CatalogUpdated;
        syritiaFdtContainer.StartUpdateCatalog();
      }
    }

    private void SilentUpdateCatalog_CatalogUpdated(object sender, CatalogUpdatedEventArgs e) {
      syritiaFdtContainer.CatalogUpdated -= SilentUpdateCatalog_CatalogUpdated;
      foreach (IDtmProxy dtmCatalogItem in syritiaFdtContainer.DtmCatalog.DtmTypes)
        dtmCatalogItem.IsUserCatalogObject = true;
      syritiaFdtContainer.SaveCatalog();
      // Passing nulls reuses the CatalogChanged handler to write DTMCatalog.dat, unless a disk
      // load is in progress.
      fdtContainer_CatalogChanged(null, null);
    }

    private void SetDefaultProjectDirectory(string defaultProjectDirectory) {
      // A configured directory is made absolute against the current directory. An empty or null
      // one becomes a folder under the user's documents, named by the DefaultDir resource, and
      // that value is put into the configuration object.
      if (!string.IsNullOrEmpty(defaultProjectDirectory)) {
        this.defaultProjectDirectory = defaultProjectDirectory.Clone() as string;
        this.defaultProjectDirectory = Path.GetFullPath(this.defaultProjectDirectory);
      }
      else {
        this.defaultProjectDirectory = Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.Personal),
          resourceManager.GetString("DefaultDir"));
        FdtMediatorConfiguration.DefaultProjectDirectory = this.defaultProjectDirectory;
      }
      // The open and save dialogs start in this directory and require it to exist.
      Directory.CreateDirectory(this.defaultProjectDirectory);
    }

    private void SetDefaultTemplateDirectory(string defaultTemplateDirectory) {
      // Unlike the project directory, a null argument leaves the field unchanged. Only an empty
      // string brings in the documents-folder default, which is written back through the
      // FdtMediatorConfiguration setter. The template directory is not created here.
      if (defaultTemplateDirectory != null && defaultTemplateDirectory.Length > 0) {
        this.defaultTemplateDirectory = defaultTemplateDirectory.Clone() as string;
        if (this.defaultTemplateDirectory != null && this.defaultTemplateDirectory.Length > 0)
          this.defaultTemplateDirectory = Path.GetFullPath(this.defaultTemplateDirectory);
      }
      if (defaultTemplateDirectory != null && defaultTemplateDirectory.Length < 1) {
        this.defaultTemplateDirectory = Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.Personal),
          resourceManager.GetString("DefaultTemplateDir"));
        FdtMediatorConfiguration config = FdtMediatorConfiguration;
        config.DefaultTemplateDirectory = this.defaultTemplateDirectory;
        FdtMediatorConfiguration = config;
      }
    }

    private static void UpdatePanelUISettings(Panel panel, Control includedControl) {
      // Centers the panel in its parent. The frame test allows 40 pixels of slack, so padding and
      // the 3D border are used even when the control is slightly larger than the parent. For
      // example, a parent 500 high and a control 530 high give 500-530+40 = 10 > 0, a panel height
      // of 550 and y = (500-550)/2 = -25.
      const int offset = 10;
      if (panel.Parent.Height - includedControl.Height  +4*offset >0 &&
        panel.Parent.Width - includedControl.Width + 4 * offset >0 ) {
        panel.Size = new Size(includedControl.Width + 2 * offset, includedControl.Height + 2 * offset);
        panel.Padding = new Padding(10);
        panel.BorderStyle = BorderStyle.Fixed3D;
      }
      else {
        panel.Size = new Size(includedControl.Width, includedControl.Height);
        panel.BorderStyle = BorderStyle.None;
      }
      
      int y = (panel.Parent.Height - panel.Height) / 2;
      int x = (panel.Parent.Width - panel.Width) / 2;

      panel.Location = new Point(x, y);
      panel.Update();
    }

    private IApplicationId GetApplicationId(string functioncall) {
      IApplicationId node = null;
      var settings = new XmlReaderSettings {
        IgnoreWhitespace = true, IgnoreComments = true, IgnoreProcessingInstructions = true
      };
      // Searches for the first appId:ApplicationId descendant by its prefixed name, so a call that
      // uses another prefix gives null. Malformed XML makes the reader throw XmlException to the
      // caller.
      XmlReader xmlReader = XmlReader.Create(new StringReader(functioncall), settings);
      if (xmlReader.ReadToDescendant("appId:ApplicationId")) {
        node = new Syritia.Internal.Fdt.Container.XmlWrapper.ApplicationId(resourceManager, xmlReader);
      }
      return node;
    }

    private object ReadConfiguration(string configSectionName) {
      // Turns a null section into ConfigurationMissingException, so callers either catch that
      // exception or stop.
      var sectionObject = ConfigurationService.ReadConfiguration(configSectionName);
      if (sectionObject == null)
        throw new ConfigurationMissingException(configSectionName);
      return sectionObject;
    }

    private void WriteConfiguration(string configSectionName, object configuration) {
      // A single configuration object is written through one overload. Anything else, such as the
      // recent-file entries array, goes through the list-item array overload.
      SyritiaComponentConfiguration configurationValue = configuration as SyritiaComponentConfiguration;
      if (configurationValue != null)
        ConfigurationService.WriteConfiguration(configSectionName, configurationValue);
      else
        ConfigurationService.WriteConfiguration(configSectionName,
                                                configuration as SyritiaComponentConfigurationListItem[]);
    }

    private void OnFdtMediatorConfigurationChanged(FdtMediatorConfigurationChangedEventArgs args)
    {
      // Raises FdtMediatorConfigurationChanged, which FdtMediator_ConfigurationChanged does after
      // it has applied a changed section.
      if (FdtMediatorConfigurationChanged != null)
      {
        FdtMediatorConfigurationChanged(this, args);
      }
    }

    public event EventHandler<FdtMediatorConfigurationChangedEventArgs> FdtMediatorConfigurationChanged;

    /// <summary>
    /// Makes sure the names of the DTMs in the project are unique, if configured.
    /// </summary>
    /// <returns>False if no project is open or the project was closed, true otherwise.</returns>
    private bool EnforceUniqueNames() {
      // Returns false only when no project is open, or when the user cancels under
      // UniqueNamesAlwaysOn, which closes the project. Callers use false to mark a load as failed.
      if (syritiaFdtContainer.Project == null)
        return false;

      if (FdtMediatorConfiguration.UseUniqueNames) {
        if (!syritiaFdtContainer.Project.IsUniqueNames) {
          // An empty project is switched to unique names without asking the user.
          if (syritiaFdtContainer.Project.Children == null || syritiaFdtContainer.Project.Children.Count == 0) {
            syritiaFdtContainer.Project.EnforceUniqueNames();
          }
          else {
            // Collects all DTM nodes top-down and compares distinct names with the node count. For
            // example, names A, B, A give 2 distinct names out of 3, so IsUniqueNames becomes
            // false and the dialog appears.
            IList<IProjectNode> nodes = TreeMethods.TraversingTree(syritiaFdtContainer.Project, SearchType.Recursive, NodeOrder.TopDown, NodeType.Dtm, ResourceManager);
            syritiaFdtContainer.Project.IsUniqueNames = nodes.Select(x => x.Name).Distinct().Count() == nodes.Count;
            if (!syritiaFdtContainer.Project.IsUniqueNames) {
              syritiaFdtContainer.Project.UniqueNamesPattern = FdtMediatorConfiguration.UniqueNamesPattern;
              string text = null;
              if (FdtMediatorConfiguration.UniqueNamesAlwaysOn)
                text = ResourceManager.GetString("UniqueNamesAlwaysOnDlgText");
              else
                text = ResourceManager.GetString("UniqueNamesDlgText");

              if (MessageBox.Show(text, ResourceManager.GetString("UniqueNamesDlgTitle"), MessageBoxButtons.OKCancel,
                                  MessageBoxIcon.Information) == DialogResult.OK) {
                syritiaFdtContainer.Project.EnforceUniqueNames();
              }
              else {
                // Cancelling under AlwaysOn closes the project. Cancelling otherwise turns
                // UseUniqueNames off in the stored section, so later calls take the else branch
                // and do not ask again.
                if (FdtMediatorConfiguration.UniqueNamesAlwaysOn) {
                  syritiaFdtContainer.CloseProject();
                  return false;
                }
                FdtMediatorConfiguration config = FdtMediatorConfiguration;
                config.UseUniqueNames = false;
                WriteConfiguration("Syritia.Fdt.Mediator.Configuration", config);
              }
            }
          }
        }
      }
      else {
        // With the option off, the project flag is cleared on every call.
        syritiaFdtContainer.Project.IsUniqueNames = false;
      }
      return true;
    }

    private bool CloseUIControl(string invokeId) {
      bool closed = false;
      // Only drops the id from InvokeIdObjectManager. An unknown id returns false, which makes
      // userControl_Closing cancel the window close.
      if (InvokeIdObjectManager.ContainsInvokeId(invokeId)) {
        InvokeIdObjectManager.Remove(invokeId);
        closed = true;
      }
      return closed;
    }

    private string GetFunctionName(IProjectNode projectNode, int functionId) {
      // Returns the label of the DTM function with the matching id. It returns an empty string for
      // a null node, an id of 0 or below (GetFunctionId gives -1 on failure), a node that is not a
      // DTM, or no match.
      if (projectNode == null)
        return string.Empty;
      if (functionId <= 0)
        return string.Empty;

      var dtmProxy = projectNode as IDtmProxy;
      if (dtmProxy == null)
        return string.Empty;

      foreach (IAbstractBaseElement functionEntry in dtmProxy.Functions.FunctionEntries) {
        var function = functionEntry as IDtmFunction;
        if (function != null && function.FunctionId == functionId)
          return function.Label;
      }
      return string.Empty;
    }

    #endregion

    #region MessageLog methods

    internal IMessageLogs2 GetMessageLogs() {
      // The log service is resolved once and cached. Every log accessor goes through here and
      // throws ServiceNotFoundException if the service is missing.
      if (messageLogs2 == null) {
        messageLogs2 = GetService(typeof (IMessageLogs2)) as IMessageLogs2;
        if (messageLogs2 == null)
          throw new ServiceNotFoundException("MessageLogs2");
      }
      return messageLogs2;
    }

    internal IMessageLog2 GetMessageLog() {
      // Caches the FDT category log. GetGeneralMessageLog below does the same for the General
      // category.
      if (usedMessageLog == null)
        usedMessageLog = GetMessageLogs().GetMessageLog(usedMessageLogCategoryName);
      return usedMessageLog;
    }

    internal IMessageLog2 GetGeneralMessageLog() {
      if (generalMessageLog == null)
        generalMessageLog = GetMessageLogs().GetMessageLog(generalMessageLogCategoryName);
      return generalMessageLog;
    }

    internal void ClearMessageLogs() {
      // Clears only the FDT category, and only if a log with that name exists.
      IMessageLogs2 logs = GetMessageLogs();
      if (logs.GetMessageLog(usedMessageLogCategoryName) != null)
        logs.ClearMessageLog(usedMessageLogCategoryName);
    }

    internal void SetMainFormProjectInfo(string projectPath) {
      // The path appears as it is only when the file exists. Otherwise the localized unsaved
      // suffix is appended, and a null path gives the suffix alone. Demo mode puts its marker in
      // front.
      if (!FdtMediatorConfiguration.SuppressTitleBarUpdate) {
        string solutionName = "";
        if (projectPath != null && projectPath.Length > 0 && File.Exists(projectPath))
          solutionName = projectPath;
        else
          solutionName = projectPath + resourceManager.GetString("unsaved");

        if (!demoVersion)
          uiFramework.SolutionName = solutionName;
        else
          uiFramework.SolutionName = "*** Demo *** " + solutionName;
      }
    }

    #endregion

    #region DTMCatalog members

    /// <summary>
    /// Compared with ApplicationGuid from the application configuration section. Any other value
    /// means demo mode.
    /// </summary>
    private const string fullVersionGuid = "FULL-VERSION-GUID-PLACEHOLDER";

    /// <summary>
    /// Reads DTM catalog, saved to disk, and initializes the FDT Container catalog.
    /// </summary>
    /// <param name="path">Source directory</param>
    /// <returns>True if success</returns>
    private bool ReadCatalogFromDisk(string path) {
      bool returnValue = false;
      // PathFound may redirect a missing relative path to the assembly directory. Deserialization
      // errors are ignored and return false, while errors opening the file surface as a new
      // Exception. initializeCatalog is reset in finally either way.
      if (PathFound(ref path)) {
        initializeCatalog = true;

        try {
          using (FileStream stream = File.OpenRead(path)) {
            try {
              // The store assembly's binder maps type names while deserializing. The Simple
              // assembly format does not insist on exact assembly versions.
              var formatter = new BinaryFormatter { AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple, Binder = new Syritia.Fdt.Store.DeserializationBinder() };

              // Content that is not an IList<IDtmProxy> becomes null and is passed to LoadCatalog
              // as it is.
              IList<IDtmProxy> list = formatter.Deserialize(stream) as IList<IDtmProxy>;

              syritiaFdtContainer.LoadCatalog(list);

              returnValue = true;
            }
            catch {
            }
          }
        }
        catch {
          throw new Exception();
        }
        finally {
          initializeCatalog = false;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Writes DTM catalog, which is stored inside the FdtContainer, to disk.
    /// Overwrites if a file with the same name already exists.
    /// </summary>
    /// <param name="path">Directory, where the catalog shall be saved</param>
    /// <param name="dtmCatalog">FDT IDtmCatalog object reference.</param>
    /// <returns>True if success</returns>
    private static bool WriteCatalogtoDisk(string path, IDtmCatalog dtmCatalog) {
      bool returnValue = false;

      // CreateValidPath prepares the folder. Serialization and file errors inside the try are
      // ignored and give false.
      if (CreateValidPath(path)) {
        try {
          using (FileStream stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite)) {
            try {
              var formatter = new BinaryFormatter { AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple };

              // Writes the catalog's DtmTypes collection, which ReadCatalogFromDisk reads back as
              // an IList<IDtmProxy>.
              formatter.Serialize(stream, dtmCatalog.DtmTypes);
              returnValue = true;
            }
            catch {
            }
          }
        }
        catch {
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Checks the accessibility of paths. If not, the application path is checked instead.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>True if the path could be found.</returns>
    private static bool PathFound(ref string path) {
      bool returnValue = true;
      // If the path is not an existing file, it is retried as the assembly directory, a backslash
      // and the path. For example, DTMCatalog.dat becomes <assembly folder>\DTMCatalog.dat. The
      // ref argument is rewritten only when that file exists.
      if (!File.Exists(Path.GetFullPath(path))) {
        // if abort, check for installation path
        string assemblyLocation = Assembly.GetExecutingAssembly().Location;
        string directory = Path.GetDirectoryName(assemblyLocation);
        directory = directory + @"\" + path;
        if (!File.Exists(directory)) {
          returnValue = false;
        }
        else {
          path = directory;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Creates valid directory path for write access.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>True if the path could be created.</returns>
    private static bool CreateValidPath(string path) {
      string filepath;
      bool returnValue = true;
      filepath = Path.GetFullPath(path);
      // Does nothing when the file already exists. Otherwise it creates the folder and, on
      // Windows, grants full control with inheritance to files and subfolders. The method returns
      // true on every path, while CreateDirectory errors propagate.
      if (!File.Exists(filepath)) {
        string filedir = Path.GetDirectoryName(filepath);

        if (!Directory.Exists(filedir)) {
          Directory.CreateDirectory(filedir);
        }
        // Access rights for every user are Windows' own; Unix (Mono) has none to set.
        if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
          return returnValue;
        
        // The world SID is translated into the local account name, because that name differs
        // between Windows languages.
        string everyone = (new SecurityIdentifier(WellKnownSidType.WorldSid, null)
                                  .Translate(typeof(NTAccount)) as NTAccount).ToString();

        try {
          // add access rights for every user
          var dirSecurity = Directory.GetAccessControl(filedir);
          dirSecurity.AddAccessRule(new FileSystemAccessRule(everyone,
                                                            FileSystemRights.FullControl,
                                                            InheritanceFlags.ContainerInherit |
                                                            InheritanceFlags.ObjectInherit,
                                                            PropagationFlags.None, AccessControlType.Allow));
          Directory.SetAccessControl(filedir, dirSecurity);
        }
        catch (Exception) {
          // A failure to set the rights shows a box without an owner window and does not change
          // the result.
          MessageBox.Show(null, "Exception during setting access rights for " + filedir + " occured!", "Exception",
                          MessageBoxButtons.OK);
        }
      }
      return returnValue;
    }
    #endregion

    #region Authentication
    private void SetUserLevel() {
      UserLevel userLevel;
      // The highest matching right wins: PlanningEngineer, then Maintenance, then Operator,
      // otherwise Anonymous. For example, holding both the Maintenance and Operator rights gives
      // Maintenance.
      if (authorizationService.HasRight("FDT.PlanningEngineerLogin", null)) {
        userLevel = UserLevel.PlanningEngineer;
      }
      else if (authorizationService.HasRight("FDT.MaintenanceLogin", null)) {
        userLevel = UserLevel.Maintenance;
      }
      else if (authorizationService.HasRight("FDT.OperatorLogin", null)) {
        userLevel = UserLevel.Operator;
      }
      else {
        userLevel = UserLevel.Anonymous;
      }

      bool administator = false;
      // The administrator and OEM flags are independent of the level and of each other.
      if (authorizationService.HasRight("FDT.AdministratorLoginFlag", null)) {
        administator = true;
      }
      else {
        administator = false;
      }

      bool oemService = false;
      if (authorizationService.HasRight("FDT.OemServiceLoginFlag", null)) {
        oemService = true;
      }
      else {
        oemService = false;
      }


      // Without an identity the container is not updated and keeps its previous level.
      if (authentication.Identity != null) {
        syritiaFdtContainer.AuthorizeUser(userLevel, administator, oemService, authentication.Identity.Name);
      }
    }

    #endregion

    #region SyritiaFdtContainerEvents

    #region UI Events
    /// <summary>
    /// Delegate method to show a scan Results in a mainform thread.
    /// </summary>
    private delegate Object schowScanResultDelegate(object sender, TopologyScannedEventArgs e);

    private Object ShowScanResultInMainFormThread(object sender, TopologyScannedEventArgs e) {
      // Queued with BeginInvoke from TopologyScanned. It resets the wait cursor before showing the
      // modal result dialog, and its return value is not used.
      var topologyScanResult = new TopologyScanResult();
      topologyScanResult.Initialize(resourceManager, e.ProjectNode, e.Result);
      Cursor.Current = Cursors.Default;
      topologyScanResult.ShowDialog(MainWinHandle);
      return true;
    }

    /// <summary>
    /// Delegate method to show a catalog update results in a mainform thread.
    /// </summary>
    private delegate Object displayCatalogUpdateInformationDelegate(CatalogUpdatedEventArgs e);

    private Object DisplayCatalogUpdateInformationInMainThread(CatalogUpdatedEventArgs e) {
      // Only abort and error are reported; a successful update shows nothing.
      switch (e.OperationResult) {
        case OperationResult.Abort:
          MessageBox.Show(MainWinHandle, resourceManager.GetString("Catalog.Update.Aborted.Text"),
                          resourceManager.GetString("Catalog.Update.Aborted.Title"),
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
          break;
        case OperationResult.Error:
          MessageBox.Show(MainWinHandle, e.ErrorMessage,
                          resourceManager.GetString("Catalog.Update.Error.Title"),
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
          break;
      }
      return null;
    }

    /// <summary>
    /// Delegate method to show a verify results in a mainform thread.
    /// </summary>
    private delegate Object displayVerifyProjectResultDelegate(ProjectVerifiedEventArgs e);

    private Object DisplayVerifyProjectResultInMainThread(ProjectVerifiedEventArgs e) {
      switch (e.OperationResult) {
        case OperationResult.Success:
          // With missing DTMs, a successful verification lists them in a dialog instead of the
          // plain success box.
          if (e.MissingDtmProxies.Count < 1) {
            MessageBox.Show(MainWinHandle, resourceManager.GetString("File.Verify.Success.Text"),
                            resourceManager.GetString("File.Verify.Success.Title"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
          } else {
            var missingDtmProxieResult = new MissingDtmResult();
            missingDtmProxieResult.Init(resourceManager, e.MissingDtmProxies);
            missingDtmProxieResult.ShowDialog(MainWinHandle);
          }
          break;
        case OperationResult.Abort:
          MessageBox.Show(MainWinHandle, resourceManager.GetString("File.Verify.Aborted.Text"),
                          resourceManager.GetString("File.Verify.Aborted.Title"),
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
          break;
        case OperationResult.Error:
          MessageBox.Show(MainWinHandle, e.ErrorMessage,
                          resourceManager.GetString("File.Verify.Error.Title"),
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
          break;
      }
      return null;
    }

    /// <summary>
    /// Delegate method to show a remove results in a mainform thread.
    /// </summary>
    private delegate Object allowDtmProxyRemovalDelegate(CancelDtmProxyRemovingEventArgs e);
    private Object AllowDtmProxyRemovalInMainThread(CancelDtmProxyRemovingEventArgs e) {
      // Both resource strings contain the literal token DtmProxy.Name, which is replaced with the
      // DTM's name. Answering No sets Cancel, and the container sees it because the call comes
      // through a blocking Invoke.
      string title = resourceManager.GetString("DtmProxy.Removing.Title");
      string text = resourceManager.GetString("DtmProxy.Removing.Text");
      title = title.Replace("DtmProxy.Name", e.DtmProxy.Name);
      text = text.Replace("DtmProxy.Name", e.DtmProxy.Name);

      if (MessageBox.Show(MainWinHandle, text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                          MessageBoxDefaultButton.Button1) == DialogResult.No) {
        e.Cancel = true;
      }
      return null;
    }

    /// <summary>
    /// Delegate method to close an editor in a mainform thread.
    /// </summary>
    private delegate Object closeEditorDelegate(IEditorFrame2 editor);

    private Object CloseEditor(IEditorFrame2 editor) {
      // Returns at once while editor_Closing or userControl_Closing is running, since the
      // container's closing event can call back here during such a close. Exceptions from Close
      // are ignored, and the handlers are removed only after Close returns.
      if (editorIsClosing)
        return true;
      try {
        if (editor != null) {
          editor.Close();
          editor.Closing -= editor_Closing;
          editor.Closed -= editor_Closed;
        }
      }
      catch {
      } 
      return true;
    }

    private void CloseDialog() {
    }

    #endregion

    #region Events for SyritiaFdtContainer

    private void AttachSyritiaFdtContainerEvents() {
      // Guarded so that the subscriptions happen once, however often InitializeRecentFileList
      // runs.
      if (syritiaFdtContainerEventsAttachStatus == EventAttachStatus.NoEventsAttached) {
        syritiaFdtContainer.ActiveXControlOpened += fdtContainer_OnActiveXControlOpened;
        syritiaFdtContainer.ActiveXControlPreOpen += fdtContainer_OnActiveXControlPreOpen;
        syritiaFdtContainer.ActiveXControlClosing += syritiaFdtContainer_ActiveXControlClosing;
        syritiaFdtContainer.ActiveXControlClosed += fdtContainer_OnActiveXControlClosed;

        syritiaFdtContainer.ProjectCreated += syritiaFdtContainer_ProjectCreated;
        syritiaFdtContainer.ProjectLoaded += syritiaFdtContainer_ProjectLoaded;
        syritiaFdtContainer.ProjectClosed += syritiaFdtContainer_ProjectClosed;
        syritiaFdtContainer.ProjectVerified += syritiaFdtContainer_ProjectVerified;

        syritiaFdtContainer.CatalogChanged += fdtContainer_CatalogChanged;
        syritiaFdtContainer.CatalogUpdating += syritiaFdtContainer_CatalogUpdating;
        syritiaFdtContainer.CatalogUpdated += syritiaFdtContainer_CatalogUpdated;

        syritiaFdtContainer.TopologyScanned += syritiaFdtContainer_TopologyScanned;

        syritiaFdtContainer.ProjectNodeNameChanged += syritiaFdtContainer_ProjectNodeNameChanged;

        syritiaFdtContainer.DtmProxyRemoving += syritiaFdtContainer_DtmProxyRemoving;

        syritiaFdtContainer.ProgressChanged += syritiaFdtContainer_ProgressChanged;
        syritiaFdtContainer.ProgressEnded += syritiaFdtContainer_ProgressEnded;
        syritiaFdtContainer.MarqueeChanged += syritiaFdtContainer_MarqueeChanged;

        syritiaFdtContainer.UserDialogOpening += syritiaFdtContainer_UserDialogOpening;

        // Note: the standard FDT ErrorOccured will not trigger TraceWrapper.ErrorOccured
        //       (but Microsoft.TraceSource -based messages). We can not fix this in the DTMContainer
        //       as such (TraceWrapper), since this class is also used by other items. Resort to this additional handler
        syritiaFdtContainer.ErrorOccurred += syritiaFdtContainer_ErrorOccurred;

        // These handlers open the topology wizard, print documentation, handle ActiveX channel and
        // dialog requests, and show the prepared modal dialog.
        syritiaFdtContainer.BeforeTopologyScan += syritiaFdtContainer_BeforeTopologyScan;
        syritiaFdtContainer.PrintOccurred += syritiaFdtContainer_PrintOccurred;

        syritiaFdtContainer.FdtActiveX2CloseChannel += syritiaFdtContainer_FdtActiveX2CloseChannel;
        syritiaFdtContainer.FdtActiveX2OpenChannel += syritiaFdtContainer_FdtActiveX2OpenChannel;
        syritiaFdtContainer.FdtActiveX2OpenDialog += syritiaFdtContainer_FdtActiveX2OpenDialog;
        syritiaFdtContainer.FdtActiveX2OpenDialogChannel += syritiaFdtContainer_FdtActiveX2OpenDialogChannel;
        syritiaFdtContainer.ShowModalDialog += syritiaFdtContainer_ShowModalDialog;

        syritiaFdtContainerEventsAttachStatus = EventAttachStatus.EventsAttached;
      }
    }

    /// <summary>
    /// Attaches needed events of the SyritiaFdtContainer for the EmbeddedMediator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AttachSyritiaFdtContainerUiEvents()
    {
      // Not guarded by the attach flag, and it overlaps with AttachSyritiaFdtContainerEvents. Pair
      // it with DetachSyritiaFdtContainerUiEvents and use it only while the full set is detached,
      // or each of these handlers runs twice.
      syritiaFdtContainer.ActiveXControlOpened += fdtContainer_OnActiveXControlOpened;
      syritiaFdtContainer.ActiveXControlPreOpen += fdtContainer_OnActiveXControlPreOpen;
      syritiaFdtContainer.ActiveXControlClosing += syritiaFdtContainer_ActiveXControlClosing;
      syritiaFdtContainer.ActiveXControlClosed += fdtContainer_OnActiveXControlClosed;
    }

    private void syritiaFdtContainer_ShowModalDialog(object sender, ShowModalDialogEventArgs e) {
      // Shows the dialog prepared by a control-opened handler modally, then clears the field. If
      // nothing was prepared, nothing happens.
      if (modalDialog != null) {
        modalDialog.ShowDialog(MainWinHandle);
        modalDialog = null;
      }
    }

    private void syritiaFdtContainer_ErrorOccurred(object sender, ErrorOccurredEventArgs e) {
      // if the mediator is used as a backend only, this message later in the message log will make a popup
      // window to appear
      GetMessageLog().LocalizableMessage("DtmErrorOccurred@FDTResources", MessageSeverity.Error, e.DtmProxy.Name, e.ErrorMessage);
    }

    private void syritiaFdtContainer_PrintOccurred(object sender, PrintOccurredEventArgs e)
    {
      // print out the documentation only
      PrintDocumentation printDocu = new PrintDocumentation();
      // Prints only the documentation of the DTM named in the event.
      printDocu.Print(this ,e.DtmProxy);
    }

    private void DetachSyritiaFdtContainerEvents() {
      // Removes exactly the handlers added by AttachSyritiaFdtContainerEvents. SilentUpdateCatalog
      // depends on this pair to suspend them.
      if (syritiaFdtContainerEventsAttachStatus == EventAttachStatus.EventsAttached) {
        syritiaFdtContainer.ActiveXControlOpened -= fdtContainer_OnActiveXControlOpened;
        syritiaFdtContainer.ActiveXControlPreOpen -= fdtContainer_OnActiveXControlPreOpen;
        syritiaFdtContainer.ActiveXControlClosing -= syritiaFdtContainer_ActiveXControlClosing;
        syritiaFdtContainer.ActiveXControlClosed -= fdtContainer_OnActiveXControlClosed;

        syritiaFdtContainer.ProjectCreated -= syritiaFdtContainer_ProjectCreated;
        syritiaFdtContainer.ProjectLoaded -= syritiaFdtContainer_ProjectLoaded;
        syritiaFdtContainer.ProjectClosed -= syritiaFdtContainer_ProjectClosed;
        syritiaFdtContainer.ProjectVerified -= syritiaFdtContainer_ProjectVerified;

        syritiaFdtContainer.CatalogChanged -= fdtContainer_CatalogChanged;
        syritiaFdtContainer.CatalogUpdating -= syritiaFdtContainer_CatalogUpdating;
        syritiaFdtContainer.CatalogUpdated -= syritiaFdtContainer_CatalogUpdated;

        syritiaFdtContainer.TopologyScanned -= syritiaFdtContainer_TopologyScanned;

        syritiaFdtContainer.ProjectNodeNameChanged -= syritiaFdtContainer_ProjectNodeNameChanged;

        syritiaFdtContainer.DtmProxyRemoving -= syritiaFdtContainer_DtmProxyRemoving;

        syritiaFdtContainer.ProgressChanged -= syritiaFdtContainer_ProgressChanged;
        syritiaFdtContainer.ProgressEnded -= syritiaFdtContainer_ProgressEnded;
        syritiaFdtContainer.MarqueeChanged -= syritiaFdtContainer_MarqueeChanged;

        syritiaFdtContainer.UserDialogOpening -= syritiaFdtContainer_UserDialogOpening;
        syritiaFdtContainer.ErrorOccurred -= syritiaFdtContainer_ErrorOccurred;
        syritiaFdtContainer.BeforeTopologyScan -= syritiaFdtContainer_BeforeTopologyScan;
        syritiaFdtContainer.PrintOccurred -= syritiaFdtContainer_PrintOccurred;

        syritiaFdtContainer.FdtActiveX2CloseChannel -= syritiaFdtContainer_FdtActiveX2CloseChannel;
        syritiaFdtContainer.FdtActiveX2OpenChannel -= syritiaFdtContainer_FdtActiveX2OpenChannel;
        syritiaFdtContainer.FdtActiveX2OpenDialog -= syritiaFdtContainer_FdtActiveX2OpenDialog;
        syritiaFdtContainer.FdtActiveX2OpenDialogChannel -= syritiaFdtContainer_FdtActiveX2OpenDialogChannel;
        syritiaFdtContainer.ShowModalDialog -= syritiaFdtContainer_ShowModalDialog;

        syritiaFdtContainerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
      }
    }

    /// <summary>
    /// Detaches the attached needed events of the SyritiaFdtContainer for the EmbeddedMediator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DetachSyritiaFdtContainerUiEvents()
    {
      syritiaFdtContainer.ActiveXControlOpened -= fdtContainer_OnActiveXControlOpened;
      syritiaFdtContainer.ActiveXControlPreOpen -= fdtContainer_OnActiveXControlPreOpen;
      syritiaFdtContainer.ActiveXControlClosing -= syritiaFdtContainer_ActiveXControlClosing;
      syritiaFdtContainer.ActiveXControlClosed -= fdtContainer_OnActiveXControlClosed;
    }

    #endregion


    #endregion

    #region Events for SyritiaComponentFramework

    private void AttachComponentFrameworkEvents() {
      // StartupCompleting drives the whole startup, and Terminating decides whether the program
      // may close.
      if (componentFrameworkEventsAttachStatus == EventAttachStatus.NoEventsAttached) {
        componentFramework.StartupCompleting += ComponentFramework_StartupCompleting;
        componentFramework.Terminating += ComponentFramework_Terminating;

        componentFrameworkEventsAttachStatus = EventAttachStatus.EventsAttached;
      }
    }

    private void DetachComponentFrameworkEvents() {
      if (componentFrameworkEventsAttachStatus == EventAttachStatus.EventsAttached) {
        componentFramework.StartupCompleting -= ComponentFramework_StartupCompleting;
        componentFramework.Terminating -= ComponentFramework_Terminating;

        componentFrameworkEventsAttachStatus = EventAttachStatus.NoEventsAttached;
      }
    }

    #endregion

    #region Events for UIFramework

    private void AttachUIFrameworkEvents() {
      if (uiFrameworkEventsAttachStatus == EventAttachStatus.NoEventsAttached) {
        // Keeps the selection in step with the active editor through
        // uiFramework_CurrentEditorChanged.
        uiFramework.CurrentEditorChanged += uiFramework_CurrentEditorChanged;

        uiFrameworkEventsAttachStatus = EventAttachStatus.EventsAttached;
      }
    }

    private void DetachUIFrameworkEvents() {
      if (uiFrameworkEventsAttachStatus == EventAttachStatus.EventsAttached) {
        uiFramework.CurrentEditorChanged -= uiFramework_CurrentEditorChanged;

        uiFrameworkEventsAttachStatus = EventAttachStatus.NoEventsAttached;
      }
    }

    #endregion

    #region Events for RecentFileList

    private void AttachRecentFileListEvents() {
      if (recentFileListEventsAttachStatus == EventAttachStatus.NoEventsAttached) {
        // Keeps the configuration entry list in step with the recent-file list after every change.
        recentFileList.RecentFilesChanged += recentFileList_RecentFilesChanged;

        recentFileListEventsAttachStatus = EventAttachStatus.NoEventsAttached;
      }
    }

    private void DetachRecentFileListEvents() {
      if (recentFileListEventsAttachStatus == EventAttachStatus.EventsAttached) {
        recentFileList.RecentFilesChanged -= recentFileList_RecentFilesChanged;

        recentFileListEventsAttachStatus = EventAttachStatus.NoEventsAttached;
      }
    }

    #endregion

    #region Events for Authorization

    private void AttachAuthorizationEvents() {
      if (authenticationEventsAttachStatus == EventAttachStatus.NoEventsAttached) {
        // Both handlers work on the login identity: one refuses changes while a project has
        // content, the other applies the new user level.
        authentication.IdentityChanging += authentication_IdentityChanging;
        authentication.IdentityChanged += authentication_IdentityChanged;

        authenticationEventsAttachStatus = EventAttachStatus.EventsAttached;
      }
    }

    private void DetachAuthenticationEvents() {
      if (authenticationEventsAttachStatus == EventAttachStatus.EventsAttached) {
        authentication.IdentityChanging -= authentication_IdentityChanging;
        authentication.IdentityChanged -= authentication_IdentityChanged;


        authenticationEventsAttachStatus = EventAttachStatus.NoEventsAttached;
      }
    }

    #endregion

    #region Events for RoleAccess

    private void AttachRoleAccessEvents() {
      if (roleAccessEventsAttachStatus == EventAttachStatus.NoEventsAttached) {
        // Role changes follow the same two rules as identity changes.
        roleAccess.CurrentRolesChanging += roleAccess_CurrentRolesChanging;
        roleAccess.CurrentRolesChanged += roleAccess_CurrentRolesChanged;

        roleAccessEventsAttachStatus = EventAttachStatus.EventsAttached;
      }
    }

    private void DetachRoleAccessEvents() {
      if (roleAccessEventsAttachStatus == EventAttachStatus.EventsAttached) {
        roleAccess.CurrentRolesChanging -= roleAccess_CurrentRolesChanging;
        roleAccess.CurrentRolesChanged -= roleAccess_CurrentRolesChanged;

        roleAccessEventsAttachStatus = EventAttachStatus.NoEventsAttached;
      }
    }

    #endregion

    #region Events

    private void ComponentFramework_StartupCompleting(object sender, EventArgs e) {
      // The order matters. Services come before the application configuration, which changes
      // uiFramework.SolutionName in demo mode. The container comes next, and the progress form and
      // topology wizard need it.
      InitializeServices();
      InitializeApplicationConfiguration();
      InitializeFdtContainer();
      InitializeProgressControl();
      InitializeTopologyScanWizardForm();
      InitializeDeactivatedMenuEntryList();

      // Each tree view is set up only if its control bar exists. It gets the same name pattern,
      // unique-names option and channel visibility that FdtMediator_ConfigurationChanged applies
      // later.
      if (uiFramework.ControlBarFrameDictionary.ContainsKey("FdtTree")) {
        var resourceView = uiFramework.ControlBarFrameDictionary["FdtTree"].Control as FdtTreeCtrl;
        AttachTreeCtrl(resourceView);
        resourceView.SetDtmNameDisplayPattern(FdtMediatorConfiguration.DtmNameDisplayPattern, FdtMediatorConfiguration.DtmNameDisplayBusAddress);
        resourceView.SetUniqueNamesOptions(FdtMediatorConfiguration.UseUniqueNames);
        resourceView.ShowChannels = FdtMediatorConfiguration.ShowChannels;
      }
      if (uiFramework.ControlBarFrameDictionary.ContainsKey("FdtStructTree")) {
        var projectView = uiFramework.ControlBarFrameDictionary["FdtStructTree"].Control as FdtStructTreeCtrl;
        AttachTreeCtrl(projectView);
        projectView.SetDtmNameDisplayPattern(FdtMediatorConfiguration.DtmNameDisplayPattern, FdtMediatorConfiguration.DtmNameDisplayBusAddress);
        projectView.SetUniqueNamesOptions(FdtMediatorConfiguration.UseUniqueNames);
        projectView.ShowChannels = FdtMediatorConfiguration.ShowChannels;
      }
    }

    private void ComponentFramework_Terminating(object sender, CancelEventArgs e) {
      // Termination is refused while the container reports work in progress. Termination then
      // marks work in progress itself, so nothing starts during shutdown, and finally clears the
      // flag even when it cancels.
      if (SyritiaFdtContainer.IsWorkInProgress) {
        e.Cancel = true;
        return;
      }
      try {
        SyritiaFdtContainer.IsWorkInProgress = true;
        isShutdownInProgress = true;

        bool projectClosed = true;
        // With IntegratedProjectManagement the project is not closed here. Otherwise a failed
        // CloseProject cancels termination and leaves every subscription in place.
        if (!FdtMediatorConfiguration.IntegratedProjectManagement)
          projectClosed = CloseProject();

        if (projectClosed) {
          // The configuration and recent files are written before any handler is detached.
          WriteConfiguration("Syritia.Fdt.Mediator.Configuration", FdtMediatorConfiguration);
          WriteConfiguration("Syritia.Fdt.Mediator.RecentFiles", recentFileListEntryConfigurations.ToArray());

          DetachSyritiaFdtContainerEvents();
          DetachRoleAccessEvents();
          DetachAuthenticationEvents();
          DetachUIFrameworkEvents();
          DetachComponentFrameworkEvents();
          DetachRecentFileListEvents();

          TraceWrapper.UserMessage -= TraceWrapper_UserMessage;
          TraceWrapper.TraceSourceAdded -= TraceWrapper_TraceSourceAdded;
          if (FdtMediatorConfiguration.PopupErrorMessages)
            TraceWrapper.ErrorOccured -= TraceWrapper_ErrorOccurred;

          e.Cancel = false;
        }
        else {
          e.Cancel = true;
        }
      }
      finally {
        SyritiaFdtContainer.IsWorkInProgress = false;
      }
    }

    private void TraceWrapper_UserMessage(object sender, UserMessageEventArgs e) {
      // The FDT log is brought forward for every message, even for levels the switch below does
      // not log, such as Start or Stop.
      IMessageLog2 log = GetMessageLog();
      if (log != null) {
        IMessageLogs2 logs = GetMessageLogs();
        if (logs != null) {
          logs.Show(usedMessageLogCategoryName);
        }
        // The five trace levels map one to one to message severities: Verbose gives Debug, and the
        // rest keep their names.
        switch (e.LogLevel) {
          case TraceEventType.Verbose:
            // use LocalizableMessage for multi language support
            log.LocalizableMessage(e.ResourceId, null, null, e.HelpUri, MessageSeverity.Debug, e.Parameters);
            break;
          case TraceEventType.Information:
            // use LocalizableMessage for multi language support
            log.LocalizableMessage(e.ResourceId, null, null, e.HelpUri, MessageSeverity.Info, e.Parameters);
            break;
          case TraceEventType.Warning:
            // use LocalizableMessage for multi language support
            log.LocalizableMessage(e.ResourceId, null, null, e.HelpUri, MessageSeverity.Warning, e.Parameters);
            break;
          case TraceEventType.Error:
            // use LocalizableMessage for multi language support
            log.LocalizableMessage(e.ResourceId, null, null, e.HelpUri, MessageSeverity.Error, e.Parameters);
            break;
          case TraceEventType.Critical:
            // use LocalizableMessage for multi language support
            log.LocalizableMessage(e.ResourceId, null, null, e.HelpUri, MessageSeverity.Critical, e.Parameters);
            break;
        }
      }
    }

    private void TraceWrapper_TraceSourceAdded(object sender, TraceSourceAddedEventArgs e) {
      // Handled only on the UI thread. Trace sources added from another thread keep their output
      // listener without a message log.
      if (synchronizeInvoke.InvokeRequired)
        return;

      var outputWindowTraceListener = e.TraceSource.Listeners["FDT.OutputWindowTraceListener"] as OutputWindowTraceListener;
      if (outputWindowTraceListener != null)
        outputWindowTraceListener.MessageLog = GetMessageLog();
    }

    private void TraceWrapper_ErrorOccurred(object sender, EventArgs e) {
      // The log window opens only when there is a UI parent and no shutdown is running.
      if ((uiFramework.UIParent != null) && !isShutdownInProgress)
        GetMessageLogs().Show();
    }

    private void uiFramework_CurrentEditorChanged(object sender, EventArgs e) {
      // Maps the active editor back to its invoke id and then to its project node, and selects
      // that node. Editors that are not tracked leave the selection alone.
      IEditorFrame2 editorFrame = uiFramework.CurrentEditor;
      if ((editorFrame != null)) {
        string invokeId;
        IProjectNode projectNode;
        if (editorInvokeIdTable.TryGetValue(editorFrame, out invokeId)) {
          if (invokeIdProjectNodeTable.TryGetValue(invokeId, out projectNode)) {
            uiFramework.SelectedObject = new SelectionObject(projectNode);
          }
        }
      }
    }

    #region TitleChangedChanged
    /// <summary>
    /// Delegate method to set the project node title in a mainform thread.
    /// </summary>
    private delegate Object projectNodeTitleChangedDelegate(object sender, ProjectNodeNameChangedEventsArgs e);

    private Object ProjectNodeTitleChangedInMainFormThread(object sender, ProjectNodeNameChangedEventsArgs e) {
      // A null ProjectNode means every tracked editor; FdtMediator_ConfigurationChanged uses this
      // after the name pattern changes. The caption is the pattern name, then " - " and the
      // localized Tag. When the lookup gives an empty result, the Tag minus its first three
      // characters is used, so fdtConfiguration becomes Configuration.
      foreach (var entry in invokeIdProjectNodeTable) {
        if (invokeIdEditorTable.ContainsKey(entry.Key)) {
          IEditorFrame2 editorFrame = invokeIdEditorTable[entry.Key];
          if (editorFrame != null && editorFrame.Control != null) {
            if (entry.Value == e.ProjectNode || e.ProjectNode == null) {
              FdtMediatorConfiguration config = FdtMediatorConfiguration;
              editorFrame.Caption = Utility.CreateDtmNameFromPattern(config.DtmNameDisplayPattern, config.DtmNameDisplayBusAddress, entry.Value as IDtmProxy);
              if (editorFrame.Control != null && ((Control)editorFrame.Control).Tag != null)
              {
                string localizedAppIdString = GetLocalizedStringForAppId(((Control)editorFrame.Control).Tag.ToString());
					      if (String.IsNullOrEmpty(localizedAppIdString))
						      editorFrame.Caption = editorFrame.Caption + " - " + ((Control)editorFrame.Control).Tag.ToString().Substring(3);
					      else
						      editorFrame.Caption = editorFrame.Caption + " - " + localizedAppIdString;
              }

            }
          }
        }
      }
      return true;
    }

    #endregion

    #region ContainerEvents



    #region DtmActiveXControlOpened
    private static int GetFunctionId(string xmlString) {
      // Reads func:functionId of the first x:FDTFunctionCall element, with the prefixes bound to
      // the FDT schema namespaces. Any parse failure, missing element or missing attribute (whose
      // null access is caught) gives -1.
      int fId = -1;
      var doc = new System.Xml.XmlDocument();
      try {
        doc.LoadXml(xmlString);
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
        nsmgr.AddNamespace("x", "x-schema:DTMFunctionCallSchema.xml");
        nsmgr.AddNamespace("func", "x-schema:DTMFunctionsSchema.xml");
        nsmgr.AddNamespace("appId", "x-schema:FDTApplicationIdSchema.xml");
        nsmgr.AddNamespace("ops", "x-schema:FDTOperationPhaseSchema.xml");

        System.Xml.XmlNode functionCallNode = doc.DocumentElement;
        if (functionCallNode != null) {
          // Select the root element of the FDT function call element
          XmlNode fdtNode = functionCallNode.SelectSingleNode("//x:FDTFunctionCall", nsmgr);

          if (fdtNode != null) {
            fId = int.Parse(fdtNode.Attributes["func:functionId"].Value);
          }
        }
      } catch (Exception) {
      }
      return fId; //if nothing found return -1
    }
    private void fdtContainer_OnActiveXControlPreOpen(object sender, ActiveXControlPreOpenEventArgs e) {
      // Reuses an editor that is already open for the same node. With an application id, an editor
      // matches if the id string contains its Tag. Without one, the function label must contain
      // the Tag. A match activates that editor and sets Handled, so the container opens no second
      // one.
      IApplicationId appid = GetApplicationId(e.FunctionCall);
      if (appid != null) {
        string appidString = appid.ApplicationIdValue.ToString();
        foreach (var entry in editorInvokeIdTable) {
          Control appid_tag_control = (Control)entry.Key.Control;
          if (appid_tag_control!=null && appid_tag_control.Tag != null) {
            string test = appid_tag_control.Tag.ToString();
            if (!string.IsNullOrEmpty(test) && appidString.Contains(test)) {
              if (invokeIdProjectNodeTable.ContainsKey(entry.Value) && invokeIdProjectNodeTable[entry.Value] == e.ProjectNode) {
                e.Handled = true;
                entry.Key.Activate();
                break;
              } 
            }
          }
        }
      } else {
        int functionId = GetFunctionId(e.FunctionCall);
        // When no function id is found, the label is empty and no non-empty Tag can be contained
        // in it, so nothing matches.
        string functionName = GetFunctionName(e.ProjectNode, functionId);
        foreach (var entry in editorInvokeIdTable) {
          Control appid_tag_control = (Control)entry.Key.Control;
          if (appid_tag_control != null && appid_tag_control.Tag != null) {
            string test = appid_tag_control.Tag.ToString();
            if (!string.IsNullOrEmpty(test) && functionName.Contains(test)) {
              if(invokeIdProjectNodeTable.ContainsKey(entry.Value) && invokeIdProjectNodeTable[entry.Value] == e.ProjectNode) {
                e.Handled = true;
                entry.Key.Activate();
                break;
              } 
            }
          }
        }
      }
    }

    /// <summary>
    /// Delegate method to show an ActiveXControl in a mainform thread.
    /// </summary>
    private delegate Object activeXControlOpenedDelegate(object sender, ActiveXControlOpenedEventArgs e);

    /// <summary>
    /// Delegate method to show a user control in a mainform thread.
    /// </summary>
    private delegate Object commonUserControlOpenedDelegate(object sender, CommonUserControlEventArgs e);

    private Object ActiveXControlOpenedInMainFormThread(object sender, ActiveXControlOpenedEventArgs e) {

      // Called on another thread, the method re-runs itself on the UI thread through a blocking
      // Invoke and returns true.
      if (synchronizeInvoke.InvokeRequired) {
        synchronizeInvoke.Invoke(new activeXControlOpenedDelegate(ActiveXControlOpenedInMainFormThread),
                                   new object[] { sender, e });
        return true;
      }
      // if the open command is not handled by the FDT container
      // so open the AcitveXControl with a dialog. Otherwise
      // find the entry "ApplicationId" in the FdtFunctionCall
      if (!e.OpenAsDialog) {
        // The docked path nests control, panel and scrollable control, and opens the result as an
        // editor window of the fdt kind.
        var scrollableControl = new ScrollableControl();
        var panel = new Panel();

        var activeXControl = e.Control as Control;

        if (activeXControl == null) {
          throw new ArgumentNullException("activeXControl");
        }
        // The host's non-public InternalInitialize method is invoked by reflection before the
        // control is docked.
        if (activeXControl is SyritiaFdtActiveXHost) {
          typeof(SyritiaFdtActiveXHost).GetMethod("InternalInitialize",
                                              BindingFlags.NonPublic | BindingFlags.Instance).Invoke(activeXControl,
                                                                                                     null);
        }
        
        activeXControl.Dock = DockStyle.Fill;

        scrollableControl.BackColor = SystemColors.Control;
        scrollableControl.Dock = DockStyle.None;
        scrollableControl.AutoScroll = true;

        panel.Dock = DockStyle.Fill;

        panel.Controls.Add(activeXControl);
        scrollableControl.Controls.Add(panel);

        IEditorFrame2 editorFrame = uiFramework.OpenEditorWindow("fdt", scrollableControl);
        editorFrame.Caption = e.ProjectNode.Name;

        IApplicationId appId = GetApplicationId(e.FunctionCall);
        // The Tag stores the application id for later matching in
        // fdtContainer_OnActiveXControlPreOpen and for retitling. The caption is the pattern name
        // plus the localized id.
        if (appId != null) {
          ((Control)editorFrame.Control).Tag = appId.ApplicationIdValue.ToString();
          FdtMediatorConfiguration config = FdtMediatorConfiguration;

          editorFrame.Caption = Utility.CreateDtmNameFromPattern(config.DtmNameDisplayPattern, config.DtmNameDisplayBusAddress, e.ProjectNode as IDtmProxy);


          string localizedAppIdString = GetLocalizedStringForAppId(appId.ApplicationIdValue.ToString());
          editorFrame.Caption = editorFrame.Caption + " - " + localizedAppIdString;
        } else {
          // Without an application id, the function label becomes the Tag and the caption suffix.
          // With no matching function, both are empty.
          int functionId = GetFunctionId(e.FunctionCall);
          string functionName = GetFunctionName(e.ProjectNode, functionId);
          ((Control)editorFrame.Control).Tag = functionName; 
          FdtMediatorConfiguration config = FdtMediatorConfiguration;
          
          editorFrame.Caption = Utility.CreateDtmNameFromPattern(config.DtmNameDisplayPattern, config.DtmNameDisplayBusAddress, e.ProjectNode as IDtmProxy);
          editorFrame.Caption = editorFrame.Caption + " - " + functionName;
        }

        // Only square icons are used. Each is written to IconData<n>.ico in the Fdt temp folder,
        // trying n = 1, 2 and so on while a file cannot be created, and giving up with IOException
        // when n reaches 100, after 99 attempts.
        if(e.ProjectNode.Icon != null && e.ProjectNode.Icon.Width == e.ProjectNode.Icon.Height) {
          string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Fdt");
          if (!Directory.Exists(tempPath))
            Directory.CreateDirectory(tempPath);             
          string iconPath = "";
          int i = 1;
          while(true) {
            iconPath = string.Format("{0}{1}{2}.ico", tempPath, @"\IconData", i);
            try {
              using (FileStream stream = new FileStream(iconPath, System.IO.FileMode.Create)) {
                e.ProjectNode.Icon.Save(stream);
              }
            } catch (IOException exception) {
              i++;
              if (i == 100) {
                throw new IOException("Could not create editor icon for the DTM", exception);
              }
              continue;
            }

            break;
          }
          // The editor frame is given the icon file as a file URI. Non-square or missing icons use
          // the default icon name.
          editorFrame.IconName = "file:///" + iconPath;
        }
        else{
          editorFrame.IconName = "Default.Icon";
        }

        editorFrame.EndInit();

        // Dictionary.Add throws ArgumentException if this invoke id or frame is already tracked,
        // so each open must bring a new invoke id.
        invokeIdEditorTable.Add(e.InvokeId, editorFrame);
        invokeIdProjectNodeTable.Add(e.InvokeId, e.ProjectNode);
        editorInvokeIdTable.Add(editorFrame, e.InvokeId);

        editorFrame.Closing += editor_Closing;
        editorFrame.Closed += editor_Closed;
      } else {
        // The dialog path only prepares modalDialog here. The container's ShowModalDialog event
        // shows it later.
        var activeXControl = e.Control as Control;

        if (activeXControl == null) {
          throw new ArgumentNullException("activeXControl");
        }
        modalDialog = new FdtModalDialog();
        modalDialog.Initialize(SyritiaFdtContainer, e.InvokeId);
        modalDialog.SuspendLayout();

        if (activeXControl is SyritiaFdtActiveXHost) {
          typeof(SyritiaFdtActiveXHost).GetMethod("InternalInitialize",
                                              BindingFlags.NonPublic | BindingFlags.Instance).Invoke(activeXControl,
                                                                                                     null);
        }
        
        // The client size is taken from the control before docking makes the control fill the
        // dialog.
        modalDialog.ClientSize = activeXControl.Size;
        activeXControl.Dock = DockStyle.Fill;
        modalDialog.Controls.Add(activeXControl);
        var ProxyNode = e.ProjectNode as IDtmProxy;
        string applicationString = "";

        // The dialog title gets " - " and the label of the matching DTM function. Non-DTM nodes
        // and unknown ids get no suffix.
        if (ProxyNode != null) {
          int functionId = -1;
          functionId = GetFunctionId(e.FunctionCall);

          if (functionId != -1) {
            foreach (IAbstractBaseElement functionEntry in ProxyNode.Functions.FunctionEntries) {
              var function = functionEntry as IDtmFunction;
              if (function != null) {
                if (function.FunctionId == functionId) {
                  applicationString = " - " + function.Label;
                  break;
                }
              }
            }
          }
        }
        
        modalDialog.Text = e.ProjectNode.Name + applicationString;
        modalDialog.ShowIcon = true;
        modalDialog.Icon = e.ProjectNode.Icon;
        modalDialog.ResumeLayout(true);
      }
      return true;
    }

    public Object CommonUserControlOpenedInMainFormThread(object sender, CommonUserControlEventArgs e) {
      // Shows user controls that are not ActiveX. It returns false only when an existing editor
      // for the same node and application id was activated instead, and returns true otherwise,
      // including after marshalling to the UI thread.
      if (synchronizeInvoke.InvokeRequired) {
 
        synchronizeInvoke.Invoke(new commonUserControlOpenedDelegate(CommonUserControlOpenedInMainFormThread),
                                  new object[] { sender, e });
        return true;
      }

      string appIdString = e.ApplicationId;
      if(!string.IsNullOrEmpty(appIdString)) {
        foreach (var entry in editorInvokeIdTable) {
          Control appid_tag_control = (Control)entry.Key.Control;
          if (appid_tag_control != null && appid_tag_control.Tag != null) {
            string test = appid_tag_control.Tag.ToString();
            if (!string.IsNullOrEmpty(test) && appIdString.Contains(test)) {
              if(invokeIdProjectNodeTable.ContainsKey(entry.Value) && invokeIdProjectNodeTable[entry.Value] == e.ProjectNode) {
                entry.Key.Activate();
                return false;
              } 
            }
          }
        }
      } 
      
      if (!e.OpenAsDialog) {
        var scrollableControl = new ScrollableControl();
        var panel = new Panel();

        var userControl = e.Control;

        if (userControl == null) {
          throw new ArgumentNullException("userControl");
        }

        userControl.Dock = DockStyle.Fill;
        scrollableControl.BackColor = SystemColors.Control;
        scrollableControl.Dock = DockStyle.None;
        scrollableControl.AutoScroll = true;

        panel.Dock = DockStyle.Fill;

        panel.Controls.Add(userControl);
        scrollableControl.Controls.Add(panel);

        IEditorFrame2 editorFrame = uiFramework.OpenEditorWindow("fdt", scrollableControl);
        // The caller's caption is kept unless an application id is given, in which case it is
        // rebuilt from the name pattern and the localized id, as in
        // ProjectNodeTitleChangedInMainFormThread.
        editorFrame.Caption = e.Caption;   
        string appId = e.ApplicationId;
        if (!string.IsNullOrEmpty(appId)) {
          ((Control)editorFrame.Control).Tag = appId;
          FdtMediatorConfiguration config = FdtMediatorConfiguration;
          var localizedAppIdString = GetLocalizedStringForAppId(((Control)editorFrame.Control).Tag.ToString());
          editorFrame.Caption = Utility.CreateDtmNameFromPattern(config.DtmNameDisplayPattern, config.DtmNameDisplayBusAddress, e.ProjectNode as IDtmProxy);
          if (string.IsNullOrEmpty(localizedAppIdString))
            editorFrame.Caption = editorFrame.Caption + " - " + ((Control)editorFrame.Control).Tag.ToString().Substring(3);
          else
            editorFrame.Caption = editorFrame.Caption + " - " + localizedAppIdString;
        }
        editorFrame.IconName = "Device.Identify.Icon";

        editorFrame.EndInit();

        invokeIdEditorTable.Add(e.InvokeId, editorFrame);
        invokeIdProjectNodeTable.Add(e.InvokeId, e.ProjectNode);
        editorInvokeIdTable.Add(editorFrame, e.InvokeId);

        // These handlers close through InvokeIdObjectManager instead of asking the container,
        // unlike the ActiveX editors.
        editorFrame.Closing += userControl_Closing;
        editorFrame.Closed += userControl_Closed;
      } else {
        var userControl = e.Control;

        if (userControl == null) {
          throw new ArgumentNullException("userControl");
        }
        // InitializeUserControl receives only the invoke id; no container is passed, unlike the
        // ActiveX dialog.
        modalDialog = new FdtModalDialog();
        modalDialog.InitializeUserControl(e.InvokeId);
        modalDialog.SuspendLayout();

        modalDialog.ClientSize = userControl.Size;
        userControl.Dock = DockStyle.Fill;
        modalDialog.Controls.Add(userControl);

        // The title shows the raw application id; an empty id leaves the title ending in " - ".
        string applicationString = " - " + e.ApplicationId;

        modalDialog.Text = e.ProjectNode.Name + applicationString;
        modalDialog.ShowIcon = true;
        modalDialog.Icon = e.ProjectNode.Icon;
        modalDialog.ResumeLayout(true);
      }
      return true;
    }

    private void fdtContainer_OnActiveXControlOpened(object sender, ActiveXControlOpenedEventArgs e) {
      // Runs on the container's calling thread. The method marshals itself to the UI thread.
      ActiveXControlOpenedInMainFormThread(sender, e);
    }
    #endregion

    #region DtmActiveXControlClosing
    private string GetLocalizedStringForAppId(string applicationId) {
      // Nine ids map to resource strings from the UI assembly, and fdtIdentify and Info share
      // INFO. Every other id, listed or not, is returned unchanged. A missing resource gives null,
      // which some callers test with IsNullOrEmpty.
      string localizedAppId = "";
      switch (applicationId) {
        case "fdtConfiguration":
          localizedAppId = fdtUiResourceManager.GetString("CONFIGURATION");
          break;
        case "fdtDiagnosis":
          localizedAppId = fdtUiResourceManager.GetString("DIAGNOSIS");
          break;
        case "fdtObserve":
          localizedAppId = fdtUiResourceManager.GetString("OBSERVE");
          break;
        case "fdtOfflineCompare":
          localizedAppId = fdtUiResourceManager.GetString("OFFLINE_COMPARE");
          break;
        case "fdtOnlineCompare":
          localizedAppId = fdtUiResourceManager.GetString("ONLINE_COMPARE");
          break;
        case "fdtOfflineParameterize":
          localizedAppId = fdtUiResourceManager.GetString("OFFLINE_PARAMETER");
          break;
        case "fdtOnlineParameterize":
          localizedAppId = fdtUiResourceManager.GetString("ONLINE_PARAMETER");
          break;
        case "fdtIdentify":
          localizedAppId = fdtUiResourceManager.GetString("INFO");
          break;
        case "Info":
          localizedAppId = fdtUiResourceManager.GetString("INFO");
          break;
        case "fdtAdjustSetValue":
          localizedAppId = applicationId;
          break;
        case "fdtAssetManagement":
          localizedAppId = applicationId;
          break;
        case "fdtAuditTrail":
          localizedAppId = applicationId;
          break;
        case "fdtForce":
          localizedAppId = applicationId;
          break;
        case "fdtManagement":
          localizedAppId = applicationId;
          break;
        case "fdtCalibration":
          localizedAppId = applicationId;
          break;
        case "fdtMainOperation":
          localizedAppId = applicationId;
          break;
        case "fdtNetworkManagement":
          localizedAppId = applicationId;
          break;
        default:
          localizedAppId = applicationId;
          break;
      }
      return localizedAppId;
    }

    private void syritiaFdtContainer_ActiveXControlClosing(object sender, ActiveXControlClosingEventArgs e) {
      // synchronize with other requests closing the editor
      if (invokeIdEditorTable.ContainsKey(e.InvokeId)) {
        // The open editors are counted before the close, and the container gets that count in
        // OpenEditors.
        IEditorFrame2 editor;
        var openEditors = 0;
        foreach (IEditorFrame2 frame in uiFramework.Editors)
          ++openEditors;
        e.OpenEditors = openEditors;
        editor = invokeIdEditorTable[e.InvokeId];
        // Without ExecuteClose, the editor is closed synchronously on the UI thread. If the count
        // has not dropped, the close was refused and Cancel is set. For example, 3 editors before
        // and 2 after report 2.
        if (!e.ExecuteClose)
          if (editor != null) {
            synchronizeInvoke.Invoke(new closeEditorDelegate(CloseEditor), new object[] { editor });
            openEditors = 0;
            foreach (IEditorFrame2 frame in uiFramework.Editors)
              ++openEditors;
            if (openEditors < e.OpenEditors)
              e.OpenEditors = openEditors;
            else
              e.Cancel = true;
          }
        // With ExecuteClose, the close is queued on the UI thread and this thread waits at most
        // 400 ms for it, so a slow close does not block the container for long.
        if (e.ExecuteClose) {
          if (editor != null) {
            IAsyncResult result = synchronizeInvoke.BeginInvoke(new closeEditorDelegate(CloseEditor), new object[] { editor });
            result.AsyncWaitHandle.WaitOne(400, false);
          }
        }
      } else if (modalDialog != null) {
        // When no editor is tracked for the invoke id, the pending modal dialog is the control
        // being closed.
        modalDialog.Close();
        modalDialog = null;
      }
    }


    #endregion

    #region DtmActiveXControlClosed

    private void fdtContainer_OnActiveXControlClosed(object sender, ActiveXControlClosedEventArgs e) {
      // Removes the invoke id from all three tables together, under a lock on invokeIdEditorTable.
      if (invokeIdEditorTable.ContainsKey(e.InvokeId)) {
        IEditorFrame2 editor;
        lock (invokeIdEditorTable) {
          editor = invokeIdEditorTable[e.InvokeId];
          invokeIdEditorTable.Remove(e.InvokeId);
          invokeIdProjectNodeTable.Remove(e.InvokeId);
          editorInvokeIdTable.Remove(editor);
        }
      }
    }

    #endregion

    #region ProjectNodeCreated

    private void syritiaFdtContainer_ProjectCreated(object sender, ProjectCreatedEventArgs e) {
      // With integrated project management the selection is not changed here. The unique-names
      // check runs in both cases.
      if (!FdtMediatorConfiguration.IntegratedProjectManagement)
        uiFramework.SelectedObject = new SelectionObject(e.ChangedProject);
      EnforceUniqueNames();
    }

    #endregion

    #region ProjectLoaded

    private void syritiaFdtContainer_ProjectLoaded(object sender, ProjectLoadedEventArgs e) {
      if (!FdtMediatorConfiguration.IntegratedProjectManagement)
        uiFramework.SelectedObject = new SelectionObject(e.Project);

      // After a template load with scanning enabled, a topology scan starts for each top-level DTM
      // that supports IDtm2, unless the scan wizard is already visible.
      if (templateLoading && FdtMediatorConfiguration.TopologyScanAfterTemplateLoaded) {
        if(!topologyScanWizardForm.Visible) {
          foreach (IDtmProxy dtm in e.Project.Children) {
            if (dtm.SupportsIDtm2) {
              dtm.SyritiaFdtContainer.StartTopologyScan(dtm);
            }
          }
        }
      }

      templateLoading = false;

      // Success is set to false when the unique-names check finds no project or closes it after a
      // cancelled dialog.
      if (!EnforceUniqueNames())
        e.Success = false;
    }

    #endregion

    #region ProjectClosed

    private void syritiaFdtContainer_ProjectClosed(object sender, ProjectClosedEventArgs e) {
      uiFramework.SelectedObject = null;
    }

    #endregion

    #region ProjectVerified

    private void syritiaFdtContainer_ProjectVerified(object sender, ProjectVerifiedEventArgs e) {
      // The blocking Invoke keeps the container thread waiting until the user closes the result
      // box.
      progressForm.EndDisplay();
      synchronizeInvoke.Invoke(new displayVerifyProjectResultDelegate(DisplayVerifyProjectResultInMainThread),
                               new object[] { e });

    }
    #endregion

    #region CatalogChanged

    private void fdtContainer_CatalogChanged(object sender, CatalogChangedEventArgs e) {
      // Every catalog change is saved to DTMCatalog.dat in application data, except while
      // ReadCatalogFromDisk is loading.
      if (!initializeCatalog)
        WriteCatalogtoDisk(Path.Combine(ApplicationPaths.ApplicationDataPath, "DTMCatalog.dat"),
                           syritiaFdtContainer.DtmCatalog);
    }

    #endregion

    #region CatalogUpdated
    private void syritiaFdtContainer_CatalogUpdated(object sender, CatalogUpdatedEventArgs e) {
      progressForm.EndDisplay();
      // Like verification, the update result is shown through a blocking Invoke after the progress
      // form is closed.
      synchronizeInvoke.Invoke(new displayCatalogUpdateInformationDelegate(DisplayCatalogUpdateInformationInMainThread),
                               new object[] { e });
    }

    #endregion

    #region ProjectNodeNameChanged
    private void syritiaFdtContainer_ProjectNodeNameChanged(object sender, ProjectNodeNameChangedEventsArgs e) {
      // BeginInvoke lets the titles update later without blocking the container thread.
      synchronizeInvoke.BeginInvoke(new projectNodeTitleChangedDelegate(ProjectNodeTitleChangedInMainFormThread),
                               new object[] { sender, e });
    }
    #endregion

    #region TopologyScanned

    private void syritiaFdtContainer_TopologyScanned(object sender, TopologyScannedEventArgs e) {
      synchronizeInvoke.BeginInvoke(new schowScanResultDelegate(ShowScanResultInMainFormThread),
                               new object[] { sender, e });
    }

    #endregion

    #region RemovingDtmProxy

    private void syritiaFdtContainer_DtmProxyRemoving(object sender, CancelDtmProxyRemovingEventArgs e) {
      // A blocking Invoke is needed so that the Cancel flag set in the dialog is in the arguments
      // before the container continues the removal.
      synchronizeInvoke.Invoke(new allowDtmProxyRemovalDelegate(AllowDtmProxyRemovalInMainThread),
                               new object[] { e });
    }

    #endregion

    #region ProgressChanged
    private void syritiaFdtContainer_ProgressChanged(object sender, Syritia.Fdt.Container.ProgressChangedEventArgs e) {
      // A value of exactly 1 is ignored. Updates that go backwards are dropped: after 40, a 30 is
      // skipped and a 50 is shown. At 100 lastProgress returns to 0, so a following task may start
      // low. Begin runs once per run, and a hide event ends it.
      var taskDescription = new StringBuilder(e.Title);

      if (e.Show)
      {
        if (e.Percent == 1)
          return;
        if (lastProgress <= e.Percent)
        {
          if(!initializeProgress)
          {
            initializeProgress = true;
            // start wizard operations
            progress.Begin(taskDescription.ToString(), e.Max);
          }
          // With Max at 0 only the progress form is updated and the progress service gets no
          // values.
          if (e.Max != 0)
            progress.Progress(e.Percent, e.NodeName);
          progressForm.UpdateProgress(e.Title, e.Text, e.NodeName, e.Percent);

          if (e.Percent != 100)
            lastProgress = e.Percent;
          else
            lastProgress = 0;
        }
      }
      else if(initializeProgress)
      {
        if (e.Max != 0)
          progress.Progress(e.Percent, e.Text);
        progress.End();
        initializeProgress = false;
        lastProgress = 0;
      }
    }

    private void syritiaFdtContainer_ProgressEnded(object sender, Syritia.Fdt.Container.ProgressChangedEventArgs e) {
    }

    private void syritiaFdtContainer_MarqueeChanged(object sender, MarqueeChangedEventArgs e) {

      // Fakes progress on a 0 to 100 scale. Start begins at 0, each SetText adds 20, so the fifth
      // text reaches 100, and Stop ends the run.
      if (progress == null)
        return;

      switch (e.State) {
          case MarqueeChangedEventArgs.MarqueeState.Start:
          counter = 0;
          var taskDescriptionStart = new StringBuilder(e.Text);
          progress.Begin(taskDescriptionStart.ToString(), 100);
          break;
        case MarqueeChangedEventArgs.MarqueeState.SetText:
          counter += 20;
          var taskDescriptionUpdate = new StringBuilder(e.Text);
          progress.Progress(counter, taskDescriptionUpdate.ToString());
          break;
      case MarqueeChangedEventArgs.MarqueeState.Stop:
          counter = 0;
          progress.End();
        break;
      }
    }
    #endregion

    #region UserDialogOpening
    /// <summary>
    /// Delegate to open the user dialog
    /// </summary>
    private delegate Object openUserDialogDelegate(Form mainForm, IFdtUserMessage fdtUserMessage);

    private bool syritiaFdtContainer_UserDialogOpening(object sender, UserDialogOpeningEventArgs e) {
      // Opens the FDT user message dialog owned by the main window and always reports the request
      // as handled.
      UserDialogCreator.OpenUserDialog(MainWinHandle, e.FdtUserMessage);
      return true;
    }

    #endregion

    #region BeforeTopologyScan

    private void syritiaFdtContainer_BeforeTopologyScan(object sender, BeforeTopologyScanEventArgs e) {
      // Opens the scan wizard, owned by the main window, before every topology scan.
      topologyScanWizardForm.Open(MainWinHandle);
    }

    #endregion

    #endregion

    #region Control Events

    #region userControl_Closing

    private void userControl_Closing(object sender, CancelEventArgs e) {
      // A close that starts while another is running is cancelled. Otherwise the invoke id is
      // dropped from InvokeIdObjectManager, and failure cancels the close. On success the handler
      // unhooks itself before CloseWithoutCheck so it cannot be entered again. Frames that are not
      // tracked close normally.
      if (editorIsClosing) {
        e.Cancel = true;
        return;
      }
      var editorFrame = sender as IEditorFrame2;
      if (editorFrame == null)
        throw new ArgumentNullException("invokeId");
      if (editorInvokeIdTable.ContainsKey(editorFrame)) {
        editorIsClosing = true;
        string invokeId = editorInvokeIdTable[editorFrame];
        if (invokeId != null) {
          e.Cancel = !CloseUIControl(invokeId);
          if (!e.Cancel) {
            editorFrame.Closing -= userControl_Closing;
            editorFrame.CloseWithoutCheck();
          }
        }
        editorIsClosing = false;
      }
    }
    #endregion

    #region userControl_Closed

    private void userControl_Closed(object sender, EventArgs args) {
    }

    #endregion

    #region editor_Closing
    private void editor_Closing(object sender, CancelEventArgs e) {
      // Asks the container to close the DTM user interface, and a refusal cancels the window
      // close. editorIsClosing is set meanwhile, so when the container's closing event comes back
      // to CloseEditor on this thread, CloseEditor returns at once.
      var editorFrame = sender as IEditorFrame2;
      if (editorFrame == null)
        throw new ArgumentNullException("invokeId");
      if (editorInvokeIdTable.ContainsKey(editorFrame)) {
        editorIsClosing = true;
        string invokeId = editorInvokeIdTable[editorFrame];
        if (invokeId != null) {
          e.Cancel = !syritiaFdtContainer.CloseUIControl(invokeId, true);
          if (!e.Cancel) {
            editorFrame.Closing -= editor_Closing;
            editorFrame.CloseWithoutCheck();
          }
        }
        editorIsClosing = false;
      }
    }
    #endregion

    #region editor_Closed

    private void editor_Closed(object sender, EventArgs args) {
    }

    #endregion

    #region recentFileList_RecentFilesChanged
    /// <summary>
    /// Event which updates the recent file list configuration.
    /// </summary>
    private void recentFileList_RecentFilesChanged(object sender, RecentFilesChangedEventArgs e) {
      // Rebuilds the entry list from the current recent files so that termination writes the new
      // order. The length limit goes into the stored section right away through the setter.
      recentFileListEntryConfigurations.Clear();

      foreach (var r in recentFileList.RecentFiles)
        recentFileListEntryConfigurations.Add(new RecentFileListEntryConfiguration(r));

      FdtMediatorConfiguration config = FdtMediatorConfiguration;
      config.RecentFileListMaxListLength = recentFileList.MaxListLength;
      FdtMediatorConfiguration = config;
    }

    #endregion

    #region authentication events
    private void authentication_IdentityChanging(object sender, CancelIdentityEventArgs e) {
      // A login change is refused while a project with content is open; an open but empty project
      // does not block it.
      if ((syritiaFdtContainer.Project != null) && (syritiaFdtContainer.Project.Children.Count != 0)) {
        e.Cancel = true;
        MessageBox.Show(MainWinHandle, resourceManager.GetString("AbortIdentityChange.ProjectIsLoaded.Text"),
                        resourceManager.GetString("AbortIdentityChange.ProjectIsLoaded.Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    private void authentication_IdentityChanged(object sender, IdentityEventArgs e) {
      // The user level is applied first. Only after a login with an identity is the startup
      // project opened, and that method returns early if a project is already open.
      SetUserLevel();
      if (e.Identity != null)
        InitializeStartupDefaultProject();
    }

    #endregion

    #region roleAccess events
    public void roleAccess_CurrentRolesChanging(object sender, CancelRoleChangeEventArgs e) {
      // Public, and the same rule as identity changes: a role change is refused while a project
      // with content is open.
      if ((syritiaFdtContainer.Project != null) && (syritiaFdtContainer.Project.Children.Count != 0)) {
        e.Cancel = true;
        MessageBox.Show(MainWinHandle, resourceManager.GetString("AbortRoleChange.ProjectIsLoaded.Text"),
                        resourceManager.GetString("AbortRoleChange.ProjectIsLoaded.Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    private void roleAccess_CurrentRolesChanged(object sender, RoleChangeEventArgs e) {
      SetUserLevel();
    }
    #endregion

    private void FdtMediator_ConfigurationChanged(object sender, SectionChangedEventArgs e) {
      // Pushes a changed mediator section to the container, to open editor titles (a null node
      // means all), to the project's unique-name pattern and check, to subscribers and to both
      // tree views. ShowChannels is read from a fresh FdtMediatorConfiguration, not from the
      // changed section.
      if (e.ConfigurationSection != null) {
        var config = e.ConfigurationSection as FdtMediatorConfiguration;
        if (config != null && SyritiaFdtContainer != null) {
          SyritiaFdtContainer.SetDtmNameDisplayPattern(config.DtmNameDisplayPattern, config.DtmNameDisplayBusAddress);
          syritiaFdtContainer_ProjectNodeNameChanged(this, new ProjectNodeNameChangedEventsArgs(null));
          if (SyritiaFdtContainer.Project != null) {
            SyritiaFdtContainer.Project.UniqueNamesPattern = config.UniqueNamesPattern;
            EnforceUniqueNames();
          }
          
          OnFdtMediatorConfigurationChanged(new FdtMediatorConfigurationChangedEventArgs(config));
          FdtTreeCtrl resourceView = null;
          FdtStructTreeCtrl projectView = null;
          if (uiFramework.ControlBarFrameDictionary.ContainsKey("FdtTree")) {
            resourceView = uiFramework.ControlBarFrameDictionary["FdtTree"].Control as FdtTreeCtrl;
          }
          if (uiFramework.ControlBarFrameDictionary.ContainsKey("FdtStructTree")) {
            projectView = uiFramework.ControlBarFrameDictionary["FdtStructTree"].Control as FdtStructTreeCtrl;
          }
          if ((config != null && resourceView != null)) {
            resourceView.SetDtmNameDisplayPattern(config.DtmNameDisplayPattern, config.DtmNameDisplayBusAddress);
            resourceView.SetUniqueNamesOptions(config.UseUniqueNames);
            resourceView.ShowChannels = FdtMediatorConfiguration.ShowChannels;
            resourceView.UpdateTree();
          }
          if ((config != null && projectView != null)) {
            projectView.SetDtmNameDisplayPattern(config.DtmNameDisplayPattern, config.DtmNameDisplayBusAddress);
            projectView.SetUniqueNamesOptions(config.UseUniqueNames);
            projectView.ShowChannels = FdtMediatorConfiguration.ShowChannels;
            projectView.UpdateTree();
          }
        }
      }
    }

    private void topologyScanWizardForm_DoTopologyScanRollback(object sender, EventArgs e) {
      // Restores the copy saved by the prepare handler. The current project is closed in two
      // steps, either of which can refuse, then the temporary file is reloaded and its first child
      // selected.
      bool success = syritiaFdtContainer.PrepareToCloseProject();
      //successfull second round trip
      if (success) {
        success = syritiaFdtContainer.CloseProject();
      }
      if (success) {

        var project = storageHandler.LoadProject(currentTemporaryProjectFilePath) as IProject;
        if (project != null) {
          syritiaFdtContainer.LoadProject(project);
        }
        if(project != null && project.Children.Count>0) {
          uiFramework.SelectedObject = new SelectionObject(project.Children[0]);
        }
      }
    }

    private void topologyScanWizardForm_PrepareTopologyScanRollback(object sender, EventArgs e) {
      // Only when the container's save returns non-null is the project also written to a new file
      // from Path.GetTempFileName, so each preparation uses its own temporary file.
      if (syritiaFdtContainer.SaveProject() != null) {
        currentTemporaryProjectFilePath = Path.GetTempFileName();
        storageHandler.SaveProject(syritiaFdtContainer.Project, currentTemporaryProjectFilePath);
      }
    }

    private void topologyScanWizardForm_TopologyScanFinished(object sender, EventArgs e)
    {

      var project = syritiaFdtContainer.Project;
      // Acts only on a single chain: one child under the project, one segment under that, and one
      // DTM under the segment.
      if (FdtMediatorConfiguration.StandardFunctionAfterTopologyScan && project.Children.Count == 1)
      {
        var logicalDeviceNode = project.Children[0];
        if (logicalDeviceNode != null)
        {
          // select the logical segment which is directly underneath the logical device
          if (logicalDeviceNode.Children.Count == 1)
          {
            uiFramework.SelectedObject = new SelectionObject(logicalDeviceNode);
            var logicalSegmentNode = logicalDeviceNode.Children[0];
            if (logicalSegmentNode != null)
            {
              // connect only if there is one DTM only on line
              if (logicalSegmentNode.Children.Count == 1)
              {
                var dtmProxy = logicalSegmentNode.Children[0] as IDtmProxy;
                if (dtmProxy != null)
                {
                  uiFramework.SelectedObject = new SelectionObject(dtmProxy);

                  // After connecting, the method polls up to 10 times at 100 ms, 1 second in all,
                  // on the calling thread, waiting for the online compare function to appear and
                  // become enabled. It then invokes the default standard function whether or not
                  // that happened.
                  dtmProxy.Connect();

                  if (dtmProxy.DtmState == DtmState.CommunicationActive)
                  {
                    var onlineStandardFunction = dtmProxy.Functions.GetStandardFunction(ApplicationID.fdtOnlineCompare);
                    int timeout = 1000;
                    int count = 0;
                    while ((onlineStandardFunction == null || onlineStandardFunction.DtmFunctionStatus.Enabled == false) && count < timeout)
                    {
                      System.Threading.Thread.Sleep(100);
                      count += 100;
                      if (onlineStandardFunction == null)
                        onlineStandardFunction = dtmProxy.Functions.GetStandardFunction(ApplicationID.fdtOnlineCompare);
                    }
                    dtmProxy.InvokeDefaultStandardFunction();
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets the list of statically deactivated menu entries for a particular DTM.
    /// </summary>
    /// <param name="progId">ProgId of the DTM.</param>
    /// <returns>List of deactivated FDT menu commands as string.</returns>
    public IList<String> GetDeactivatedMenuEntriesforDtm(String progId)
    {
      // The project and the folders of the project view have no ProgId: no entries are configured for them.
      return deactivatedMenuEntryList.GetOrAdd(progId ?? string.Empty);
    }

    /// <summary>
    /// Gets the progId of the DTM from the given Project node.
    /// </summary>
    /// <param name="projNode">Project node.</param>
    /// <returns>ProgId of the DTM.</returns>
    public string GetProgId(IProjectNode projNode)
    {
      string progId = "";
      // The project, and any node type not listed, get the pseudo ProgId Project.Root. A channel
      // reports the ProgId of its parent DTM.
      if (projNode is Project)
        progId = "Project.Root";
      else if (projNode is DtmProxy)
        progId = (projNode as DtmProxy).ProgId;
      else if (projNode is FdtChannelProxy)
         progId = (projNode.Parent as DtmProxy).ProgId;
      else
        progId = "Project.Root";

      return progId;
    }
    #endregion
    #endregion
    #endregion
    #endregion    
  }
}
