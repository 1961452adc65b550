/*
 * Names, in one enum, the FDT interface methods that the container calls. The base members run
 * from CoCreateInstance at 0 to IDtmProcessImageMethod at 67. Some of them stand for a single
 * method, and each member ending in AllMethods stands for a whole interface. The aliases at the
 * end share the base values, so a switch or dictionary keyed by this enum treats an alias and its
 * base member as the same key.
 */
namespace Syritia.Fdt.Container
{
    /// <summary>
    /// FDT interface methods called by the container
    /// </summary>
    public enum FdtMethod
    {
        /// <summary>
        /// Value 0 and default(FdtMethod). Base values follow declaration order, so inserting a
        /// member shifts every later one.
        /// </summary>
        CoCreateInstance,
        IUnknownRelease,
        IPersistXXXInitNew,
        IPersistXXXLoad,
        IPersistXXXSave,
        IDtmEnvironment,
        IDtmInitNew,
        IDtmConfig,
        IDtmSetCommunication,
        IDtmReleaseCommunication,
        IDtmPrepareToDelete,
        IDtmPrepareToRelease,
        IDtmSetLanguage,
        IDtmInvokeFunctionRequest,
        IDtmPrepareToReleaseCommunication,
        IDtmPrivateDialogEnabled,
        IDtmGetFunctions,
        IDtm2Environment2,
        IDtm2SetSystemGuiLabel,
        /// <summary>
        /// From here through IFdtActiveXInformationAllMethods at 35, one member covers every method
        /// of an interface. The value alone can't tell which method of that interface was meant.
        /// </summary>
        IDtmActiveXInformationAllMethods,
        IDtmApplicationAllMethods,
        IDtmChannelAllMethods,
        IDtmDocumentationAllMethods,
        IDtmDiagnosisAllMethods,
        IDtmInformationAllMethods,
        IDtmInformation2AllMethods,
        IDtmImportExportAllMethods,
        IDtmOnlineDiagnosisAllMethods,
        IDtmOnlineParameterAllMethods,
        IDtmParameterAllMethods,
        IDtmHardwareIdentificationAllMethods,
        IFdtCommunicationEventsAllMethods,
        IFdtCommunicationEvents2AllMethods,
        IFdtEventsAllMethods,
        IFdtChannelAllMethods,
        IFdtActiveXInformationAllMethods,
        IFdtChannelSubTopologyOnAddChild,
        IFdtChannelSubTopologyOnRemoveChild,
        IFdtChannelSubTopologyScanRequest,
        IFdtChannelSubTopologyValidateAddChild,
        IFdtChannelSubTopologyValidateRemoveChild,
        IFdtChannelSubTopology2SetChildrenAddresses,
        IFdtChannelScanScanRequest,
        IFdtChannelScanCancelAction,
        IFdtCommunicationAbort,
        IFdtCommunicationConnectRequest,
        IFdtCommunicationDisconnectRequest,
        IFdtCommunicationTransactionRequest,
        IFdtCommunicationGetSupportedProtocols,
        IFdtCommunicationSequenceBegin,
        IFdtCommunicationSequenceStart,
        IFdtCommunicationSequenceEnd,
        IFdtFunctionBlockDataAllMethods,
        /// <summary>
        /// The single-instance access members start here and the single-device request members
        /// follow. IDtmProxy has both groups: its instance calls return strings, and its device
        /// requests return nothing or a bool.
        /// </summary>
        IDtmSingleInstanceDataAccessGetItemList,
        IDtmSingleInstanceDataAccessRead,
        IDtmSingleInstanceDataAccessWrite,
        IDtmSingleDeviceDataAccessCancelRequest,
        IDtmSingleDeviceDataAccessItemListRequest,
        IDtmSingleDeviceDataAccessReadRequest,
        IDtmSingleDeviceDataAccessWriteRequest,
        IDtmProxyAdd,
        IDtmProxyAddTo,
        IDtmProxyRemove,
        IDtmProxyRemoveFrom,
        IDtmProxyRename,
        IDtmProxyCopy,
        /// <summary>
        /// Value 66. IDtmProcessImageMethod follows at 67 and is the last base member.
        /// </summary>
        IDtmProxyVerify,
        // The process image methods of FDT for factory automation.
        IDtmProcessImageMethod,
        // Names that the container's method wrappers use for the same methods.
        CreateInstance = CoCreateInstance,
        /// <summary>
        /// The aliases start here, and Release equals 1. A switch can't hold both case Release and
        /// case IUnknownRelease, because the two labels are the same constant.
        /// </summary>
        Release = IUnknownRelease,
        IPersistXXX_InitNew = IPersistXXXInitNew,
        IPersistXXX_Load = IPersistXXXLoad,
        IPersistXXX_Save = IPersistXXXSave,
        Environment = IDtmEnvironment,
        Environment2 = IDtm2Environment2,
        InitNew = IDtmInitNew,
        Config = IDtmConfig,
        SetCommunication = IDtmSetCommunication,
        ReleaseCommunication = IDtmReleaseCommunication,
        PrepareToDelete = IDtmPrepareToDelete,
        PrepareToRelease = IDtmPrepareToRelease,
        PrepareToReleaseCommunication = IDtmPrepareToReleaseCommunication,
        SetLanguage = IDtmSetLanguage,
        InvokeFunctionRequest = IDtmInvokeFunctionRequest,
        PrivateDialogEnabled = IDtmPrivateDialogEnabled,
        GetFunctions = IDtmGetFunctions,
        SetSystemGuiLabel = IDtm2SetSystemGuiLabel,
        /// <summary>
        /// Named for one method but equal to IDtmDocumentationAllMethods at 22, so it matches every
        /// documentation method. ExitApplication and Init do the same for their interfaces.
        /// </summary>
        GetDocumentation = IDtmDocumentationAllMethods,
        ExitApplication = IDtmApplicationAllMethods,
        Init = IDtmActiveXInformationAllMethods,
        ActiveXControl = IFdtActiveXInformationAllMethods,
        dtmOnlineParameterDownloadRequest = IDtmOnlineParameterAllMethods,
        dtmParameterGetParameters = IDtmParameterAllMethods,
        fdtChannelSetChannelParameters = IFdtChannelAllMethods,
        DtmInformation2GetDeviceIdentificationInformation = IDtmInformation2AllMethods,
        DtmOnlineDiagnosisCompare = IDtmOnlineDiagnosisAllMethods,
        FdtCommunication_GetSupportedProtocols = IFdtCommunicationGetSupportedProtocols,
        IFdtCommunication_Abort = IFdtCommunicationAbort,
        IFdtCommunication_ConnectRequest = IFdtCommunicationConnectRequest,
        IFdtCommunication_DisconnectRequest = IFdtCommunicationDisconnectRequest,
        /// <summary>
        /// Scan and IFdtChannelScan_ScanRequest both equal IFdtChannelScanScanRequest at 42, so one
        /// value has three names.
        /// </summary>
        Scan = IFdtChannelScanScanRequest,
        IFdtChannelScan_ScanRequest = IFdtChannelScanScanRequest,
        IFdtChannelScan_CancelAction = IFdtChannelScanCancelAction,
        IFdtChannelSubTopology_OnAddChild = IFdtChannelSubTopologyOnAddChild,
        IFdtChannelSubTopology_OnRemoveChild = IFdtChannelSubTopologyOnRemoveChild,
        IFdtChannelSubTopology_ScanRequest = IFdtChannelSubTopologyScanRequest,
        IFdtChannelSubTopology2_SetChildrenAddresses = IFdtChannelSubTopology2SetChildrenAddresses,
        SingleDeviceDataAccessCancelRequestMethod = IDtmSingleDeviceDataAccessCancelRequest,
        SingleDeviceDataAccessItemListRequestMethod = IDtmSingleDeviceDataAccessItemListRequest,
        SingleDeviceDataAccessReadRequestMethod = IDtmSingleDeviceDataAccessReadRequest,
        SingleDeviceDataAccessWriteRequestMethod = IDtmSingleDeviceDataAccessWriteRequest,
        SingleInstanceDataAccessGetItemListMethod = IDtmSingleInstanceDataAccessGetItemList,
        SingleInstanceDataAccessWriteMethod = IDtmSingleInstanceDataAccessWrite
    }
}
