// Stand-in for the FDT interop interfaces (outside code that can't be had): the interfaces that a
// frame application and its DTMs use with each other, with only the members that the container
// calls on a DTM or that a DTM calls back on the container. All documents are FDT XML strings.
namespace Jigfdt.Fdt100
{
    /// <summary>
    /// A DTM: the device driver that the container creates, configures and connects.
    /// </summary>
    public interface IDtm
    {
        /// <summary>
        /// These interfaces have no ComImport or Guid attributes in this stub, unlike the COM
        /// interop interfaces of FDT, so they cannot be bound to or cast from real DTM COM objects;
        /// here they only give C# code types to compile against and call directly.
        /// </summary>
        bool Environment(string systemTag, IFdtContainer container);
        bool InitNew(string deviceType);
        bool Config(string userInformation);
        bool SetCommunication(object communication);
        bool ReleaseCommunication();
        bool PrepareToReleaseCommunication();
        bool PrepareToDelete();
        bool PrepareToRelease();
        bool SetLanguage(int languageId);
        bool InvokeFunctionRequest(string invokeId, string functionCall);
        bool PrivateDialogEnabled(bool enable);
        string GetFunctions(string operationPhase);
    }

    public interface IDtm2
    {
        bool Environment2(string systemTag, IFdtContainer container, string frameInfo);
        bool SetSystemGuiLabel(string systemGuiLabel);
    }

    public interface IDtmInformation
    {
        string GetInformation();
    }

    public interface IDtmInformation2
    {
        string GetDeviceIdentificationInformation(string deviceTypeRequest, string protocolId);
    }

    public interface IDtmParameter
    {
        string GetParameters(string parameterPath);
        bool SetParameters(string parameterPath, string parameters);
    }

    public interface IDtmOnlineParameter
    {
        bool UploadRequest(string invokeId, string parameterPath);
        bool DownloadRequest(string invokeId, string parameterPath);
        bool CancelAction(string invokeId);
    }

    public interface IDtmOnlineDiagnosis
    {
        string Compare();
    }

    public interface IDtmChannel
    {
        /// <summary>
        /// The channel objects of the DTM (each an IFdtChannel).
        /// </summary>
        System.Collections.IList GetChannels();
    }

    public interface IFdtChannel
    {
        string GetChannelPath();
        string GetChannelParameters(string parameterPath, string protocolId);
        bool SetChannelParameters(string parameterPath, string protocolId, string parameters);
    }

    /// <summary>
    /// The bus access of a communication channel, used by the DTMs below it.
    /// </summary>
    public interface IFdtCommunication
    {
        string GetSupportedProtocols();
        bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame);
        bool DisconnectRequest(string invokeId, string fieldbusFrame);
        void Abort(string fieldbusFrame);
    }

    public interface IFdtCommunicationEvents
    {
        void OnConnectResponse(string invokeId, string response);
        void OnDisconnectResponse(string invokeId, string response);
        void OnAbort(string communicationReference);
    }

    public interface IFdtCommunicationEvents2
    {
    }

    public interface IFdtChannelSubTopology
    {
        bool ValidateAddChild(string systemTag);
        bool ValidateRemoveChild(string systemTag);
        void OnAddChild(string systemTag);
        void OnRemoveChild(string systemTag);
        bool ScanRequest(string invokeId);
    }

    public interface IFdtChannelSubTopology2
    {
        string SetChildrenAdresses(string deviceList);
    }

    public interface IFdtChannelScan
    {
        bool ScanRequest(string invokeId, string scanRequest);
        bool CancelAction(string invokeId);
    }

    public interface IFdtEvents
    {
        void OnChildParameterChanged(string systemTag);
    }

    public interface IDtmDocumentation
    {
        string GetDocumentation(string functionCall);
    }

    public interface IDtmApplication
    {
        bool StartApplication(string invokeId, string functionCall, string windowTitle);
        bool ExitApplication(string invokeId);
    }

    public interface IDtmActiveXInformation
    {
        string GetActiveXGuid(string functionCall);
        string GetActiveXProgId(string functionCall);
    }

    public interface IDtmActiveXControl
    {
        bool Init(string invokeId, string functionCall, IDtm dtm);
        bool PrepareToRelease();
    }

    public interface IDtmSingleDeviceDataAccess
    {
        bool CancelRequest(string invokeId);
        void ItemListRequest(string invokeId);
        void ReadRequest(string invokeId, string itemSelectionList);
        void WriteRequest(string invokeId, string itemList);
    }

    public interface IDtmSingleInstanceDataAccess
    {
        string GetItemList();
        string Read(string itemSelectionList);
        string Write(string itemList);
    }

    public interface IDtmHardwareIdentification
    {
    }

    public interface IDtmImportExport
    {
    }

    public interface IBtm
    {
    }

    /// <summary>
    /// The container as a DTM sees it.
    /// </summary>
    public interface IFdtContainer
    {
        string GetXmlSchemaPath();
    }

    /// <summary>
    /// This interface is empty in this stub, whereas the FDT frame's topology interface declares
    /// methods for reading and changing the device tree, so code here can only pass it around as a
    /// type.
    /// </summary>
    public interface IFdtTopology
    {
    }

    public interface IFdtDialog
    {
    }

    public interface IFdtActiveX
    {
    }

    public interface IFdtActiveX2
    {
    }

    public interface IFdtActiveXEvents
    {
    }

    public interface IFdtBtmTopology
    {
    }

    public interface IFdtBulkData
    {
    }

    /// <summary>
    /// What a DTM reports back to the container.
    /// </summary>
    public interface IDtmEvents
    {
        void OnOnlineStateChanged(string systemTag, bool onlineState);
        void OnParameterChanged(string systemTag, string parameter);
        void OnPreparedToReleaseCommunication(string systemTag);
        void OnUploadFinished(string invokeId, bool success);
        void OnDownloadFinished(string invokeId, bool success);
        void OnScanResponse(string invokeId, string response);
        void OnProgress(string systemTag, string title, short percent, bool show);
        void OnApplicationClosed(string invokeId);
    }

    public interface IDtmEvents2
    {
    }

    public interface IDtmScanEvents
    {
        void OnScanResponse(string invokeId, string response);
    }

    public interface IDtmAuditTrailEvents
    {
    }

    public interface IDtmSingleDeviceDataAccessEvents
    {
    }

    public interface IDtmSingleInstanceDataAccessEvents
    {
    }
}
