/*
 * Interface for a proxy that stands for either a catalog entry or a DTM instance in the project
 * tree. It reports state, online, parameter and data-access changes through events. It exposes
 * identification, tree position, channels and signals as properties, and offers operations for
 * adding children, parameters, data access and functions. ReadOnlyCollection properties give a
 * view of children and channels, while Add is the member here that places a child into a channel.
 * The data-access members split into synchronous instance calls that return strings and device
 * requests that return nothing or a bool.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Proxy of a DTM instance or catalog entry
    /// </summary>
    public interface IDtmProxy : IProjectNode, IDisposable, ICloneable
    {
        event EventHandler<DtmStateChangedEventArgs> DtmStateChanged;
        event EventHandler<OnlineStateChangedEventArgs> OnlineStateChanged;
        event EventHandler<OnlineParameterUploadingEventArgs> OnlineParameterUploading;
        event EventHandler<OnlineParameterUploadedEventArgs> OnlineParameterUploaded;
        event EventHandler<OnlineParameterDownloadingEventArgs> OnlineParameterDownloading;
        event EventHandler<OnlineParameterDownloadedEventArgs> OnlineParameterDownloaded;
        event EventHandler<InstanceItemListChangedEventArgs> InstanceItemListChanged;
        event EventHandler<DeviceItemListChangedEventArgs> DeviceItemListChanged;
        event EventHandler<WriteResponseEventArgs> WriteResponseReceived;
        event EventHandler<ReadResponseEventArgs> ReadResponseReceived;
        event EventHandler<ItemListResponseEventArgs> ItemListResponseReceived;

        /// <summary>
        /// True for catalog entries. The same proxy type fills IDtmCatalog.DtmTypes and the project
        /// tree.
        /// </summary>
        bool IsCatalogObject { get; }
        bool IsUserCatalogObject { get; set; }
        bool IsExternalSynchronized { get; set; }
        string DeviceTypeInfo { get; set; }
        string DefaultFunctionId { get; set; }
        string SubDeviceType { get; set; }
        string ModuleTypeId { get; }
        string DeviceTypeId { get; }
        string BusAddress { get; }
        string FdtTag { get; set; }
        string XmlDtmInfo { get; set; }
        string DtmInfo { get; set; }
        XmlWrapper.IDeviceIdentifications DeviceIdentifications { get; }
        /// <summary>
        /// DtmState has many aliases: Connected, Initialized and CommunicationActive all equal
        /// CommunicationSet. A switch can name only one of them, and ToString may show any of the
        /// names.
        /// </summary>
        DtmState DtmState { get; }
        AsynchronousResponseEvent AsynchronousResponseEvent { get; set; }
        XmlWrapper.IDtmFunctions Functions { get; }
        IDtmProxy ParentDtm { get; }
        /// <summary>
        /// ReadOnlyCollection has no public Add or Remove, so callers can't change the children
        /// through this property.
        /// </summary>
        ReadOnlyCollection<IDtmProxy> DtmChildren { get; }
        ReadOnlyCollection<IProcessChannelProxy> ProcessChannelProxies { get; }
        ReadOnlyCollection<IDtmSignal> FieldbusSignals { get; }
        bool IsInstalled { get; }
        DtmType DtmType { get; }
        string ThreadingModel { get; }
        string HashKey { get; }
        IPersistenceContainer DtmInternalData { get; }
        bool SupportsIDtm2 { get; }
        bool HideUnusedChannels { get; set; }
        bool HideUsedChannels { get; set; }

        /// <summary>
        /// Both reason parameters are ref, so callers must assign the variable before the call, and
        /// the method may overwrite it with a reason.
        /// </summary>
        bool CanBeReplaced(ref string reason);
        bool CanReloadDtm(ref string reason);
        /// <summary>
        /// Returns items of the type that Add takes as channelToAddTo.
        /// </summary>
        IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddOperation(IDtmProxy child);
        IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddClipBoardNodeOperation();
        IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForAddOperation();
        /// <summary>
        /// There are six overloads over position and idTag or idTags. An int third argument binds
        /// to position rather than to object idTag. A literal null binds to IList&lt;object&gt;
        /// idTags, because that type is more specific than object.
        /// </summary>
        void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, int position, IList<object> idTags, bool isNewInstance);
        void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, int position, object idTag, bool isNewInstance);
        void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, IList<object> idTags, bool isNewInstance);
        void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, object idTag, bool isNewInstance);
        void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, int position, bool isNewInstance);
        void Add(IFdtChannelProxy channelToAddTo, IDtmProxy child, bool isNewInstance);
        IList<XmlWrapper.IDtmDocumentation> GetDocumentation();
        void SetSystemGUILabel(string label);
        XmlWrapper.IDtmOnlineCompare GetOnlineCompare();
        XmlWrapper.IDtmParameters GetParameters();
        string GetParametersAsString();
        bool SetParameters(string fdtXmlDocument);
        bool SetParameters(XmlWrapper.IDtmParameters dtmParameters);
        /// <summary>
        /// Unlike the SingleInstanceDataAccess members below, which return strings, the device
        /// requests return nothing except the bool from cancel. Any result has to arrive through
        /// other members, such as the events named for responses.
        /// </summary>
        bool SingleDeviceDataAccessCancelRequest();
        void SingleDeviceDataAccessItemListRequest();
        void SingleDeviceDataAccessReadRequest(string itemSelectionList);
        void SingleDeviceDataAccessWriteRequest(string itemList);
        string SingleInstanceDataAccessGetItemList();
        string SingleInstanceDataAccessRead(string itemSelectionList);
        string SingleInstanceDataAccessWrite(string itemList);
        bool Diagnosis();
        void InitializeFunction();
        void InvokeFunction(XmlWrapper.IDtmFunction dtmFunction);
        /// <summary>
        /// The standard-function overload is the only InvokeFunction overload that returns a value.
        /// </summary>
        bool InvokeFunction(XmlWrapper.IDtmStandardFunction dtmStandardFunction);
        void InvokeFunction(XmlWrapper.IDocument document);
        void InvokeDefaultStandardFunction();
        void UpdateParameters();
        void PrepareForExport();
    }
}
