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
        PreInitialization,
        // The project node, which holds no DTM, and a DTM showing its own dialog.
        ReadWrite,
        DtmStateDialogue,
        // Names that the container and its views use for the same states: no DTM object yet, the
        // object without data, the data loaded, configured offline, communication set (connected)
        // and online with the device.
        ComInstance = PreInitialization,
        NoInstance = Up,
        Init = NewCreated,
        Offline = Configured,
        ConfiguredOffline = Configured,
        ConfiguredOnlineOffline = Configured,
        Connected = CommunicationSet,
        ConnectedOnlineOffline = CommunicationSet,
        CommunicationActive = CommunicationSet,
        DeviceInstanceCreated = CommunicationSet,
        Initialized = CommunicationSet,
        Configuring = GoingOnline,
        Busy = GoingOnline,
        DtmStateBusy = GoingOnline,
        Operating = Online,
        ConnectedOnlineOnline = Online,
        ConfiguredOnlineOnline = Online,
        DtmStateOnline = Online,
        FatalError = Zombie
    }
}
