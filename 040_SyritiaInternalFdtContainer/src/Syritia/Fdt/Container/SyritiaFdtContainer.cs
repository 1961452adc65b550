/*
 * Holds the container's shared state and its public surface: private backing events re-exposed
 * through explicit add/remove accessors, flags that decide whether background operations may start
 * or be cancelled, tables that map system tags and project-node IDs to DTM proxies, and properties
 * that either return a field directly or pass through to a manager. The topology-scan events keep
 * no field of their own; each subscription is forwarded to the object returned by
 * TopologyScanManager. Callers can hold back notifications in two ways. DelayParameterChangedEvent
 * queues system tags and later replays parameter updates for them. DelayTopologyChangedEvent
 * raises TopologyChanged once when the flag is switched off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Resources;
using System.Windows.Forms;

using Jigfdt.Fdt100;
using Jigfdt.FdtFa;

using Syritia.Fdt.Container.Events;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;


using Syritia.SignalConnection;

namespace Syritia.Fdt.Container
{
    public partial class SyritiaFdtContainer : ISyritiaFdtContainer, IDisposable, Jigfdt.Fdt100.IDtmAuditTrailEvents, Jigfdt.Fdt100.IDtmEvents, Jigfdt.Fdt100.IDtmEvents2, Jigfdt.Fdt100.IDtmScanEvents, Jigfdt.Fdt100.IDtmSingleDeviceDataAccessEvents, Jigfdt.Fdt100.IDtmSingleInstanceDataAccessEvents, Jigfdt.Fdt100.IFdtActiveX, Jigfdt.Fdt100.IFdtActiveX2, Jigfdt.Fdt100.IFdtContainer, Jigfdt.Fdt100.IFdtDialog, Jigfdt.FdtFa.IFdtProcessImageEvents, IFdtFaProcessImageControl, IFdtFaEvents, Jigfdt.Fdt100.IFdtTopology, IFieldbusInfo
    {
        #region fields

        /// <summary>
        /// DefaultLanguageId returns this value unchanged, while CurrentLanguageId is read from the
        /// UI culture, so the two can differ.
        /// </summary>
        private const int defaultLanguageId = 1033;
        /// <summary>
        /// The backslash is escaped, so the stored string holds a single separator between the
        /// folder name and the file name.
        /// </summary>
        private const string DtmsXmlRelativeFilePath = "DTMs\\dtms.xml";
        /// <summary>
        /// Readonly and set once; CurrentCultureInfo uses it to marshal its lookup through Invoke,
        /// so that lookup depends on this invoker being able to run the delegate.
        /// </summary>
        private readonly UIControlInvoker mainFormInvoker;
        private readonly ResourceManager resourceManager;
        /// <summary>
        /// Not readonly, so the catalog instance can be replaced; outside code only reads it
        /// through the DtmCatalog property.
        /// </summary>
        private IDtmCatalog dtmCatalog;
        private IList<IDtmProxy> backupDtmCatalog;
        private IProject project;
        private readonly CallbackManager callbackManager;
        /// <summary>
        /// One worker per long-running operation. Each worker is paired with a canCancel flag and
        /// an EventAttachStatus field further down, so adding an operation means adding all three.
        /// </summary>
        private BackgroundWorker verifyProjectBackgroundWorker;
        private BackgroundWorker updateCatalogBackgroundWorker;
        private BackgroundWorker addDtmToCatalogBackgroundWorker;
        private BackgroundWorker uploadParametersBackgroundWorker;
        private BackgroundWorker downloadParametersBackgroundWorker;
        private BackgroundWorker connectProjectBackgroundWorker;
        private BackgroundWorker connectBackgroundWorker;
        private BackgroundWorker disconnectProjectBackgroundWorker;
        /// <summary>
        /// Two separate invoke-id managers are kept. Only the first is reachable by other code
        /// through InvokeIdObjectManager.
        /// </summary>
        private readonly InvokeIdManager invokeIdObjectManager;
        private readonly InvokeIdManager invokeIdObjectManagerExternalApps;
        /// <summary>
        /// Keyed by system-tag string. SystemTagDtmProxyTable hands out this same dictionary
        /// instance, so changes made through the property show up here.
        /// </summary>
        private readonly IDictionary<string, IDtmProxy> systemTagDtmProxyTable;
        /// <summary>
        /// Keyed by object rather than string, because it is indexed by the ID used for project
        /// nodes in the project model.
        /// </summary>
        private readonly IDictionary<object, IProjectNode> idTagDtmProxyTable;
        /// <summary>
        /// These three collections are readonly references, so the instances never change, but
        /// their contents can be changed by any code that holds them.
        /// </summary>
        private readonly IDictionary<string, bool> closedUIControlInvokeIdResultTable;
        private readonly IList<string> alreadyClosedControlInvokeIds;
        private readonly IList<string> closingControlInvokeIds;
        private readonly UIControlManager uiControlManager;
        private readonly DtmManager dtmManager;
        private readonly UIMenuManager uiMenuManager;
        /// <summary>
        /// Unlike the other managers this field is not readonly, so the instance returned by
        /// MethodExecutionManager can be replaced after construction.
        /// </summary>
        private MethodExecutionManager methodExecutionManager;
        private IOperationPhase operationPhase;
        private UserLevel userLevel;
        private IProjectNode currentProgressedDtmProxy;
        private string xmlSchemaPath;
        private readonly string frameInfo;
        /// <summary>
        /// The CanStart properties treat each flag as an in-progress marker: an operation may start
        /// only while its flag is false.
        /// </summary>
        private bool canCancelVerifyProject;
        private bool canCancelConnectProject;
        private bool canCancelConnect;
        private bool canCancelDisConnectProject;
        private bool canCancelUpdateCatalog;
        private bool canCancelAddingDtmToCatalog;
        private bool canCancelUploadParameters;
        private bool canCancelDownloadParameters;
        /// <summary>
        /// One attach-status field per event source, which lets handlers on the catalog, the
        /// managers and each worker be tracked one by one.
        /// </summary>
        private EventAttachStatus catalogEventAttachStatus;
        private EventAttachStatus uiManagerEventAttachStatus;
        private EventAttachStatus dtmManagerEventAttachStatus;
        private EventAttachStatus verifyProjectBackgroundWorkerEventAttachStatus;
        private EventAttachStatus connectProjectBackgroundWorkerEventAttachStatus;
        private EventAttachStatus connectBackgroundWorkerEventAttachStatus;
        private EventAttachStatus disconnectProjectBackgroundWorkerEventAttachStatus;
        private EventAttachStatus addDtmToCatalogBackgroundWorkerEventAttachStatus;
        private EventAttachStatus updateCatalogBackgroundWorkerEventAttachStatus;
        private EventAttachStatus uploadParametersBackgroundWorkerEventAttachStatus;
        private EventAttachStatus downloadParametersBackgroundWorkerEventAttachStatus;
        private ApartmentState threadApartmentState;
        private ThreadUsage fdtOperationsThreadUsage;
        private ThreadUsage onlineOperationsThreadUsage;
        private bool administrator;
        private bool oemService;
        private bool isSaving;
        /// <summary>
        /// The setter of ShowDtmControls writes both this field and the UI control manager, but the
        /// getter reads only the manager, so this copy is not what callers see.
        /// </summary>
        private bool showDtmControls;
        private bool privateDialogsEnabled;
        private bool isWorkInProgress;
        private CultureInfo currentUICultureInfo;
        private IList<string> dtmFilterProgId;
        private string userName;
        private bool isInPasteSequence;
        private ISite site;
        /// <summary>
        /// While true, the flag is only stored. Switching it back to false raises TopologyChanged
        /// from the property setter.
        /// </summary>
        private bool delayTopologyChangedEvent;
        private IAsyncResult lastReleaseCommunicationCallResult;
        private string _resultGetProcessDocument;

        /// <summary>
        /// Backing delegates for the public events below. Code in this class raises them by
        /// invoking these fields directly, after first checking them for null.
        /// </summary>
        private event EventHandler<ProjectChangedEventArgs> projectChanged;
        private event EventHandler<ProjectCreatingEventArgs> projectCreating;
        private event EventHandler<ProjectCreatedEventArgs> projectCreated;
        private event EventHandler<ProjectLoadingEventArgs> projectLoading;
        private event EventHandler<ProjectLoadedEventArgs> projectLoaded;
        private event EventHandler<ProjectLoadedEventArgs> projectLoadedSilent;
        private event EventHandler<ProjectSavingEventArgs> projectSaving;
        private event EventHandler<ProjectSavedEventArgs> projectSaved;
        private event EventHandler<ProjectClosingEventArgs> projectClosing;
        private event EventHandler<ProjectClosedEventArgs> projectClosed;
        private event EventHandler<Syritia.Fdt.Container.Events.ProjectClosedSilentEventArgs> projectClosedSilent;
        private event EventHandler<ProjectVerifiedEventArgs> projectVerified;
        private event EventHandler<ProjectNodeNameChangedEventsArgs> projectNodeNameChanged;
        private event EventHandler<TopologyChangedEventArgs> topologyChanged;
        private event EventHandler<DTMStateChangedExEventArgs> dtmStateChangedEx;
        private event EventHandler<CancelDtmProxyRemovingEventArgs> dtmProxyRemoving;
        private event EventHandler<TopologyScannedEventArgs> topologyScanned;
        private event EventHandler<ProgressChangedEventArgs> progressChanged;
        private event EventHandler<ProgressChangedEventArgs> progressEnded;
        private event EventHandler<MarqueeChangedEventArgs> marqueeChanged;
        private event EventHandler<ErrorOccurredEventArgs> errorOccurred;
        private event EventHandler<ParameterChangedEventArgs> parameterChanged;
        private event EventHandler<PrintOccurredEventArgs> printOccurred;
        private event EventHandler<CatalogChangingEventArgs> catalogChanging;
        private event EventHandler<CatalogChangedEventArgs> catalogChanged;
        private event EventHandler<CatalogUpdatingEventArgs> catalogUpdating;
        private event EventHandler<CatalogUpdatedEventArgs> catalogUpdated;
        private event EventHandler<ActiveXControlOpenedEventArgs> activeXControlOpened;
        private event EventHandler<ActiveXControlPreOpenEventArgs> activeXControlPreOpen;
        private event EventHandler<ActiveXControlClosingEventArgs> activeXControlClosing;
        private event EventHandler<ActiveXControlClosedEventArgs> activeXControlClosed;
        private event EventHandler<AuditTrailTransactionStartingEventArgs> auditTrailTransactionStarting;
        private event EventHandler<AuditTrailTransactionEndedEventArgs> auditTrailTransactionEnded;
        private event EventHandler<AuditTrailLogEntryIssuedEventArgs> auditTrailLogEntryIssued;
        private event EventHandler<SingleDeviceItemListResponseEventArgs> singleDeviceItemListResponse;
        private event EventHandler<SingleDeviceItemListChangedEventArgs> singleDeviceItemListChanged;
        private event EventHandler<SingleDeviceReadResponseEventArgs> singleDeviceReadResponse;
        private event EventHandler<SingleDeviceWriteResponseEventArgs> singleDeviceWriteResponse;
        private event EventHandler<SingleInstanceItemListChangedEventArgs> singleInstanceItemListChanged;
        private event EventHandler<DtmEvents2StateChangedEventArgs> dtmEvents2StateChanged;
        private event EventHandler<ActiveXOpenDialogRequestEventArgs> fdtActiveX2OpenDialog;
        private event EventHandler<ActiveXOpenDialogChannelEventArgs> fdtActiveX2OpenDialogChannel;
        private event EventHandler<ActiveXOpenChannelRequestEventArgs> fdtActiveX2OpenChannel;
        private event EventHandler<ActiveXCloseChannelRequestEventArgs> fdtActiveX2CloseChannel;
        private event EventHandler<ShowModalDialogEventArgs> showModalDialog;
        /// <summary>
        /// The public UserDialogOpening accessor limits this delegate to a single subscriber.
        /// </summary>
        private event UserDialogOpeningEventHandler userDialogOpening;

        #endregion

        #region events

        /// <summary>
        /// Every accessor in this region just combines or removes the handler on the matching
        /// private field, with no extra checks.
        /// </summary>
        public event EventHandler<ProjectChangedEventArgs> ProjectChanged
        {
            add
            {
                projectChanged += value;
            }
            remove
            {
                projectChanged -= value;
            }
        }

        public event EventHandler<ProjectCreatingEventArgs> ProjectCreating
        {
            add
            {
                projectCreating += value;
            }
            remove
            {
                projectCreating -= value;
            }
        }

        public event EventHandler<ProjectCreatedEventArgs> ProjectCreated
        {
            add
            {
                projectCreated += value;
            }
            remove
            {
                projectCreated -= value;
            }
        }

        public event EventHandler<ProjectLoadingEventArgs> ProjectLoading
        {
            add
            {
                projectLoading += value;
            }
            remove
            {
                projectLoading -= value;
            }
        }

        public event EventHandler<ProjectLoadedEventArgs> ProjectLoaded
        {
            add
            {
                projectLoaded += value;
            }
            remove
            {
                projectLoaded -= value;
            }
        }

        /// <summary>
        /// Uses the same argument type as ProjectLoaded but a separate delegate, so subscribers to
        /// one are not called when the other is raised.
        /// </summary>
        public event EventHandler<ProjectLoadedEventArgs> ProjectLoadedSilent
        {
            add
            {
                projectLoadedSilent += value;
            }
            remove
            {
                projectLoadedSilent -= value;
            }
        }

        public event EventHandler<ProjectSavingEventArgs> ProjectSaving
        {
            add
            {
                projectSaving += value;
            }
            remove
            {
                projectSaving -= value;
            }
        }

        public event EventHandler<ProjectSavedEventArgs> ProjectSaved
        {
            add
            {
                projectSaved += value;
            }
            remove
            {
                projectSaved -= value;
            }
        }

        public event EventHandler<ProjectClosingEventArgs> ProjectClosing
        {
            add
            {
                projectClosing += value;
            }
            remove
            {
                projectClosing -= value;
            }
        }

        public event EventHandler<ProjectClosedEventArgs> ProjectClosed
        {
            add
            {
                projectClosed += value;
            }
            remove
            {
                projectClosed -= value;
            }
        }

        /// <summary>
        /// The argument type is written with its full namespace path to name it exactly, rather
        /// than relying on the using directives.
        /// </summary>
        public event EventHandler<Syritia.Fdt.Container.Events.ProjectClosedSilentEventArgs> ProjectClosedSilent
        {
            add
            {
                projectClosedSilent += value;
            }
            remove
            {
                projectClosedSilent -= value;
            }
        }

        public event EventHandler<ProjectVerifiedEventArgs> ProjectVerified
        {
            add
            {
                projectVerified += value;
            }
            remove
            {
                projectVerified -= value;
            }
        }

        public event EventHandler<DTMStateChangedExEventArgs> DtmStateChangedEx
        {
            add
            {
                dtmStateChangedEx += value;
            }
            remove
            {
                dtmStateChangedEx -= value;
            }
        }

        /// <summary>
        /// The DelayTopologyChangedEvent setter also raises this event, when the flag is turned
        /// off.
        /// </summary>
        public event EventHandler<TopologyChangedEventArgs> TopologyChanged
        {
            add
            {
                topologyChanged += value;
            }
            remove
            {
                topologyChanged -= value;
            }
        }

        public event EventHandler<ProjectNodeNameChangedEventsArgs> ProjectNodeNameChanged
        {
            add
            {
                projectNodeNameChanged += value;
            }
            remove
            {
                projectNodeNameChanged -= value;
            }
        }

        public event EventHandler<CancelDtmProxyRemovingEventArgs> DtmProxyRemoving
        {
            add
            {
                dtmProxyRemoving += value;
            }
            remove
            {
                dtmProxyRemoving -= value;
            }
        }

        public event EventHandler<TopologyScannedEventArgs> TopologyScanned
        {
            add
            {
                topologyScanned += value;
            }
            remove
            {
                topologyScanned -= value;
            }
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged
        {
            add
            {
                progressChanged += value;
            }
            remove
            {
                progressChanged -= value;
            }
        }

        /// <summary>
        /// Shares ProgressChangedEventArgs with ProgressChanged but has its own delegate, so the
        /// end of progress and each step can be handled apart.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressEnded
        {
            add
            {
                progressEnded += value;
            }
            remove
            {
                progressEnded -= value;
            }
        }

        public event EventHandler<MarqueeChangedEventArgs> MarqueeChanged
        {
            add
            {
                marqueeChanged += value;
            }
            remove
            {
                marqueeChanged -= value;
            }
        }

        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred
        {
            add
            {
                errorOccurred += value;
            }
            remove
            {
                errorOccurred -= value;
            }
        }

        public event EventHandler<ShowModalDialogEventArgs> ShowModalDialog
        {
            add
            {
                showModalDialog += value;
            }
            remove
            {
                showModalDialog -= value;
            }
        }

        public event EventHandler<PrintOccurredEventArgs> PrintOccurred
        {
            add
            {
                printOccurred += value;
            }
            remove
            {
                printOccurred -= value;
            }
        }

        public event EventHandler<CatalogChangingEventArgs> CatalogChanging
        {
            add
            {
                catalogChanging += value;
            }
            remove
            {
                catalogChanging -= value;
            }
        }

        public event EventHandler<CatalogChangedEventArgs> CatalogChanged
        {
            add
            {
                catalogChanged += value;
            }
            remove
            {
                catalogChanged -= value;
            }
        }

        public event EventHandler<CatalogUpdatingEventArgs> CatalogUpdating
        {
            add
            {
                catalogUpdating += value;
            }
            remove
            {
                catalogUpdating -= value;
            }
        }

        public event EventHandler<CatalogUpdatedEventArgs> CatalogUpdated
        {
            add
            {
                catalogUpdated += value;
            }
            remove
            {
                catalogUpdated -= value;
            }
        }

        public event EventHandler<ActiveXControlOpenedEventArgs> ActiveXControlOpened
        {
            add
            {
                activeXControlOpened += value;
            }
            remove
            {
                activeXControlOpened -= value;
            }
        }

        public event EventHandler<ActiveXControlPreOpenEventArgs> ActiveXControlPreOpen
        {
            add
            {
                activeXControlPreOpen += value;
            }
            remove
            {
                activeXControlPreOpen -= value;
            }
        }

        public event EventHandler<ActiveXControlClosingEventArgs> ActiveXControlClosing
        {
            add
            {
                activeXControlClosing += value;
            }
            remove
            {
                activeXControlClosing -= value;
            }
        }

        public event EventHandler<ActiveXControlClosedEventArgs> ActiveXControlClosed
        {
            add
            {
                activeXControlClosed += value;
            }
            remove
            {
                activeXControlClosed -= value;
            }
        }

        public event EventHandler<AuditTrailTransactionStartingEventArgs> AuditTrailTransactionStarting
        {
            add
            {
                auditTrailTransactionStarting += value;
            }
            remove
            {
                auditTrailTransactionStarting -= value;
            }
        }

        public event EventHandler<AuditTrailTransactionEndedEventArgs> AuditTrailTransactionEnded
        {
            add
            {
                auditTrailTransactionEnded += value;
            }
            remove
            {
                auditTrailTransactionEnded -= value;
            }
        }

        public event EventHandler<AuditTrailLogEntryIssuedEventArgs> AuditTrailLogEntryIssued
        {
            add
            {
                auditTrailLogEntryIssued += value;
            }
            remove
            {
                auditTrailLogEntryIssued -= value;
            }
        }

        public event EventHandler<SingleDeviceItemListChangedEventArgs> SingleDeviceItemListChanged
        {
            add
            {
                singleDeviceItemListChanged += value;
            }
            remove
            {
                singleDeviceItemListChanged -= value;
            }
        }

        public event EventHandler<SingleDeviceItemListResponseEventArgs> SingleDeviceItemListResponse
        {
            add
            {
                singleDeviceItemListResponse += value;
            }
            remove
            {
                singleDeviceItemListResponse -= value;
            }
        }

        public event EventHandler<SingleDeviceReadResponseEventArgs> SingleDeviceReadResponse
        {
            add
            {
                singleDeviceReadResponse += value;
            }
            remove
            {
                singleDeviceReadResponse -= value;
            }
        }

        public event EventHandler<SingleDeviceWriteResponseEventArgs> SingleDeviceWriteResponse
        {
            add
            {
                singleDeviceWriteResponse += value;
            }
            remove
            {
                singleDeviceWriteResponse -= value;
            }
        }

        public event EventHandler<SingleInstanceItemListChangedEventArgs> SingleInstanceItemListChanged
        {
            add
            {
                singleInstanceItemListChanged += value;
            }
            remove
            {
                singleInstanceItemListChanged -= value;
            }
        }

        public event EventHandler<DtmEvents2StateChangedEventArgs> DtmEvents2StateChanged
        {
            add
            {
                dtmEvents2StateChanged += value;
            }
            remove
            {
                dtmEvents2StateChanged -= value;
            }
        }

        public event EventHandler<ActiveXOpenDialogRequestEventArgs> FdtActiveX2OpenDialog
        {
            add
            {
                fdtActiveX2OpenDialog += value;
            }
            remove
            {
                fdtActiveX2OpenDialog -= value;
            }
        }

        public event EventHandler<ActiveXOpenDialogChannelEventArgs> FdtActiveX2OpenDialogChannel
        {
            add
            {
                fdtActiveX2OpenDialogChannel += value;
            }
            remove
            {
                fdtActiveX2OpenDialogChannel -= value;
            }
        }

        public event EventHandler<ActiveXOpenChannelRequestEventArgs> FdtActiveX2OpenChannel
        {
            add
            {
                fdtActiveX2OpenChannel += value;
            }

            remove
            {
                fdtActiveX2OpenChannel -= value;
            }
        }

        public event EventHandler<ActiveXCloseChannelRequestEventArgs> FdtActiveX2CloseChannel
        {
            add
            {
                fdtActiveX2CloseChannel += value;
            }
            remove
            {
                fdtActiveX2CloseChannel -= value;
            }
        }

        /// <summary>
        /// Only one handler may be attached at any time; see the add accessor.
        /// </summary>
        public event UserDialogOpeningEventHandler UserDialogOpening
        {
            add
            {
                // A second add throws while a handler is still attached. After the remove accessor
                // takes the handler off, the field is null again and a new handler can be added.
                if (userDialogOpening != null)
                    throw new EventCanOnlyBeAccessOnceException("UserDialogOpeningEventHandler");
                userDialogOpening += value;
            }
            remove
            {
                // Removing a handler that is not attached leaves the field unchanged, so an
                // existing subscriber stays blocked from being replaced.
                userDialogOpening -= value;
            }
        }

        /// <summary>
        /// Occurring when the value of any parameter where changed.
        /// </summary>
        public event EventHandler<ParameterChangedEventArgs> ParameterChanged
        {
            add
            {
                parameterChanged += value;
            }
            remove
            {
                parameterChanged -= value;
            }
        }

        /// <summary>
        /// No backing field here; the handler goes to the object that TopologyScanManager returns,
        /// which calls GetInstance(this) on every access.
        /// </summary>
        public event EventHandler<BeforeTopologyScanEventArgs> BeforeTopologyScan
        {
            add
            {
                // Remove must reach the same object that received the add, so this works only if
                // GetInstance returns the same instance for this container on each call.
                TopologyScanManager.BeforeTopologyScan += value;
            }
            remove
            {
                TopologyScanManager.BeforeTopologyScan -= value;
            }
        }

        public event EventHandler<AfterTopologyScanEventArgs> AfterTopologyScan
        {
            add
            {
                TopologyScanManager.AfterTopologyScan += value;
            }
            remove
            {
                TopologyScanManager.AfterTopologyScan -= value;
            }
        }

        public event EventHandler<PartialTopologyScanResultEventArgs> PartialTopologyScanResult
        {
            add
            {
                TopologyScanManager.PartialTopologyScanResult += value;
            }
            remove
            {
                TopologyScanManager.PartialTopologyScanResult -= value;
            }
        }

        /// <summary>
        /// The misspelled 'Occured' name matches the event it forwards to and is part of the public
        /// signature, so renaming it would break subscribers.
        /// </summary>
        public event EventHandler<TopologyScanErrorOccuredEventArgs> TopologyScanErrorOccured
        {
            add
            {
                TopologyScanManager.ErrorOccured += value;
            }
            remove
            {
                TopologyScanManager.ErrorOccured -= value;
            }
        }

        public event EventHandler<TopologyScanProgressChangedEventArgs> TopologyScanProgressChanged
        {
            add
            {
                TopologyScanManager.ProgressChanged += value;
            }
            remove
            {
                TopologyScanManager.ProgressChanged -= value;
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// A plain get/set over the site field, with no tracing or validation.
        /// </summary>
        public ISite Site
        {
            get
            {
                return this.site;
            }
            set
            {
                this.site = value;
            }
        }
        /// <summary>
        /// Read-only from outside; the catalog can be changed only by assigning the private field.
        /// </summary>
        public IDtmCatalog DtmCatalog
        {
            get
            {
                return dtmCatalog;
            }
        }

        public IProject Project
        {
            get
            {
                return project;
            }
        }

        public UserLevel UserLevel
        {
            get
            {
                return userLevel;
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }
        }

        public bool Administrator
        {
            get
            {
                return administrator;
            }
        }

        public bool OemService
        {
            get
            {
                return oemService;
            }
        }

        public string FrameInfo
        {
            get
            {
                return frameInfo;
            }
        }

        public IOperationPhase OperationPhase
        {
            get
            {
                return operationPhase;
            }
        }

        public UIControlInvoker MainFormInvoker
        {
            get
            {
                return mainFormInvoker;
            }
        }

        /// <summary>
        /// Reads the LCID of the stored UI culture, so it throws NullReferenceException while
        /// currentUICultureInfo is still null.
        /// </summary>
        public int CurrentLanguageId 
        {
            get { return CurrentUICultureInfo.LCID; }
        }

        /// <summary>
        /// Gets the CurrentCultureInfo.
        /// </summary>
        /// <value>The CurrentCultureInfo.</value>
        public CultureInfo CurrentCultureInfo 
        {
            // Runs GetCurrentCultureInfo through the main-form invoker and casts the object that
            // Invoke returns back to CultureInfo.
            get { return (CultureInfo)this.MainFormInvoker.Invoke(new generalInvokeDelegate(GetCurrentCultureInfo), null); }
        }


        /// <summary>
        /// Returns the stored field directly, unlike CurrentCultureInfo, which looks its value up
        /// through the invoker on every read.
        /// </summary>
        public CultureInfo CurrentUICultureInfo
        {
            get
            {
                return currentUICultureInfo;
            }
        }

        public int DefaultLanguageId
        {
            get
            {
                return defaultLanguageId;
            }
        }

        /// <summary>
        /// Gets the CanStartVerifyProject.
        /// The state whether the method VerifyProject could be started asynchronously.
        /// </summary>
        /// <value>The CanStartVerifyProject.</value>
        public bool CanStartVerifyProject
        {
            get
            {
                // Example: with a project open and no verify running (flag false) this returns
                // true; once the flag is true, or while project is null, it returns false.
                if ((this.project != null) && (this.canCancelVerifyProject == false))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets the CanCancelVerifyProject.
        /// The state whether the performing verify Project could be cancelled.
        /// </summary>
        /// <value>The CanCancelVerifyProject.</value>
        public bool CanCancelVerifyProject
        {
            get { return canCancelVerifyProject; }
        }

        /// <summary>
        /// Gets the CanCancelConnectProject.
        /// The state whether the ConnectProject could be cancelled.
        /// </summary>
        /// <value>The CanCancelConnectProject.</value>
        public bool CanCancelConnectProject
        {
            get { return canCancelConnectProject; }
        }

        /// <summary>
        /// Gets the CanStartConnectProject.
        /// The state whether the method ConnectProject could be started asynchronously.
        /// </summary>
        /// <value>The CanStartConnectProject.</value>
        public bool CanStartConnectProject
        {
            get
            {
                // Same rule as CanStartVerifyProject, using the connect-project flag: a project
                // must be open and no connect may be running.
                if ((this.project != null) && (this.canCancelConnectProject == false))
                    return true;
                else
                    return false;
            }
        }

        public bool CanStartUpdateCatalog
        {
            get
            {
                // The reverse of the other CanStart checks: a catalog update may start only while
                // no project is open (project == null) and no update is running.
                if ((this.project == null) && (this.canCancelUpdateCatalog == false))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Mirrors the flag directly. While it is true, CanStartUpdateCatalog returns false even
        /// when no project is open.
        /// </summary>
        public bool CanCancelUpdateCatalog
        {
            get { return canCancelUpdateCatalog; }
        }

        /// <summary>
        /// The GUI is used by the SyritiaFdtContainer in user application to show the topology.
        /// </summary>
        public bool ShowDtmControls
        {
            get
            {
                // Every read and write of this property is traced at Verbose level through the
                // shared trace source and resource manager.
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.ShowDtmControls.Get", TraceEventType.Verbose);
                // The value comes from the UI control manager, not from the showDtmControls field.
                return uiControlManager.ShowDtmControls;

            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.ShowDtmControls.Set", TraceEventType.Verbose);
                // The field and the manager are both updated so that they stay equal, and the
                // manager's copy is the one the getter returns.
                this.showDtmControls = value;
                uiControlManager.ShowDtmControls = value;
            }
        }

        /// <summary>
        /// Private dialogs have no parent window.
        /// </summary>
        public bool PrivateDialogsEnabled
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.PrivateDialogsEnabled.Get", TraceEventType.Verbose);
                return this.privateDialogsEnabled;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.PrivateDialogsEnabled.Set", TraceEventType.Verbose);
                // Only stored here. The setter does not change any dialog that is already open.
                this.privateDialogsEnabled = value;
            }
        }

        /// <summary>
        /// The IsWorkInProgress state is set true by the client application and will be read by idenfifications of the dtm method calls.
        /// The default value is false.
        /// </summary>
        public bool IsWorkInProgress 
        {
            get
            {
                return this.isWorkInProgress;
            }
            set
            {
                // No tracing and no validation. The value is only stored so that it can be read
                // back later.
                this.isWorkInProgress = value; 
            }
        }
        
        public ApartmentState ThreadApartmentState
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.ThreadApartmentState.Get", TraceEventType.Verbose);
                return this.threadApartmentState;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.ThreadApartmentState.Set", TraceEventType.Verbose);
                // Only stored. It is up to the reading code to apply the apartment state when it
                // creates threads.
                this.threadApartmentState = value;
            }
        }

        public ThreadUsage FdtOperationsThreadUsage
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.FdtOperationsThreadUsage.Get", TraceEventType.Verbose);
                return this.fdtOperationsThreadUsage;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.FdtOperationsThreadUsage.Set", TraceEventType.Verbose);
                // Stored with tracing only. This property and OnlineOperationsThreadUsage are kept
                // apart so that the two kinds of operations can be set on their own.
                this.fdtOperationsThreadUsage = value;
            }
        }

        public ThreadUsage OnlineOperationsThreadUsage
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.OnlineOperationsThreadUsage.Get", TraceEventType.Verbose);
                return this.onlineOperationsThreadUsage;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "Property.OnlineOperationsThreadUsage.Set", TraceEventType.Verbose);
                this.onlineOperationsThreadUsage = value;
            }
        }

        #endregion

        #region implementation properties

        /// <summary>
        /// Link between an unique identifier (SystemTag) and DTM representation.
        /// </summary>
        internal IDictionary<string, IDtmProxy> SystemTagDtmProxyTable
        {
            get
            {
                return this.systemTagDtmProxyTable;
            }
        }

        /// <summary>
        /// Link between an unique identifier (ID) which is the ProjectNodes used at ProjectModel and DTM representation.
        /// </summary>
        internal IDictionary<object, IProjectNode> IdTagDtmProxyTable
        {
            get
            {
                return this.idTagDtmProxyTable;
            }
        }

        /// <summary>
        /// Gives internal code the same resource manager that the tracing calls in this class use
        /// for their message keys.
        /// </summary>
        internal ResourceManager ResourceManager
        {
            get
            {
                return this.resourceManager;
            }
        }


        internal UIControlManager UIControlManager
        {
            get
            {
                return uiControlManager;
            }
        }

        internal CallbackManager CallbackManager
        {
            get
            {
                return callbackManager;
            }
        }

        /// <summary>
        /// Can return a different instance over time, since the backing field is not readonly.
        /// </summary>
        internal MethodExecutionManager MethodExecutionManager
        {
            get
            {
                return methodExecutionManager;
            }
        }

        internal InvokeIdManager InvokeIdObjectManager
        {
            get
            {
                // Exposes only the first invoke-id manager; the one for external applications
                // stays private here.
                return invokeIdObjectManager;
            }
        }

        internal Syritia.Internal.Fdt.Container.ITopologyScanManager TopologyScanManager
        {
            get
            {
                // Calls GetInstance(this) on every read rather than caching the result, so the
                // scan manager is looked up per container on each access.
                return Syritia.Internal.Fdt.Container.Manager.TopologyScanManager.GetInstance(this);
            }
        }

        /// <summary>
        /// An internal read/write flag with no side effects; whoever sets it is responsible for
        /// clearing it again.
        /// </summary>
        internal bool IsSaving
        {
            get
            {
                return this.isSaving;
            }
            set
            {
                this.isSaving = value;
            }
        }

        internal IDtmProxy InternalClipboardNode
        {
            get
            {
                // Both accessors pass straight through to the DtmManager, so the container keeps
                // no clipboard state of its own.
                return DtmManager.InternalClipboardNode;
            }
            set
            {
                DtmManager.InternalClipboardNode = value;
            }
        }

        internal DtmManager DtmManager
        {
            get
            {
                return dtmManager;
            }
        }

        #endregion


        #region IMenuManager Members

        public IUiMenuManager MenuManager
        {
            get
            {
                return uiMenuManager;
            }
        }

        #endregion

        #region DelayParameterChangedEvent()

        /// <summary>
        /// Called with true to queue a system tag. Called with false, it replays parameter updates
        /// either for every queued tag (tag null or empty) or for the one tag given. The parameter
        /// argument is used only when a single tag is released.
        /// </summary>
        public void DelayParameterChangedEvent(Boolean suspendEvent, String systemTag, string parameter)
        {

            if (suspendEvent == true)
            {
                // Null and empty are both rejected with ArgumentNullException, which carries no
                // parameter name, because a tag is needed to know which proxy to hold back.
                if (systemTag == null || systemTag == string.Empty)
                    throw new ArgumentNullException();

                this.delayParameterChangedEventList.Add(systemTag);
            }
            else
            {
                if (systemTag == null || systemTag == string.Empty)
                {
                    // The loop runs over a ToList snapshot because each pass removes its tag from
                    // the underlying list, and the enumeration must not see the list change.
                    foreach (String tag in this.delayParameterChangedEventList.ToList())
                    {
                        // The as-cast gives null when the object returned is not a DtmProxy. Such
                        // tags are still removed from the queue, but no update is sent for them.
                        DtmProxy proxy = GetDtmProxyBySystemTag(tag) as DtmProxy;
                        delayParameterChangedEventList.Remove(tag);
                        if (proxy != null)
                        {
                            // Releasing everything passes an empty parameter name, so this path
                            // cannot name a single parameter. Example: tags A and B queued, then a
                            // call with (false, null, "x") updates A and B with "" and ignores
                            // "x".
                            UpdateParameters(proxy, "",0);
                        }
                    }

                    // Runs after the loop has already removed each tag, so the list is left empty
                    // either way.
                    this.delayParameterChangedEventList.Clear();
                }
                else if (this.delayParameterChangedEventList.Contains(systemTag))
                {
                    var proxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;
                    // The tag leaves the queue before the update, so a later release of the same
                    // tag does nothing, even when the proxy lookup gave null.
                    delayParameterChangedEventList.Remove(systemTag);

                    if (proxy != null)
                    {
                        // Unlike the release-all path, this one passes the caller's parameter name
                        // through to UpdateParameters.
                        UpdateParameters(proxy, parameter, 0);
                    }
                }
            }
        }

        #endregion

        #region DelayTopologyChangedEvent

        /// <summary>
        /// Setting this to true raises nothing. Setting it to false raises TopologyChanged once if
        /// any handler is attached, even if the flag was already false.
        /// </summary>
        public bool DelayTopologyChangedEvent
        {
            get
            {
                return this.delayTopologyChangedEvent;
            }
            set
            {
                this.delayTopologyChangedEvent = value;
                // The event fires only on a false assignment and only when handlers exist; with no
                // subscribers the call is skipped, so nothing is queued for later.
                if (!this.delayTopologyChangedEvent && topologyChanged != null)
                {
                    // The arguments carry the project field as it is at this moment, which can be
                    // null when no project is open.
                    topologyChanged(this, new TopologyChangedEventArgs(this.project));
                }
            }
        }

        #endregion

    }
}
