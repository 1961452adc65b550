namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Provides different defines for the State after the scan of the project topology.
    /// </summary>
    public enum AfterTopologyScanState
    {
        /// <summary>
        /// Provides the information that an error occurred whil scanning the project topology.
        /// </summary>
        Error,

        /// <summary>
        /// Provides the information that a communication error occurred whil scanning the project topology.
        /// </summary>
        CommunicationError,

        /// <summary>
        /// Provides the information that the scanning of the project topology was canceled by the User.
        /// </summary>
        Canceled,

        /// <summary>
        /// Provides the information that the project topology was scanned successfully.
        /// </summary>
        Finished,
        // Names that callers use for the same outcomes.
        Failure = Error,
        Faulted = Error,
        NotFinishedError = Error,
        CommunicationFault = CommunicationError,
        NotFinishedNoConnectionError = CommunicationError,
        NotFinishedCanceled = Canceled,
        Aborted = Canceled,
        Completed = Finished
    }
}
