namespace Syritia.Fdt.Container
{
    /// <summary>
    ///  Communication error occurs during communication to device.
    /// </summary>
    public enum CommunicationError
    {
        /// <summary>
        /// Communication is aborted by user
        /// </summary>
        abort = 0,
        /// <summary>
        /// No requests can be made while communication is busy
        /// </summary>
        busy,
        /// <summary>
        /// Communication reference is invalid. In most cases also for busy communication for easier implementation
        /// The caller does not know whether the communication is busy or uses at all
        /// If status available must be exposed to the client the IFdtCommunication.State interface should be implemented
        /// </summary>
        invalidCommunicationReference,
        /// <summary>
        ///  No connection to a device was established. In most cases also for busy communication
        ///  For easier implementation the caller does not known whether the communication is busy or not
        ///  If status is available and must be exposed to the client the IFdtCommunication.State interface
        ///  Should be implemented.
        /// </summary>
        noConnection,
        /// <summary>
        /// Additional services are requested while a service is being processed
        /// </summary>
        noParallelServices,
        /// <summary>
        /// Response was requested but there is no service being processed that is waiting for a response
        /// </summary>
        noPendingRequest,
        /// <summary>
        /// Unknown error. In most cases also for busy communication
        /// The caller does not know whether the communication is busy or not
        /// If status is available and must be exposed to the client the IFdtCommunication.State interface
        /// should be implemented.
        /// </summary>
        unknownError,
        /// <summary>
        /// Timeout occurred while making requests or waiting for responses
        /// </summary>
        timeout,
        /// <summary>
        /// DTM private error occured
        /// </summary>
        dtmSpecific,
        /// <summary>
        /// Feature is not supported to DTM
        /// </summary>
        notSupportedFeature,
        /// <summary>
        /// Sequence time expired. Sequence is deleted.
        /// </summary>
        sequenceTimeExpired
    }
}
