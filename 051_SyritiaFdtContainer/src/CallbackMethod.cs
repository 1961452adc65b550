namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Callback methods of the DTM events interface
    /// </summary>
    public enum CallbackMethod
    {
        /// <summary>
        /// Implicit values 0 and 1; a reorder swaps which callback a stored value names.
        /// </summary>
        IDtmEventsOnPreparedToRelease,
        IDtmEventsOnPreparedToReleaseCommunication,
        // Names that callers use for the same callbacks, and the ones only the container schedules.
        PrepareToRelease = IDtmEventsOnPreparedToRelease,
        PrepareToReleaseCommunication = IDtmEventsOnPreparedToReleaseCommunication,
        ShowUiDialog,
        Destroy
    }
}
