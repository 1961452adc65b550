namespace Syritia.Fdt.Container
{
   /// <summary>
   /// Notifications for the container about situations during the communication that need to be considered.
   /// </summary>
    public enum AsynchronousResponseEvent
    {
        /// <summary>
        /// No event produced during asynchronous command
        /// </summary>
        NoEventFired = 0,
        /// <summary>
        /// Last communication action is aborted.
        /// </summary>
        OnPreparedToReleaseCommunication = 1,
        /// <summary>
        /// Online state of a DTMInstance was changed asynchronously
        /// </summary>
        OnOnlineStateChanged = 2,
        /// <summary>
        /// New value after processing of an asynchronous command cause change of device parameters. Call GetParameters to receive changes
        /// </summary>
        OnParameterChanged = 4,
        /// <summary>
        ///AM application will be closed or DTM cannot be locked. Only for synchronized application
        /// </summary>
        OnApplicationClosed = 8,
        /// <summary>
        /// Indicates that is changed function during asynchronous command processing. Only for synchronized application
        /// </summary>
        OnFunctionChanged = 16,
        /// <summary>
        /// Indicates that is changed device state
        /// </summary>
        OnStateChanged = 32,
        /// <summary>
        /// Device parameters are uploaded after an asynchronous request
        /// </summary>
        OnUploadFinished = 64,
        /// <summary>
        /// Device parameters are downloaded after an asynchronous request
        /// </summary>
        OnDownloadFinished = 128,
        /// <summary>
        /// Error occured during asynchronous communication
        /// </summary>
        OnErrorMessage = 4096,
        // Names that callers use for the same events, and the container's own flags.
        NotActive = NoEventFired,
        OnlineStateChanged = OnOnlineStateChanged,
        IDtmEventsOnOnlineStateChanged = OnOnlineStateChanged,
        IDtmEventsOnParameterChanged = OnParameterChanged,
        IDtmEventsOnFunctionChanged = OnFunctionChanged,
        DtmStateChanged = OnStateChanged,
        DtmCommunicationChanged = 256,
        IFdtTopologyOnlineWithDeviceType = 512
    }
}
