/*
 * Interface for the FDT frame container. It exposes the DTM catalog and the current project.
 * Callers create, load, save and close projects and edit the DTM tree through add, move, copy,
 * cut, paste, replace and remove. They also start and abort long operations such as connect,
 * verify, upload, download, catalog update and topology scan, and read or write parameters. Those
 * Start and Abort methods return nothing, so the events and the Can and state properties are the
 * members that report on them. A system tag string identifies a DTM in lookups, parameter
 * overloads and the process image notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// FDT frame application container
    /// </summary>
    public interface ISyritiaFdtContainer : IDisposable
    {
        event EventHandler<ProjectChangedEventArgs> ProjectChanged;
        event EventHandler<ProjectCreatingEventArgs> ProjectCreating;
        event EventHandler<ProjectCreatedEventArgs> ProjectCreated;
        event EventHandler<ProjectLoadingEventArgs> ProjectLoading;
        event EventHandler<ProjectLoadedEventArgs> ProjectLoaded;
        /// <summary>
        /// Uses the same args type as ProjectLoaded, so one handler method can be attached to both
        /// events.
        /// </summary>
        event EventHandler<ProjectLoadedEventArgs> ProjectLoadedSilent;
        event EventHandler<ProjectSavingEventArgs> ProjectSaving;
        event EventHandler<ProjectSavedEventArgs> ProjectSaved;
        event EventHandler<ProjectClosingEventArgs> ProjectClosing;
        event EventHandler<ProjectClosedEventArgs> ProjectClosed;
        event EventHandler<Events.ProjectClosedSilentEventArgs> ProjectClosedSilent;
        event EventHandler<ProjectVerifiedEventArgs> ProjectVerified;
        event EventHandler<TopologyChangedEventArgs> TopologyChanged;
        event EventHandler<ProjectNodeNameChangedEventsArgs> ProjectNodeNameChanged;
        event EventHandler<DTMStateChangedExEventArgs> DtmStateChangedEx;
        event EventHandler<CancelDtmProxyRemovingEventArgs> DtmProxyRemoving;
        event EventHandler<TopologyScannedEventArgs> TopologyScanned;
        /// <summary>
        /// ProgressChanged and ProgressEnded both carry
        /// System.ComponentModel.ProgressChangedEventArgs, which provides a percentage and a
        /// user-state object. A shared handler must tell the two apart by which event it was
        /// attached to.
        /// </summary>
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        event EventHandler<ProgressChangedEventArgs> ProgressEnded;
        event EventHandler<MarqueeChangedEventArgs> MarqueeChanged;
        event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;
        event EventHandler<CatalogChangingEventArgs> CatalogChanging;
        event EventHandler<CatalogChangedEventArgs> CatalogChanged;
        event EventHandler<CatalogUpdatingEventArgs> CatalogUpdating;
        event EventHandler<CatalogUpdatedEventArgs> CatalogUpdated;
        event EventHandler<ActiveXControlOpenedEventArgs> ActiveXControlOpened;
        event EventHandler<ActiveXControlPreOpenEventArgs> ActiveXControlPreOpen;
        event EventHandler<ActiveXControlClosingEventArgs> ActiveXControlClosing;
        event EventHandler<ActiveXControlClosedEventArgs> ActiveXControlClosed;
        /// <summary>
        /// Uses its own delegate type rather than EventHandler&lt;T&gt;, like the three process
        /// image events further down. Handlers must match those delegate signatures.
        /// </summary>
        event UserDialogOpeningEventHandler UserDialogOpening;
        event EventHandler<ParameterChangedEventArgs> ParameterChanged;
        event EventHandler<BeforeTopologyScanEventArgs> BeforeTopologyScan;
        event EventHandler<AfterTopologyScanEventArgs> AfterTopologyScan;
        event EventHandler<PartialTopologyScanResultEventArgs> PartialTopologyScanResult;
        event EventHandler<TopologyScanErrorOccuredEventArgs> TopologyScanErrorOccured;
        event EventHandler<TopologyScanProgressChangedEventArgs> TopologyScanProgressChanged;

        /// <summary>
        /// The container also declares CatalogChanging and CatalogChanged with the catalog's args
        /// types, and a LoadCatalog with the same signature as IDtmCatalog.LoadCatalog.
        /// </summary>
        IDtmCatalog DtmCatalog { get; }
        IProject Project { get; }
        UserLevel UserLevel { get; }
        string UserName { get; }
        string FrameInfo { get; }
        XmlWrapper.IOperationPhase OperationPhase { get; }
        int CurrentLanguageId { get; }
        CultureInfo CurrentUICultureInfo { get; }
        int DefaultLanguageId { get; }
        bool Administrator { get; }
        bool OemService { get; }
        UIControlInvoker MainFormInvoker { get; }
        /// <summary>
        /// Verify, connect-project and catalog update each have a pair of Can properties beside
        /// their Start and Abort methods. Because the Start and Abort methods return void, these
        /// properties are how callers can ask in advance whether a start or a cancel is possible.
        /// </summary>
        bool CanStartVerifyProject { get; }
        bool CanCancelVerifyProject { get; }
        bool CanStartConnectProject { get; }
        bool CanCancelConnectProject { get; }
        bool CanStartUpdateCatalog { get; }
        bool CanCancelUpdateCatalog { get; }
        bool ShowDtmControls { get; set; }
        bool PrivateDialogsEnabled { get; set; }
        bool IsWorkInProgress { get; set; }
        IUiMenuManager MenuManager { get; }
        ISite Site { get; set; }
        bool DelayTopologyChangedEvent { get; set; }

        void ForceTopologyUpdate(IProjectNode projectNode);
        void ForceProjectNodeNameChanged(IProjectNode projectNode);
        void DelayParameterChangedEvent(bool suspendEvent, string dtmSystemTag, string parameter);
        /// <summary>
        /// The system tag string is also the key for the string overloads of SetParameters and
        /// GetParameters, for SetDtmStateChangedEx, and for the senderSystemTag of
        /// GetProcessImageOperationFinishedDelegate.
        /// </summary>
        IDtmProxy GetDtmProxyBySystemTag(string systemTag);
        IDtmProxy GetDtmProxyByIdTag(object idTag);

        bool CreateProject(string projectName);
        bool LoadProject(IProject project);
        /// <summary>
        /// The default token is CancellationToken.None, which can never be cancelled. Callers that
        /// omit the argument have no way to stop the load through it.
        /// </summary>
        bool LoadProjectSilent(IProject fdtProject, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// The parameterless overload returns an IProject, while the other takes a project and
        /// returns only success as a bool.
        /// </summary>
        IProject SaveProject();
        bool SaveProject(IProject fdtProject);
        string ExportProject();
        bool PrepareToCloseProject();
        bool CloseProjectSilent(IProject fdtProject);
        bool CloseProject();

        void StartConnectProject(IProjectNode currentNode);
        void AbortConnectProject();
        void StartConnect(IProjectNode currentNode);
        void AbortConnect();
        void StartDisConnectProject(IProjectNode currentNode);
        void AbortDisConnectProject();
        void StartVerifyProject();
        void AbortVerifyProject();

        /// <summary>
        /// SaveCatalog returns a list of the same type that LoadCatalog takes.
        /// </summary>
        bool LoadCatalog(IList<IDtmProxy> dtmTypes);
        IList<IDtmProxy> SaveCatalog();
        void StartUpdateCatalog();
        void AbortUpdateCatalog();
        void AddDtmToCatalog(string progId);

        /// <summary>
        /// Add, move, copy and paste each have a pair of helpers. The first returns the channels
        /// usable as a target, and the second returns the proxies named as needing an id tag,
        /// matching the idTag and idTags overloads below.
        /// </summary>
        IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddChildOperation(IDtmProxy parent, IDtmProxy child);
        IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForMoveChildOperation(IDtmProxy parent, IDtmProxy child);
        IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForCopyChildOperation(IDtmProxy parent, IDtmProxy child);
        IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForPasteOperation(IDtmProxy parent);
        IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForAddChildOperation(IDtmProxy child);
        IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForMoveChildOperation(IDtmProxy child);
        IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForCopyChildOperation(IDtmProxy child);
        IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForPasteOperation();
        bool SetDtmStateChangedEx(string systemTag, string iconName, string message);

        /// <summary>
        /// There are 12 overloads: a channel or project parent, each with or without position,
        /// combined with none, idTag or idTags. Passing 3 binds to position, not to object idTag;
        /// an integer id tag needs a cast to object. A literal null binds to the
        /// IList&lt;object&gt; idTags overload.
        /// </summary>
        bool AddChild(IFdtChannelProxy parent, IDtmProxy child);
        bool AddChild(IProject parent, IDtmProxy child);
        bool AddChild(IFdtChannelProxy parent, IDtmProxy child, object idTag);
        bool AddChild(IProject parent, IDtmProxy child, object idTag);
        bool AddChild(IFdtChannelProxy parent, IDtmProxy child, IList<object> idTags);
        bool AddChild(IProject parent, IDtmProxy child, IList<object> idTags);
        bool AddChild(IFdtChannelProxy parent, IDtmProxy child, int position);
        bool AddChild(IProject parent, IDtmProxy child, int position);
        bool AddChild(IFdtChannelProxy parent, IDtmProxy child, int position, object idTag);
        bool AddChild(IProject parent, IDtmProxy child, int position, object idTag);
        bool AddChild(IFdtChannelProxy parent, IDtmProxy child, int position, IList<object> idTags);
        bool AddChild(IProject parent, IDtmProxy child, int position, IList<object> idTags);
        bool RemoveChild(IDtmProxy child);

        /// <summary>
        /// Follows the same 12-overload pattern and the same overload binding as AddChild.
        /// </summary>
        bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child);
        bool MoveChild(IProject newParent, IDtmProxy child);
        bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, object idTag);
        bool MoveChild(IProject newParent, IDtmProxy child, object idTag);
        bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, IList<object> idTags);
        bool MoveChild(IProject newParent, IDtmProxy child, IList<object> idTags);
        bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position);
        bool MoveChild(IProject newParent, IDtmProxy child, int position);
        bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position, object idTag);
        bool MoveChild(IProject newParent, IDtmProxy child, int position, object idTag);
        bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position, IList<object> idTags);
        bool MoveChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags);

        /// <summary>
        /// Follows the same 12-overload pattern as AddChild and MoveChild.
        /// </summary>
        bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child);
        bool CopyChild(IProject newParent, IDtmProxy child);
        bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, object idTag);
        bool CopyChild(IProject newParent, IDtmProxy child, object idTag);
        bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, IList<object> idTags);
        bool CopyChild(IProject newParent, IDtmProxy child, IList<object> idTags);
        bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position);
        bool CopyChild(IProject newParent, IDtmProxy child, int position);
        bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position, object idTag);
        bool CopyChild(IProject newParent, IDtmProxy child, int position, object idTag);
        bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position, IList<object> idTags);
        bool CopyChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags);

        /// <summary>
        /// Paste and its target helper take no source node, so the node to paste comes from state
        /// the container keeps after Cut or Copy.
        /// </summary>
        bool Cut(IDtmProxy nodeToCut);
        bool Copy(IDtmProxy nodeToCopy);
        bool Paste(IFdtChannelProxy nodeToAddTo);
        bool Paste(IProject nodeToAddTo);
        bool Paste(IFdtChannelProxy nodeToAddTo, object idTag);
        bool Paste(IProject nodeToAddTo, object idTag);
        bool Paste(IFdtChannelProxy nodeToAddTo, IList<object> idTags);
        bool Paste(IProject nodeToAddTo, IList<object> idTags);
        bool Paste(IFdtChannelProxy nodeToAddTo, int position);
        bool Paste(IProject nodeToAddTo, int position);
        bool Paste(IFdtChannelProxy nodeToAddTo, int position, object idTag);
        bool Paste(IProject nodeToAddTo, int position, object idTag);
        bool Paste(IFdtChannelProxy nodeToAddTo, int position, IList<object> idTags);
        bool Paste(IProject nodeToAddTo, int position, IList<object> idTags);
        /// <summary>
        /// IDtmProxy.CanBeReplaced lets a caller ask about a proxy beforehand and get a reason
        /// string back.
        /// </summary>
        bool Replace(IDtmProxy dtmProxyToBeReplaced, IDtmProxy replacementDtmProxy);
        bool EnsureIsInitialized(IDtmProxy dtmProxy);

        void StartUploadParameters(IProjectNode node);
        void AbortUploadParameters();
        void StartDownloadParameters(IProjectNode node);
        void AbortDownloadParameters();
        /// <summary>
        /// There are four overloads: the DTM is given as a proxy or a system tag, and the
        /// parameters as an XML string or a wrapper object. These are the same two parameter forms
        /// that IDtmProxy.SetParameters accepts.
        /// </summary>
        bool SetParameters(IDtmProxy dtmProxy, string fdtXmlDocument);
        bool SetParameters(IDtmProxy dtmProxy, XmlWrapper.IDtmParameters dtmParameters);
        bool SetParameters(string systemTag, string fdtXmlDocument);
        bool SetParameters(string systemTag, XmlWrapper.IDtmParameters dtmParameters);
        XmlWrapper.IDtmParameters GetParameters(IDtmProxy dtmProxy);
        XmlWrapper.IDtmParameters GetParameters(string systemTag);

        /// <summary>
        /// DtmNameDisplayPattern aliases share values. CatalogName and
        /// ManufacturerDeviceNameAddress both equal OriginalName, so passing either one has the
        /// same effect as OriginalName.
        /// </summary>
        void SetDtmNameDisplayPattern(DtmNameDisplayPattern dtmNameDisplayPattern, bool displayBusAddress);
        bool CloseUIControl(string invokeId);
        /// <summary>
        /// Only this overload takes the executeClose flag; the one-argument overload passes no such
        /// choice.
        /// </summary>
        bool CloseUIControl(string invokeId, bool executeClose);
        bool CloseAllUiControls();
        string StartExternalApp(IDtmProxy dtmProxy, string functionCall, string caption);
        bool EndExternalApp(string invokeId);

        /// <summary>
        /// One overload scans from a DTM and the other from one of its channels. TopologyScanState
        /// exposes the scan's current state, and ContinueTopologyScan, AbortTopologyScan and
        /// ProcessFinalTopologyScanResult act on it. The Before, Partial, After, Error and Progress
        /// events report the scan.
        /// </summary>
        void StartTopologyScan(IDtmProxy dtmProxy);
        void StartTopologyScan(IDtmProxy dtmProxy, IFdtChannelProxy fdtChannelProxy);
        TopologyScan.States.IScanState TopologyScanState { get; }
        void ContinueTopologyScan();
        void AbortTopologyScan();
        void ProcessFinalTopologyScanResult(IScanDtm scanDtm);

        event SetProcessImageOperationFinishedDelegate OnSetProcessImageOperationFinishedEvent;
        event GetProcessImageOperationFinishedDelegate OnGetProcessImageOperationFinishedEvent;
        event ProcessImageChangedDelegate OnProcessImageChangedEvent;
        /// <summary>
        /// The request methods return only a bool. Per the Obsolete message below, the image read
        /// by GetFdtFaProcessImageParameterRequest arrives through
        /// OnGetProcessImageOperationFinishedEvent as the sender's system tag, a success flag and
        /// the image.
        /// </summary>
        bool SetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy, XmlWrapper.FdtFa.IFdtFaProcessImage processImage);
        bool GetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy);
        bool FdtFaProcessImageCancelRequest(IDtmProxy dtmProxy);
        /// <summary>
        /// The attribute is not flagged as an error, so calling GetProcessImage only produces a
        /// warning at build time.
        /// </summary>
        [Obsolete("GetProcessImage() - this method is obsolete. Use GetFdtFaProcessImageParameterRequest() + OnGetProcessImageOperationFinishedEvent instead")]
        XmlWrapper.FdtFa.IFdtFaProcessImage GetProcessImage(IDtmProxy dtmProxy);
        string TestSerialization_Deserialization(string processImageDoc);
    }
}
