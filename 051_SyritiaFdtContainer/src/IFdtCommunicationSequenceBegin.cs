
namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Processes a method call for a block of requests. Use to block requests during writing of parameters to a device.
    /// </summary>
    public interface IFdtCommunicationSequenceBegin
    {
        /// <summary>
        /// Processes a method call for a blockcalls for a block of requests. Use to block requests during writing of parameters to a device.
        /// </summary>
        /// <param name="sequenceTag">Fixed identifier for DTM-specific interpretation.</param>
        /// <param name="expectedDuration">Maximal time in milliseconds executing all requests in the block.</param>
        /// <param name="communicationType">Requests executed in this sequence after using flag and after this call.</param>
        /// <param name="errorInfo">Classification of the error occurred during the request method.</param>
        /// <param name="dtmErrorMessage">Error message describing DTM-specific error.</param>
         bool? Call(object sequenceTag, int expectedDuration, CommunicationType communicationType, out ErrorInfo errorInfo, out string dtmErrorMessage);
    }
}
