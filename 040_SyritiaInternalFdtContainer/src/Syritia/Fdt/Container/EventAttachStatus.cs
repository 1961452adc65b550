namespace Syritia.Fdt.Container
{
    /// <summary>
    /// This specifies AxEventContainer attachMode result.
    /// </summary>
    internal enum EventAttachStatus : int
    {
        /// <summary>
        /// Events not attached to ActiveX control
        /// </summary>
        NoEventsAttached = 0,

        /// <summary>
        /// Events attached successfully to ActiveX control
        /// </summary>
        EventsAttached = 1,
    }
}
