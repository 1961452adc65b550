namespace Syritia.Fdt.Container
{
    /// <summary>
    /// User-visible subset of DTM's internal state
    /// </summary>
    public enum DtmStateMachine
    {
        /// <summary>
        /// The DTM is in the state that reflects that a communication channel has been set
        /// </summary>
        communicationSet,
        /// <summary>
        /// The DTM is in the transitional state for going online
        /// </summary>
        goingOnline,
        /// <summary>
        /// The DTM is in the transitional state for going offline
        /// </summary>
        goingOffline,
        /// <summary>
        /// The DTM is in the state representing online
        /// </summary>
        online,
        Online = online
    }
}
