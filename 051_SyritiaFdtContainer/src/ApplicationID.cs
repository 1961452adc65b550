namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The consumer sets this identifier to let the DTM know from which application the DTM is operated.
    /// </summary>
    public enum ApplicationID
    {
        /// <summary>
        /// Device is operated by application for maintenance task for adjusting set values
        /// </summary>
        fdtAdjustSetValue,
        /// <summary>
        /// Device is operated by application for asset management tasks
        /// </summary>
        fdtAssetManagement,
        /// <summary>
        /// Device is operated by application for audit trail tasks
        /// </summary>
        fdtAuditTrail,
        /// <summary>
        /// Device is operated by application for configuration of device
        /// </summary>
        fdtConfiguration,
        /// <summary>
        /// Device is operated by application for maintenance task to perform diagnosis of device
        /// </summary>
        fdtDiagnosis,
        /// <summary>
        /// Device is operated by application for maintenance task to perform device tests
        /// </summary>
        fdtForce,
        /// <summary>
        /// Device is operated by application for asset management or maintenance tasks
        /// </summary>
        fdtManagement,
        /// <summary>
        /// Device is operated by application for maintenance task to observe device parameters and status
        /// </summary>
        fdtObserve,
        /// <summary>
        /// Device is operated by application for history handling task to compare device online parameters with offline ones
        /// </summary>
        fdtOfflineCompare,
        /// <summary>
        /// Device is operated by application for history handling task to  transfer offline device  parameters based on complete element structure
        /// </summary>
        fdtOfflineParameterize,
        /// <summary>
        /// Device is operated by application for maintenance task to compare device online parameters with archives
        /// </summary>
        fdtOnlineCompare,
        /// <summary>
        /// Device is operated by application for maintenance task to transfer online device parameters based upon complete element structure
        /// </summary>
        fdtOnlineParameterize,
        /// <summary>
        /// Device is operated by application for maintenance task to find device on bus and assign it
        /// </summary>
        fdtIdentify,
        /// <summary>
        /// Device is operated by application for calibration tasks e.g. sensor/valve calibration
        /// </summary>
        fdtCalibration,
        /// <summary>
        /// Device is operated by application for main process operation, e.g. as main control application
        /// </summary>
        fdtMainOperation,
        /// <summary>
        /// Device is operated by application for network management or maintenance tasks
        /// </summary>
        fdtNetworkManagement,
        /// <summary>
        /// no ApplicationID has set – maintenance mode is not available, e.g. as during runtime of a device
        /// </summary>
        notSet
    }
}
