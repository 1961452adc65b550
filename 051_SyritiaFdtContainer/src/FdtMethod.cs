namespace Syritia.Fdt.Container
{
    /// <summary>
    /// FDT interface methods called by the container
    /// </summary>
    public enum FdtMethod
    {
        /// <summary>
        /// Values from 0 follow declaration order; a member inserted in the middle renumbers all
        /// later ones and changes any stored or compared number.
        /// </summary>
        CoCreateInstance,
        IUnknownRelease,
        /// <summary>
        /// IPersistXXX stands for the persist interfaces; the name is kept as written.
        /// </summary>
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
        /// Members ending in AllMethods stand for every method of that interface at once.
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
        /// <summary>
        /// From here on, the interface name is followed by the single method name.
        /// </summary>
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
        IDtmSingleInstanceDataAccessGetItemList,
        IDtmSingleInstanceDataAccessRead,
        IDtmSingleInstanceDataAccessWrite,
        IDtmSingleDeviceDataAccessCancelRequest,
        IDtmSingleDeviceDataAccessItemListRequest,
        IDtmSingleDeviceDataAccessReadRequest,
        IDtmSingleDeviceDataAccessWriteRequest,
        /// <summary>
        /// IDtmProxy members name the container's own proxy operations.
        /// </summary>
        IDtmProxyAdd,
        IDtmProxyAddTo,
        IDtmProxyRemove,
        IDtmProxyRemoveFrom,
        IDtmProxyRename,
        IDtmProxyCopy,
        /// <summary>
        /// Add new methods after IDtmProxyVerify to keep existing values stable.
        /// </summary>
        IDtmProxyVerify
    }
}
