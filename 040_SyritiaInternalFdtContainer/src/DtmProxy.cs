/*
 * Wraps one DTM for the FDT container, either as a catalog entry or as a project instance, and
 * passes its DTM calls to FdtMethodWrapper. InitializeDTM creates the DTM object and takes it
 * through loading or new data, environment, configuration and channel setup, and releases it again
 * if any step fails. Online work runs through the lazily built StateMachine. Connect sets
 * communication along the path down to this node, Disconnect handles children before the node
 * itself, and uploads or downloads run asynchronously, tracked by an invoke id and an event that
 * the Finish methods set. Only the configuration fields are serialized; the live DTM functions,
 * state machine, events and signal list are not.
 */
namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading;

    using Syritia.Components.Helpers;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container.Manager;
    using Syritia.Internal.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Proxy of a DTM: a catalog entry (one device type of an installed DTM) or a DTM instance of
    /// the project. An instance holds the DTM object once it is created, the data set the DTM saved
    /// (DtmInternalData, kept with the project) and the state machine of the DTM's FDT states; its
    /// children are the channels of the DTM.
    /// </summary>
    [Serializable]
    public class DtmProxy : ProjectNode, IDtmProxy
    {
        #region Fields

        /// <summary>
        /// How long a connect, disconnect or parameter transfer may take (milliseconds).
        /// </summary>
        internal const int OnlineOperationTimeout = 30000;

        /// <summary>
        /// These are the node's configuration. The copy constructor copies them one by one, and
        /// they are kept when the project is serialized. The exception is isCatalogObject, which a
        /// copy takes from the constructor argument instead of from its source.
        /// </summary>
        private bool isCatalogObject;
        private bool isUserCatalogObject;
        private bool isExternalSynchronized;
        private string deviceTypeInfo;
        private string defaultFunctionId;
        private string subDeviceType;
        private string moduleTypeId;
        private string deviceTypeId;
        private string busAddress;
        private string fdtTag;
        private string xmlDtmInfo;
        private string dtmInfo;
        private IDeviceIdentifications deviceIdentifications;
        /// <summary>
        /// Starts as true, so a proxy counts as installed until IsInstalled is set to false. Load
        /// and CanReloadDtm both refuse a DTM that is not installed.
        /// </summary>
        private bool isInstalled = true;
        private DtmType dtmType;
        private string threadingModel;
        /// <summary>
        /// The DTM's saved data set. When it is null, InitializeDTM has nothing to load and starts
        /// the DTM with new data instead.
        /// </summary>
        private PersistenceContainer dtmInternalData;
        private bool dtmInternalDataIsDirty;
        private bool supportsIDtm2;
        private bool hideUnusedChannels;
        private bool hideUsedChannels;
        private ActivationContextHelper.HandlingPreference sxSPreference;

        /// <summary>
        /// These fields hold runtime state that is lost when the project is serialized.
        /// StateMachine recreates its machine on first use, and UpdateFunctions refills functions
        /// once a DTM object exists.
        /// </summary>
        [NonSerialized]
        private IDtmFunctions functions;
        [NonSerialized]
        private IStateMachine stateMachine;
        [NonSerialized]
        private AsynchronousResponseEvent asynchronousResponseEvent;
        /// <summary>
        /// Connect sets this to false before each DtmSetCommunication call and back to true only
        /// after that call succeeds. It therefore tells whether this node's last connect step
        /// completed.
        /// </summary>
        [NonSerialized]
        internal bool connectFinishedSuccessfully;
        /// <summary>
        /// Each upload or download request replaces this with a new, unsignalled event. The Finish
        /// methods set it, and so does a refused request. WaitForOnlineParameterTransfer blocks on
        /// it.
        /// </summary>
        [NonSerialized]
        private ManualResetEvent onlineParameterTransferFinished;

        /// <summary>
        /// This list is serialized with the project. fieldbusSignals is not, and after
        /// deserialization its field initializer does not run, so InternalInitialize recreates it.
        /// </summary>
        internal List<IProcessChannelProxy> processChannelProxies = new List<IProcessChannelProxy>();
        [NonSerialized]
        internal List<IDtmSignal> fieldbusSignals = new List<IDtmSignal>();

        #endregion

        #region Events

        /// <summary>
        /// The delegates behind the events are left out of serialization, so subscribers are never
        /// written with the project. Handlers must subscribe again on a deserialized proxy.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<DtmStateChangedEventArgs> DtmStateChanged;
        [field: NonSerialized]
        public event EventHandler<OnlineStateChangedEventArgs> OnlineStateChanged;
        [field: NonSerialized]
        public event EventHandler<OnlineParameterUploadingEventArgs> OnlineParameterUploading;
        [field: NonSerialized]
        public event EventHandler<OnlineParameterUploadedEventArgs> OnlineParameterUploaded;
        [field: NonSerialized]
        public event EventHandler<OnlineParameterDownloadingEventArgs> OnlineParameterDownloading;
        [field: NonSerialized]
        public event EventHandler<OnlineParameterDownloadedEventArgs> OnlineParameterDownloaded;
        [field: NonSerialized]
        public event EventHandler<InstanceItemListChangedEventArgs> InstanceItemListChanged;
        [field: NonSerialized]
        public event EventHandler<DeviceItemListChangedEventArgs> DeviceItemListChanged;
        [field: NonSerialized]
        public event EventHandler<WriteResponseEventArgs> WriteResponseReceived;
        [field: NonSerialized]
        public event EventHandler<ReadResponseEventArgs> ReadResponseReceived;
        [field: NonSerialized]
        public event EventHandler<ItemListResponseEventArgs> ItemListResponseReceived;

        #endregion

        #region Construction

        public DtmProxy(ISyritiaFdtContainer owner)
            : base(owner)
        {
        }

        public DtmProxy(ISyritiaFdtContainer owner, string name)
            : base(owner, name)
        {
        }

        /// <summary>
        /// A proxy of the DTM with this ProgID; a catalog object stands for a device type of the
        /// catalog, not for an instance in the project.
        /// </summary>
        public DtmProxy(ISyritiaFdtContainer owner, string progId, bool isCatalogObject)
            : base(owner)
        {
            // progId belongs to the base node. HashKey builds on it.
            this.progId = progId;
            this.isCatalogObject = isCatalogObject;
        }

        /// <summary>
        /// Copy constructor. A copy is an instance of the project (never a catalog object, unless
        /// isCatalogObject is set); it takes over a copy of the DTM's saved data.
        /// </summary>
        protected DtmProxy(DtmProxy dtmProxy, object idTag, bool duplicateChildren, bool isCatalogObject)
            : base(dtmProxy, idTag, duplicateChildren)
        {
            // isCatalogObject comes from the argument, not from the source. Clone passes false, so
            // a clone is a project instance even when it is copied from a catalog entry.
            this.isCatalogObject = isCatalogObject;
            this.isUserCatalogObject = dtmProxy.isUserCatalogObject;
            this.isExternalSynchronized = dtmProxy.isExternalSynchronized;
            this.deviceTypeInfo = dtmProxy.deviceTypeInfo;
            this.defaultFunctionId = dtmProxy.defaultFunctionId;
            this.subDeviceType = dtmProxy.subDeviceType;
            this.moduleTypeId = dtmProxy.moduleTypeId;
            this.deviceTypeId = dtmProxy.deviceTypeId;
            this.busAddress = dtmProxy.busAddress;
            this.fdtTag = dtmProxy.fdtTag;
            this.xmlDtmInfo = dtmProxy.xmlDtmInfo;
            this.dtmInfo = dtmProxy.dtmInfo;
            // deviceIdentifications is an interface reference, so the copy shares the same object
            // as its source.
            this.deviceIdentifications = dtmProxy.deviceIdentifications;
            this.isInstalled = dtmProxy.isInstalled;
            this.dtmType = dtmProxy.dtmType;
            this.threadingModel = dtmProxy.threadingModel;
            this.supportsIDtm2 = dtmProxy.supportsIDtm2;
            this.hideUnusedChannels = dtmProxy.hideUnusedChannels;
            this.hideUsedChannels = dtmProxy.hideUsedChannels;
            this.sxSPreference = dtmProxy.sxSPreference;
            // The Supports flags are copied as well, so the copy carries its source's interface
            // answers before it has a DTM object of its own. The runtime fields functions and
            // stateMachine are not copied.
            this.SupportsIDtmActiveXInformation = dtmProxy.SupportsIDtmActiveXInformation;
            this.SupportsIDtmHardwareIdentification = dtmProxy.SupportsIDtmHardwareIdentification;
            this.SupportsIDtmImportExport = dtmProxy.SupportsIDtmImportExport;
            this.SupportsIDtmOnlineParameter = dtmProxy.SupportsIDtmOnlineParameter;
            this.SupportsIDtmSingleDeviceDataAccess = dtmProxy.SupportsIDtmSingleDeviceDataAccess;
            this.SupportsIFdtCommunicationEvents = dtmProxy.SupportsIFdtCommunicationEvents;
            this.SupportsIFdtCommunicationEvents2 = dtmProxy.SupportsIFdtCommunicationEvents2;
            // The saved data set goes through Clone instead of a plain assignment, and only when
            // the source has one. A source without saved data leaves the copy with null, so the
            // copy's DTM later starts with new data.
            if (dtmProxy.dtmInternalData != null)
            {
                this.dtmInternalData = (PersistenceContainer)dtmProxy.dtmInternalData.Clone();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only constructors set this. A catalog entry cannot be renamed, copied, connected,
        /// scanned or given a DTM object by InitializeDTM.
        /// </summary>
        public bool IsCatalogObject
        {
            get { return this.isCatalogObject; }
        }

        public bool IsUserCatalogObject
        {
            get { return this.isUserCatalogObject; }
            set { this.isUserCatalogObject = value; }
        }

        public bool IsExternalSynchronized
        {
            get { return this.isExternalSynchronized; }
            set { this.isExternalSynchronized = value; }
        }

        public string DeviceTypeInfo
        {
            get { return this.deviceTypeInfo; }
            set { this.deviceTypeInfo = value; }
        }

        public string DefaultFunctionId
        {
            get { return this.defaultFunctionId; }
            set { this.defaultFunctionId = value; }
        }

        public string SubDeviceType
        {
            get { return this.subDeviceType; }
            set { this.subDeviceType = value; }
        }

        /// <summary>
        /// The setters of the device type fields are internal, so code outside the container
        /// assembly can only read them.
        /// </summary>
        public string ModuleTypeId
        {
            get { return this.moduleTypeId; }
            internal set { this.moduleTypeId = value; }
        }

        public string DeviceTypeId
        {
            get { return this.deviceTypeId; }
            internal set { this.deviceTypeId = value; }
        }

        /// <summary>
        /// UpdateParameters also writes busAddress, from the first slave address it finds.
        /// DisplayName shows the address in angle brackets.
        /// </summary>
        public string BusAddress
        {
            get { return this.busAddress; }
            internal set { this.busAddress = value; }
        }

        public string FdtTag
        {
            get { return this.fdtTag; }
            set { this.fdtTag = value; }
        }

        [Browsable(false)]
        public string XmlDtmInfo
        {
            get { return this.xmlDtmInfo; }
            set { this.xmlDtmInfo = value; }
        }

        [Browsable(false)]
        public string DtmInfo
        {
            get { return this.dtmInfo; }
            set { this.dtmInfo = value; }
        }

        [Browsable(false)]
        public IDeviceIdentifications DeviceIdentifications
        {
            get { return this.deviceIdentifications; }
            internal set { this.deviceIdentifications = value; }
        }

        /// <summary>
        /// The name shown for the node: its name, after the bus address where there is one.
        /// </summary>
        [Browsable(false)]
        public string DisplayName
        {
            // With busAddress "3" and name "Valve" this gives "<3> Valve". A null or empty address
            // gives "Valve" alone.
            get { return string.IsNullOrEmpty(this.busAddress) ? this.name : "<" + this.busAddress + "> " + this.name; }
        }

        public DtmState DtmState
        {
            // Reading DtmState creates the state machine if none exists yet, so a fresh proxy
            // reports ComInstance.
            get { return this.StateMachine.DtmState; }
        }

        [Browsable(false)]
        public AsynchronousResponseEvent AsynchronousResponseEvent
        {
            get { return this.asynchronousResponseEvent; }
            set { this.asynchronousResponseEvent = value; }
        }

        [Browsable(false)]
        public IDtmFunctions Functions
        {
            get { return this.functions; }
            internal set { this.functions = value; }
        }

        /// <summary>
        /// The DTM of the channel this DTM sits under; null for a DTM directly under the project.
        /// </summary>
        [Browsable(false)]
        public IDtmProxy ParentDtm
        {
            get
            {
                // Only a parent that is an FdtChannelProxy counts, and the result is that
                // channel's parent. A DTM placed directly under any other node gets null.
                FdtChannelProxy channel = this.parent as FdtChannelProxy;
                return channel == null ? null : channel.Parent as IDtmProxy;
            }
        }

        [Browsable(false)]
        public ReadOnlyCollection<IDtmProxy> DtmChildren
        {
            // Collects DTMs at most two levels down: DTM children of this node, and DTMs under
            // each child that is not a DTM (a channel). Deeper nodes are left out. Each read
            // builds a new list.
            get
            {
                List<IDtmProxy> dtmChildren = new List<IDtmProxy>();
                foreach (IProjectNode child in this.children)
                {
                    if (child is IDtmProxy)
                    {
                        dtmChildren.Add((IDtmProxy)child);
                    }
                    else
                    {
                        foreach (IProjectNode grandChild in child.Children)
                        {
                            if (grandChild is IDtmProxy)
                            {
                                dtmChildren.Add((IDtmProxy)grandChild);
                            }
                        }
                    }
                }
                return dtmChildren.AsReadOnly();
            }
        }

        [Browsable(false)]
        public ReadOnlyCollection<IProcessChannelProxy> ProcessChannelProxies
        {
            // These are read-only views over the live lists. They show later changes, but callers
            // cannot add or remove items through them.
            get { return this.processChannelProxies.AsReadOnly(); }
        }

        [Browsable(false)]
        public ReadOnlyCollection<IDtmSignal> FieldbusSignals
        {
            get { return this.fieldbusSignals.AsReadOnly(); }
        }

        [Browsable(false)]
        public bool IsInstalled
        {
            get { return this.isInstalled; }
            internal set { this.isInstalled = value; }
        }

        public DtmType DtmType
        {
            get { return this.dtmType; }
            internal set { this.dtmType = value; }
        }

        [Browsable(false)]
        public string ThreadingModel
        {
            get { return this.threadingModel; }
            internal set { this.threadingModel = value; }
        }

        /// <summary>
        /// Identifies the device type of the catalog: the same for a catalog entry and every
        /// instance made from it.
        /// </summary>
        [Browsable(false)]
        public string HashKey
        {
            // progId "A.B", deviceTypeId "7" and originalName "X" give "A.B|7|X". A null part adds
            // nothing between its separators.
            get { return this.progId + "|" + this.deviceTypeId + "|" + this.originalName; }
        }

        [Browsable(false)]
        public PersistenceContainer DtmInternalData
        {
            get { return this.dtmInternalData; }
            internal set { this.dtmInternalData = value; }
        }

        /// <summary>
        /// The explicit interface implementation exposes the data only as IPersistenceContainer and
        /// has no setter.
        /// </summary>
        IPersistenceContainer IDtmProxy.DtmInternalData
        {
            get { return this.dtmInternalData; }
        }

        /// <summary>
        /// Set when the DTM's data changed after it was last saved into DtmInternalData.
        /// </summary>
        [Browsable(false)]
        public bool DtmInternalDataIsDirty
        {
            // Set by InitializeDTM for a new instance, by FinishOnlineParameterUpload and by a
            // successful SetParameters.
            get { return this.dtmInternalDataIsDirty; }
            set { this.dtmInternalDataIsDirty = value; }
        }

        [Browsable(false)]
        public bool SupportsIDtm2
        {
            // InitializeDTM calls Dtm2Environment2 only when this is true.
            get { return this.supportsIDtm2; }
            internal set { this.supportsIDtm2 = value; }
        }

        /// <summary>
        /// CanUploadHelperMethod and CanDownloadHelperMethod read SupportsIDtmOnlineParameter. Once
        /// a DTM object exists, they allow a parameter transfer only when this flag is set.
        /// </summary>
        internal bool SupportsIDtmActiveXInformation { get; set; }
        internal bool SupportsIDtmHardwareIdentification { get; set; }
        internal bool SupportsIDtmImportExport { get; set; }
        internal bool SupportsIDtmOnlineParameter { get; set; }
        internal bool SupportsIDtmSingleDeviceDataAccess { get; set; }
        internal bool SupportsIFdtCommunicationEvents { get; set; }
        internal bool SupportsIFdtCommunicationEvents2 { get; set; }

        /// <summary>
        /// How the DTM's class is looked up when it is created.
        /// </summary>
        internal ActivationContextHelper.HandlingPreference SxSPreference
        {
            get { return this.sxSPreference; }
        }

        [Browsable(false)]
        public bool HideUnusedChannels
        {
            get { return this.hideUnusedChannels; }
            set { this.hideUnusedChannels = value; }
        }

        [Browsable(false)]
        public bool HideUsedChannels
        {
            get { return this.hideUsedChannels; }
            set { this.hideUsedChannels = value; }
        }

        /// <summary>
        /// The state machine of the DTM's FDT states; a proxy without a DTM object starts before
        /// its creation.
        /// </summary>
        [Browsable(false)]
        public override IStateMachine StateMachine
        {
            get
            {
                // The machine is built on first read, starting in ComInstance. Its state changes
                // are passed on as this proxy's DtmStateChanged. The field is not serialized, so a
                // loaded proxy builds a new machine.
                if (this.stateMachine == null)
                {
                    this.stateMachine = new StateMachine(this.resourceManager, this.methodExecutionManager, DtmState.ComInstance);
                    this.stateMachine.DtmStateChanged += this.StateMachine_DtmStateChanged;
                }
                return this.stateMachine;
            }
        }

        #endregion

        #region Initialization

        internal override void InternalInitialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty, bool initializeChildren)
        {
            base.InternalInitialize(syritiaFdtContainer, disableIsDirty, initializeChildren);
            // Non-serialized fields are null after deserialization, so both lists are recreated
            // here when missing.
            if (this.fieldbusSignals == null)
            {
                this.fieldbusSignals = new List<IDtmSignal>();
            }
            if (this.processChannelProxies == null)
            {
                this.processChannelProxies = new List<IProcessChannelProxy>();
            }
            // The saved data set is initialized with the managers only when both the data set and
            // methodExecutionManager exist.
            if (this.dtmInternalData != null && this.methodExecutionManager != null)
            {
                this.dtmInternalData.InternalInitialize(this.resourceManager, this.methodExecutionManager);
            }
        }

        /// <summary>
        /// Creates the DTM object and brings it into the configured (offline) state: it loads the
        /// saved data (or starts with new data for a new instance), gets its environment, device
        /// type, language, label and user, its channels, and its place at the parent channel.
        /// </summary>
        internal bool InitializeDTM(bool isNewInstance)
        {
            // An existing DTM object means the work is already done. A second call returns true
            // without loading again.
            if (this.encapsulatedObject != null)
            {
                return true;
            }
            // Catalog entries and unusable proxies never get a DTM object, so the result is false.
            if (!this.IsUsable || this.isCatalogObject)
            {
                return false;
            }
            bool result = FdtMethodWrapper.DtmCreateComInstance(this);
            if (result)
            {
                // Data is loaded only when saved data exists and the caller did not ask for a new
                // instance. Otherwise the DTM gets new data here and DtmInitNew further down.
                bool loadData = this.dtmInternalData != null && !isNewInstance;
                result = loadData ? FdtMethodWrapper.PersistXXXLoad(this) : FdtMethodWrapper.PersistXXXInitNew(this);
                // Each later step runs only while result is still true, so a failed step stops the
                // chain that follows it.
                result = result && FdtMethodWrapper.EncapsulatesValidDtm(this);
                if (result)
                {
                    FdtMethodWrapper.SetSupportedInterfaces(this, this);
                    // Dtm2Environment2 is tried only for a DTM that supports IDtm2. DtmEnvironment
                    // is used when IDtm2 is not supported or when Dtm2Environment2 fails.
                    result = this.SupportsIDtm2 && FdtMethodWrapper.Dtm2Environment2(this);
                    if (!result)
                    {
                        result = FdtMethodWrapper.DtmEnvironment(this);
                    }
                }
                if (result && !loadData)
                {
                    result = FdtMethodWrapper.DtmInitNew(this);
                }
                if (result)
                {
                    // The results of the language and GUI label calls are ignored. Only DtmConfig
                    // decides whether setup goes on.
                    FdtMethodWrapper.DtmSetLanguage(this);
                    FdtMethodWrapper.Dtm2SetSystemGuiLabel(this, this.Name);
                    result = FdtMethodWrapper.DtmConfig(this);
                }
                if (result)
                {
                    FdtMethodWrapper.DtmPrivateDialogEnabled(this, this.syritiaFdtContainer.PrivateDialogsEnabled);
                    result = FdtMethodWrapper.InitializeChannels(this, isNewInstance);
                }
                // Topology is set up only for a DTM whose parent is a channel. A DTM at the top of
                // the project skips this step.
                if (result && this.parent is FdtChannelProxy)
                {
                    result = FdtMethodWrapper.SetupTopology((ProjectNode)this.parent, this);
                }
                if (result)
                {
                    // The container's DTM instance counter is raised only after every step has
                    // succeeded.
                    SyritiaFdtContainer container = this.syritiaFdtContainer as SyritiaFdtContainer;
                    if (container != null)
                    {
                        container.DtmManager.IncreaseDtmInstanceCounter();
                    }
                    UpdateFunctions();
                    if (isNewInstance)
                    {
                        // A new instance holds data that has not yet been saved into
                        // DtmInternalData, so it is marked dirty.
                        this.dtmInternalDataIsDirty = true;
                    }
                }
                else
                {
                    // Any failure after the DTM object was created releases that object again
                    // through DestroyInstance.
                    DestroyInstance();
                }
            }
            return result;
        }

        /// <summary>
        /// Brings the DTM of a loaded project back: the proxy is given its container and, where the
        /// DTM is installed and usable, the DTM object is created with its saved data.
        /// </summary>
        internal bool Load(IDictionary<string, string> detTnumberTable, IProject fdtProject)
        {
            // An uninstalled or unusable DTM returns false. Otherwise InitializePathToDtm, called
            // with false, does the work.
            if (!this.IsInstalled || !this.IsUsable)
            {
                return false;
            }
            return FdtMethodWrapper.InitializePathToDtm(this, false);
        }

        /// <summary>
        /// Lets the DTM save its current data into DtmInternalData, which the project store keeps.
        /// </summary>
        internal bool ForcePersistenceOfDtmData()
        {
            // Without a DTM object nothing can be saved. The result then only tells whether
            // earlier saved data exists.
            if (this.encapsulatedObject == null)
            {
                return this.dtmInternalData != null;
            }
            return FdtMethodWrapper.PersistXXXSave(this, true, true);
        }

        private void UpdateFunctions()
        {
            // A null or empty list from the DTM leaves functions as it was.
            string xmlFunctions = FdtMethodWrapper.DtmGetMethods(this);
            if (!string.IsNullOrEmpty(xmlFunctions))
            {
                // An ArgumentNullException from XmlQuickAccess.SetFunctions is caught, so building
                // the function list never throws to the caller.
                try
                {
                    XmlQuickAccess.SetFunctions(this, xmlFunctions);
                }
                catch (ArgumentNullException)
                {
                }
            }
        }

        #endregion

        #region Checks before operations

        public bool CanBeReplaced(ref string reason)
        {
            // The DTM can be replaced only while no DTM object exists. CanReloadDtm adds the
            // further condition that the DTM is installed.
            return this.encapsulatedObject == null;
        }

        public bool CanReloadDtm(ref string reason)
        {
            return this.IsInstalled && this.encapsulatedObject == null;
        }

        /// <summary>
        /// A DTM holds its children in its channels, so a child is never added to the DTM itself.
        /// </summary>
        internal override bool CanAddHelperMethod(IList<IBusCategory> childBusCategories, ref string reason)
        {
            // Succeeds as soon as any channel accepts the bus categories, and that channel's
            // reason is left in place. When no channel accepts them, reason is overwritten with a
            // fixed text.
            foreach (IProjectNode child in this.children)
            {
                FdtChannelProxy channel = child as FdtChannelProxy;
                if (channel != null && channel.CanAddHelperMethod(childBusCategories, ref reason))
                {
                    return true;
                }
            }
            reason = GetString("ChildNodeBusCategoryNotSupported");
            return false;
        }

        internal override bool CanRemoveHelperMethod(IProjectNode childNode, ref string reason)
        {
            IDtmProxy child = childNode as IDtmProxy;
            // Only a DTM whose ParentDtm is this proxy, meaning a DTM sitting in one of this
            // proxy's channels, counts as removable.
            if (child == null || child.ParentDtm != this)
            {
                reason = GetString("ChildNodeNotFound");
                return false;
            }
            return true;
        }

        internal override bool CanRenameHelperMethod(ref string reason)
        {
            return !this.isCatalogObject;
        }

        internal override bool CanCopyHelperMethod(ref string reason)
        {
            return !this.isCatalogObject;
        }

        internal override bool CanConnectHelperMethod(ref string reason)
        {
            // A usable project instance can connect when it is Offline or has no DTM object yet.
            // In the second case, Connect creates the object itself.
            return !this.isCatalogObject && this.IsUsable && (this.DtmState == DtmState.Offline || this.encapsulatedObject == null);
        }

        internal override bool CanDisconnectHelperMethod(ref string reason)
        {
            // A disconnect is allowed exactly when the state machine lets
            // PrepareToReleaseCommunication run in the current state.
            return this.StateMachine.CanExecuteMethod(FdtMethod.PrepareToReleaseCommunication);
        }

        internal override bool CanUploadHelperMethod(ref string reason)
        {
            // Needs online parameter support (or no DTM object yet). It also needs either a
            // possible connect or a state in which the download request can already run.
            return (this.SupportsIDtmOnlineParameter || this.encapsulatedObject == null) && (CanConnectHelperMethod(ref reason) || this.StateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest));
        }

        internal override bool CanDownloadHelperMethod(ref string reason)
        {
            // Download uses the same rule as upload.
            return CanUploadHelperMethod(ref reason);
        }

        internal override bool CanAbortHelperMethod(ref string reason)
        {
            // Abort is possible in exactly the states where a parameter download request may run.
            return this.StateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest);
        }

        internal override bool CanScanTopologyHelperMethod(ref string reason)
        {
            foreach (IProjectNode child in this.children)
            {
                // Needs at least one child whose object offers IFdtChannelScan or
                // IFdtChannelSubTopology. The catalog check is made only then, so a catalog entry
                // gets false either way.
                if (child.EncapsulatedObject is Jigfdt.Fdt100.IFdtChannelScan || child.EncapsulatedObject is Jigfdt.Fdt100.IFdtChannelSubTopology)
                {
                    return !this.isCatalogObject;
                }
            }
            return false;
        }

        internal override bool CanScanTopologyHelperMethod2(ref string reason)
        {
            return CanScanTopologyHelperMethod(ref reason);
        }

        internal override bool CanDiagnosisHelperMethod(ref string reason)
        {
            // Diagnosis is offered only when the DTM object implements IDtmOnlineDiagnosis.
            // Without a DTM object the result is false.
            return this.encapsulatedObject is Jigfdt.Fdt100.IDtmOnlineDiagnosis;
        }

        #endregion

        #region Topology

        public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddOperation(IDtmProxy child)
        {
            List<IFdtChannelProxy> result = new List<IFdtChannelProxy>();
            // reason is only scratch space. Whatever a channel writes into it is not passed on.
            string reason = string.Empty;
            foreach (IProjectNode node in this.children)
            {
                IFdtChannelProxy channel = node as IFdtChannelProxy;
                // Only direct children that are channels are tested.
                if (channel != null && channel.CanAdd(child, ref reason))
                {
                    result.Add(channel);
                }
            }
            return result;
        }

        public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddClipBoardNodeOperation()
        {
            SyritiaFdtContainer container = this.syritiaFdtContainer as SyritiaFdtContainer;
            // A missing container or an empty clipboard gives an empty list, not null.
            IDtmProxy clipboardNode = container == null ? null : container.InternalClipboardNode;
            return clipboardNode == null ? new List<IFdtChannelProxy>() : GetListOfFdtChannelProxyUsableForAddOperation(clipboardNode);
        }

        public IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForAddOperation()
        {
            // The result is always an empty list.
            return new List<IDtmProxy>();
        }

        public void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, int position, IList<object> idTags, bool isNewInstance)
        {
            if (channelToAddTo == null)
            {
                throw new ArgumentNullException("channelToAddTo");
            }
            // The channel must be a direct child of this DTM. The channel itself then inserts the
            // child with the given position and id tags.
            if (!this.children.Contains(channelToAddTo))
            {
                throw new InvalidOperationException(GetString("ChildNodeNotFound"));
            }
            channelToAddTo.Add(child, position, idTags, isNewInstance);
        }

        public void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, int position, object idTag, bool isNewInstance)
        {
            // The other overloads only fill in defaults. A single id tag becomes a one-item list,
            // no id tag becomes an empty list, and no position becomes -1.
            Add(channelToAddTo, child, position, new List<object> { idTag }, isNewInstance);
        }

        public void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, IList<object> idTags, bool isNewInstance)
        {
            Add(channelToAddTo, child, -1, idTags, isNewInstance);
        }

        public void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, object idTag, bool isNewInstance)
        {
            Add(channelToAddTo, child, -1, new List<object> { idTag }, isNewInstance);
        }

        public void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, int position, bool isNewInstance)
        {
            Add(channelToAddTo, child, position, new List<object>(0), isNewInstance);
        }

        public void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, bool isNewInstance)
        {
            Add(channelToAddTo, child, -1, new List<object>(0), isNewInstance);
        }

        /// <summary>
        /// Removes a DTM below one of this DTM's channels (as Cut and Move do).
        /// </summary>
        internal bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved, bool cutOperation)
        {
            return InternalRemove(child, removeChildren, disposeRemoved, cutOperation);
        }

        internal override bool InternalRemove(IProjectNode child, bool removeChildren, bool disposeRemoved, bool cutOperation)
        {
            DtmProxy childDevice = child as DtmProxy;
            // Only a DtmProxy in one of this DTM's channels is removed. Anything else returns
            // false without setting IsDirty.
            if (childDevice == null || childDevice.ParentDtm != this)
            {
                return false;
            }
            bool result = FdtMethodWrapper.RemoveChilds(childDevice, removeChildren, disposeRemoved, cutOperation);
            // The project is marked dirty whatever RemoveChilds returns.
            IsDirty = true;
            return result;
        }

        #endregion

        #region Online operations

        /// <summary>
        /// Connects the DTM: the DTMs on its path from the communication DTM down to it get their
        /// communication set, each one that is still offline.
        /// </summary>
        public override bool Connect()
        {
            if (this.isCatalogObject || !this.IsUsable)
            {
                return false;
            }
            // Without a DTM object, the whole path to this DTM is created first. If that fails,
            // the connect ends there.
            if (this.encapsulatedObject == null && !FdtMethodWrapper.InitializePathToDtm(this))
            {
                return false;
            }
            // Walks the nodes that GetSubTreeToChild returns for the path to this DTM, skipping
            // DTMs already past Offline. The first failed DtmSetCommunication stops the walk with
            // false and leaves that node's connectFinishedSuccessfully false.
            foreach (IDtmProxy node in TreeMethods.GetSubTreeToChild(null, this, true, this.resourceManager))
            {
                DtmProxy dtmProxy = node as DtmProxy;
                if (dtmProxy != null && dtmProxy.DtmState == DtmState.Offline)
                {
                    dtmProxy.connectFinishedSuccessfully = false;
                    if (!FdtMethodWrapper.DtmSetCommunication(dtmProxy))
                    {
                        return false;
                    }
                    dtmProxy.connectFinishedSuccessfully = true;
                }
            }
            // Success is judged by this DTM's own state afterwards, not by the loop.
            return this.DtmState != DtmState.Offline;
        }

        public override bool Disconnect()
        {
            IDtmProxy cancelledProxy;
            // Any result of zero or more counts as success. The proxy whose disconnect failed is
            // dropped here.
            return Disconnect(out cancelledProxy, false) >= 0;
        }

        /// <summary>
        /// Disconnects the DTM, after the DTMs below it; gives the proxy whose disconnect failed.
        /// </summary>
        public override int Disconnect(out IDtmProxy cancelledProxy, bool disconnectAll)
        {
            cancelledProxy = null;
            int result = 0;
            // Children go first, each through its own Disconnect, so the order is depth first.
            // Only children with a DTM object that are not Offline are visited. The first negative
            // result is returned at once, with cancelledProxy set by that child.
            foreach (IDtmProxy child in this.DtmChildren)
            {
                if (child.DtmState != DtmState.Offline && child.EncapsulatedObject != null)
                {
                    result = child.Disconnect(out cancelledProxy, disconnectAll);
                    if (result < 0)
                    {
                        return result;
                    }
                }
            }
            if (this.encapsulatedObject != null && this.DtmState != DtmState.Offline)
            {
                // The two values passed, 100 and OnlineOperationTimeout / 100 = 300, multiply back
                // to the 30000 of OnlineOperationTimeout.
                result = FdtMethodWrapper.DisconnectDtm(this, 100, OnlineOperationTimeout / 100);
                if (result < 0)
                {
                    cancelledProxy = this;
                }
            }
            // When nothing needs a disconnect, the result stays 0 or keeps the last child's
            // result.
            return result;
        }

        /// <summary>
        /// Asks the DTM to read its parameters from the device; the DTM reports the end through
        /// OnUploadFinished (see WaitForOnlineParameterTransfer).
        /// </summary>
        public override bool Upload()
        {
            return RequestOnlineParameterTransfer(true);
        }

        /// <summary>
        /// Asks the DTM to write its parameters to the device; the DTM reports the end through
        /// OnDownloadFinished.
        /// </summary>
        public override bool Download()
        {
            return RequestOnlineParameterTransfer(false);
        }

        public override bool Abort()
        {
            SyritiaFdtContainer container = this.syritiaFdtContainer as SyritiaFdtContainer;
            bool result = false;
            // Cancels every invoke id still registered for this proxy. The |= operator runs each
            // cancel call even after one has returned true. The result is true if any call
            // returned true, and false when no id is registered.
            foreach (string invokeId in container.InvokeIdObjectManager.GetInvokeIds(this))
            {
                result |= FdtMethodWrapper.DtmOnlineParameterCancelAction(this, invokeId);
            }
            return result;
        }

        private bool RequestOnlineParameterTransfer(bool upload)
        {
            // Connects first unless the state machine already allows a parameter transfer. A
            // failed connect returns false before any new invoke id or event is made.
            if (!this.StateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest) && !Connect())
            {
                return false;
            }
            SyritiaFdtContainer container = (SyritiaFdtContainer)this.syritiaFdtContainer;
            // The invoke id ties the DTM's later answer to this proxy. The event is created before
            // the request is sent, so an answer that arrives quickly still finds the event to set.
            string invokeId = container.InvokeIdObjectManager.CreateInvokeIdForNewEntry(this);
            this.onlineParameterTransferFinished = new ManualResetEvent(false);
            bool result;
            if (upload)
            {
                // The Uploading or Downloading event fires before the request is sent, so
                // listeners see it even when the request fails.
                OnOnlineParameterUploading();
                result = FdtMethodWrapper.DtmOnlineParameterUploadRequest(this, invokeId, XmlQuickAccess.ReturnParameterRootPath());
            }
            else
            {
                OnOnlineParameterDownloading();
                result = FdtMethodWrapper.DtmOnlineParameterDownloadRequest(this, invokeId, XmlQuickAccess.ReturnParameterRootPath());
            }
            // A refused request removes its invoke id and sets the event, so a waiter returns at
            // once instead of waiting for its timeout.
            if (!result)
            {
                container.InvokeIdObjectManager.Remove(invokeId);
                this.onlineParameterTransferFinished.Set();
            }
            return result;
        }

        /// <summary>
        /// Waits until the DTM reported the end of the last upload or download.
        /// </summary>
        internal bool WaitForOnlineParameterTransfer(int timeout)
        {
            // The field is read once, so a new request that replaces the event during this call
            // does not change which event is waited on. Before any request the method returns true
            // without waiting.
            ManualResetEvent finished = this.onlineParameterTransferFinished;
            return finished == null || finished.WaitOne(timeout);
        }

        internal void FinishOnlineParameterUpload(string invokeId)
        {
            // An upload brings data from the device into the DTM, so both the DTM's data set and
            // the project become dirty. A download only sets the event and raises its event.
            this.dtmInternalDataIsDirty = true;
            IsDirty = true;
            EventHandler<OnlineParameterUploadedEventArgs> handler = OnlineParameterUploaded;
            if (handler != null)
            {
                handler(this, new OnlineParameterUploadedEventArgs(true));
            }
            // The event exists only after a request from this proxy. Without one, only the
            // handlers run.
            if (this.onlineParameterTransferFinished != null)
            {
                this.onlineParameterTransferFinished.Set();
            }
        }

        internal void FinishOnlineParameterDownload(string invokeId)
        {
            EventHandler<OnlineParameterDownloadedEventArgs> handler = OnlineParameterDownloaded;
            if (handler != null)
            {
                handler(this, new OnlineParameterDownloadedEventArgs(true));
            }
            if (this.onlineParameterTransferFinished != null)
            {
                this.onlineParameterTransferFinished.Set();
            }
        }

        private void OnOnlineParameterUploading()
        {
            EventHandler<OnlineParameterUploadingEventArgs> handler = OnlineParameterUploading;
            if (handler != null)
            {
                handler(this, new OnlineParameterUploadingEventArgs());
            }
        }

        private void OnOnlineParameterDownloading()
        {
            EventHandler<OnlineParameterDownloadingEventArgs> handler = OnlineParameterDownloading;
            if (handler != null)
            {
                handler(this, new OnlineParameterDownloadingEventArgs());
            }
        }

        /// <summary>
        /// The DTM reported that it went online with its device, or offline again.
        /// </summary>
        internal void SetOnlineState(bool onlineState)
        {
            // Two moves are made: CommunicationSet to Online when going online, and Online back to
            // CommunicationSet when going offline. Any other state is left as it is, but
            // OnlineStateChanged is raised in every case.
            StateMachine machine = (StateMachine)this.StateMachine;
            if (onlineState && this.DtmState == DtmState.CommunicationSet)
            {
                machine.SetState(DtmState.Online);
            }
            else if (!onlineState && this.DtmState == DtmState.Online)
            {
                machine.SetState(DtmState.CommunicationSet);
            }
            EventHandler<OnlineStateChangedEventArgs> handler = OnlineStateChanged;
            if (handler != null)
            {
                handler(this, new OnlineStateChangedEventArgs(onlineState));
            }
        }

        public bool Diagnosis()
        {
            // The result is true only when an online compare exists and reports equal. A missing
            // compare counts as false.
            IDtmOnlineCompare compare = GetOnlineCompare();
            return compare != null && compare.IsEqual;
        }

        #endregion

        #region Parameters

        public IList<IDtmDocumentation> GetDocumentation()
        {
            List<IDtmDocumentation> result = new List<IDtmDocumentation>();
            // The DTM is asked for documentation with null. An empty answer, or one for which
            // CreateInstance gives null, yields an empty list; otherwise the list holds one entry.
            string documentation = FdtMethodWrapper.DtmGetDocumentation(this, null);
            if (!string.IsNullOrEmpty(documentation))
            {
                IDtmDocumentation dtmDocumentation = DtmDocumentation.CreateInstance(this.resourceManager, documentation);
                if (dtmDocumentation != null)
                {
                    result.Add(dtmDocumentation);
                }
            }
            return result;
        }

        public void SetSystemGUILabel(string label)
        {
            FdtMethodWrapper.Dtm2SetSystemGuiLabel(this, label);
        }

        /// <summary>
        /// Compares the DTM's data set with the device (the DTM must be connected).
        /// </summary>
        public IDtmOnlineCompare GetOnlineCompare()
        {
            string result = FdtMethodWrapper.DtmOnlineDiagnosisCompare(this);
            // An empty answer gives null instead of a compare object.
            return string.IsNullOrEmpty(result) ? null : DtmOnlineCompare.CreateInstance(this.resourceManager, result);
        }

        public IDtmParameters GetParameters()
        {
            string parameters = GetParametersAsString();
            // The text is parsed with the container's XML schema path. UpdateParameters parses
            // without one.
            return string.IsNullOrEmpty(parameters) ? null : XmlWrapper.DtmParameters.CreateInstance(parameters, ((SyritiaFdtContainer)this.syritiaFdtContainer).GetXmlSchemaPath(), false);
        }

        public string GetParametersAsString()
        {
            // Reading parameters may create the DTM object, and the DTM objects on its path,
            // first. If that fails the result is null.
            if (this.encapsulatedObject == null && !FdtMethodWrapper.InitializePathToDtm(this))
            {
                return null;
            }
            return FdtMethodWrapper.DtmParameterGetParameters(this, XmlQuickAccess.ReturnParameterRootPath());
        }

        public bool SetParameters(string fdtXmlDocument)
        {
            if (this.encapsulatedObject == null && !FdtMethodWrapper.InitializePathToDtm(this))
            {
                return false;
            }
            bool result = FdtMethodWrapper.DtmParameterSetParameters(this, XmlQuickAccess.ReturnParameterRootPath(), fdtXmlDocument);
            // After a successful set, both the DTM's data and the project are marked dirty, and
            // the tag and bus address are read back from the DTM.
            if (result)
            {
                this.dtmInternalDataIsDirty = true;
                IsDirty = true;
                UpdateParameters();
            }
            return result;
        }

        public bool SetParameters(IDtmParameters dtmParameters)
        {
            // A null parameter object returns false without touching the DTM. Otherwise its XML
            // text goes through the string overload.
            return dtmParameters != null && SetParameters(dtmParameters.ToString());
        }

        /// <summary>
        /// Reads the tag and the bus address of the device from the DTM's parameters.
        /// </summary>
        public void UpdateParameters()
        {
            // Unlike GetParametersAsString, this never creates a DTM object. Without one nothing
            // changes.
            if (this.encapsulatedObject == null)
            {
                return;
            }
            string parameters = FdtMethodWrapper.DtmParameterGetParameters(this, XmlQuickAccess.ReturnParameterRootPath());
            IDtmParameters dtmParameters = null;
            // Any parse error is caught and leaves the tag and the bus address unchanged.
            try
            {
                dtmParameters = string.IsNullOrEmpty(parameters) ? null : XmlWrapper.DtmParameters.CreateInstance(parameters, null, false);
            }
            catch (Exception)
            {
            }
            if (dtmParameters != null && dtmParameters.DtmDevice != null)
            {
                // An empty tag does not overwrite the one already stored.
                if (!string.IsNullOrEmpty(dtmParameters.DtmDevice.Tag))
                {
                    this.fdtTag = dtmParameters.DtmDevice.Tag;
                }
                // The first bus information with at least one slave address is used, and only its
                // first address is taken. For example, addresses 5 and 6 give busAddress "5".
                foreach (IBusInformation busInformation in dtmParameters.DtmDevice.BusInformations)
                {
                    if (busInformation.SlaveAddresses != null && busInformation.SlaveAddresses.Count > 0)
                    {
                        this.busAddress = busInformation.SlaveAddresses[0].SlaveAddressValue.ToString();
                        break;
                    }
                }
            }
        }

        internal void UpdateParameters(string parameter)
        {
            UpdateParameters();
        }

        /// <summary>
        /// The channels of the DTM follow its parameters: a channel update is read again.
        /// </summary>
        internal void UpdateChannelsFromParameters()
        {
            // Each channel child that has an FDT channel object reads its path again. Other
            // children are left alone.
            foreach (IProjectNode child in this.children)
            {
                FdtChannelProxy channel = child as FdtChannelProxy;
                if (channel != null && channel.FdtChannel != null)
                {
                    channel.ChannelPath = channel.FdtChannel.GetChannelPath();
                }
            }
        }

        internal void UpdateChannelsFromParameters(string parameter)
        {
            UpdateChannelsFromParameters();
        }

        public void PrepareForExport()
        {
            // The DTM's current data is saved before export, and the result of the save is not
            // checked.
            ForcePersistenceOfDtmData();
        }

        #endregion

        #region Data access and functions

        public bool SingleDeviceDataAccessCancelRequest()
        {
            return false;
        }

        public void SingleDeviceDataAccessItemListRequest()
        {
            // Each device request gets a new invoke id registered for this proxy. The answer comes
            // later, and OnItemListResponseReceived, OnReadResponseReceived and
            // OnWriteResponseReceived pass such answers on to subscribers.
            string invokeId = ((SyritiaFdtContainer)this.syritiaFdtContainer).InvokeIdObjectManager.CreateInvokeIdForNewEntry(this);
            FdtMethodWrapper.SingleDeviceDataAccessItemListRequest(this, invokeId);
        }

        public void SingleDeviceDataAccessReadRequest(string itemSelectionList)
        {
            string invokeId = ((SyritiaFdtContainer)this.syritiaFdtContainer).InvokeIdObjectManager.CreateInvokeIdForNewEntry(this);
            FdtMethodWrapper.SingleDeviceDataAccessReadRequest(this, invokeId, itemSelectionList);
        }

        public void SingleDeviceDataAccessWriteRequest(string itemList)
        {
            string invokeId = ((SyritiaFdtContainer)this.syritiaFdtContainer).InvokeIdObjectManager.CreateInvokeIdForNewEntry(this);
            FdtMethodWrapper.SingleDeviceDataAccessWriteRequest(this, invokeId, itemList);
        }

        public string SingleInstanceDataAccessGetItemList()
        {
            // The instance calls need no invoke id. They return the DTM's answer directly as a
            // string.
            return FdtMethodWrapper.SingleInstanceDataAccessGetItemList(this);
        }

        public string SingleInstanceDataAccessRead(string itemSelectionList)
        {
            return FdtMethodWrapper.SingleInstanceDataAccessRead(this, itemSelectionList);
        }

        public string SingleInstanceDataAccessWrite(string itemList)
        {
            return FdtMethodWrapper.SingleInstanceDataAccessWrite(this, itemList);
        }

        internal void OnInstanceItemListChanged(InstanceItemListChangedEventArgs e)
        {
            // The delegate is copied to a local before the null check, so an unsubscribe on
            // another thread between the check and the call cannot cause a NullReferenceException.
            // Every raise method here works the same way.
            EventHandler<InstanceItemListChangedEventArgs> handler = InstanceItemListChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void OnDeviceItemListChanged(DeviceItemListChangedEventArgs e)
        {
            EventHandler<DeviceItemListChangedEventArgs> handler = DeviceItemListChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void OnWriteResponseReceived(WriteResponseEventArgs e)
        {
            EventHandler<WriteResponseEventArgs> handler = WriteResponseReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void OnReadResponseReceived(ReadResponseEventArgs e)
        {
            EventHandler<ReadResponseEventArgs> handler = ReadResponseReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void OnItemListResponseReceived(ItemListResponseEventArgs e)
        {
            EventHandler<ItemListResponseEventArgs> handler = ItemListResponseReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void InitializeFunction()
        {
            UpdateFunctions();
        }

        public void InvokeFunction(IDtmFunction dtmFunction)
        {
            // The cast requires the function to be an AbstractBaseFunction. Any other IDtmFunction
            // implementation throws InvalidCastException.
            FdtMethodWrapper.InvokeGuiFunction(this, (AbstractBaseFunction)dtmFunction);
        }

        public bool InvokeFunction(IDtmStandardFunction dtmStandardFunction)
        {
            return FdtMethodWrapper.InvokeGuiFunction(this, (AbstractBaseFunction)dtmStandardFunction);
        }

        public void InvokeFunction(IDocument document)
        {
            // A document with a path is passed to Process.Start, which opens it with the program
            // the shell links to it. A null document or an empty path does nothing.
            if (document != null && !string.IsNullOrEmpty(document.Path))
            {
                System.Diagnostics.Process.Start(document.Path);
            }
        }

        public void InvokeDefaultStandardFunction()
        {
            // Needs both a function list and a default function id. When either is missing, or
            // when GetStandardFunction gives null, nothing happens.
            IDtmStandardFunction function = this.functions == null || string.IsNullOrEmpty(this.defaultFunctionId) ? null : this.functions.GetStandardFunction(this.defaultFunctionId);
            if (function != null)
            {
                InvokeFunction(function);
            }
        }

        #endregion

        #region Release and copy

        /// <summary>
        /// Releases the DTM object: the DTM is asked to prepare and is then let go.
        /// </summary>
        internal void DestroyInstance()
        {
            // Without a DTM object there is nothing to release, and the instance counter is not
            // touched.
            if (this.encapsulatedObject == null)
            {
                return;
            }
            FdtMethodWrapper.DtmRelease(this);
            // After DtmRelease, the container's DTM instance counter is lowered.
            UnregisterDtmInDtmManager();
        }

        internal void UnregisterDtmInDtmManager()
        {
            SyritiaFdtContainer container = this.syritiaFdtContainer as SyritiaFdtContainer;
            if (container != null)
            {
                container.DtmManager.DecreaseDtmInstanceCounter();
            }
        }

        public override void DisposeEncapsulatedObject()
        {
            DestroyInstance();
        }

        /// <summary>
        /// Releases the DTM of this proxy and, with releaseChildren, those of its subtree.
        /// </summary>
        internal void Dispose(bool disposing, bool releaseChildren)
        {
            if (releaseChildren)
            {
                // Children are released first, each with its own subtree, before this node's own
                // Dispose.
                foreach (IDtmProxy child in this.DtmChildren)
                {
                    ((DtmProxy)child).Dispose(disposing, true);
                }
            }
            Dispose(disposing);
        }

        public override NodeType GetNodeType()
        {
            return NodeType.Dtm;
        }

        public override object Clone(object idTag, bool duplicateChild)
        {
            // When a call comes from a thread other than the one methodExecutionManager runs on,
            // the copy is queued there through AddMethodQuery with InternalClone.
            if (this.methodExecutionManager != null && this.methodExecutionManager.InvokeRequired)
            {
                return this.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalClone), new object[] { idTag, duplicateChild });
            }
            // Both paths pass false, so a clone is always a project instance.
            return new DtmProxy(this, idTag, duplicateChild, false);
        }

        internal override object InternalClone(object[] methodParameters)
        {
            // methodParameters holds idTag and then duplicateChild, in the order Clone packs them.
            return new DtmProxy(this, methodParameters[0], (bool)methodParameters[1], false);
        }

        #endregion

        private void StateMachine_DtmStateChanged(object sender, DtmStateChangedEventArgs e)
        {
            // Raises DtmStateChanged with this proxy as the sender instead of the state machine.
            EventHandler<DtmStateChangedEventArgs> handler = DtmStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
