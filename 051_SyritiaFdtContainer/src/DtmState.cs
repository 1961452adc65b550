namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Internal state of a DTM
    /// </summary>
    public enum DtmState
    {
        /// <summary>
        /// Up has value 0, so an unset field reads as Up rather than Unknown.
        /// </summary>
        Up,
        NewCreated,
        ExistingCreated,
        NewEnabled,
        Running,
        Configured,
        CommunicationSet,
        GoingOnline,
        GoingOffline,
        /// <summary>
        /// Online shares its name with DtmStateMachine.online, but the two enums have different
        /// numbers, so convert by mapping, never by casting.
        /// </summary>
        Online,
        Destroyed,
        Zombie,
        Unknown,
        /// <summary>
        /// PreInitialization is last despite its meaning; its position only keeps earlier values
        /// fixed.
        /// </summary>
        PreInitialization
    }
}
