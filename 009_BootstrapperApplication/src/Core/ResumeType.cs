namespace BootstrapperApplication.Core
{
    /// <summary>
    /// How the engine was started again, numbered as the engine's own resume type.
    /// </summary>
    public enum ResumeType
    {
        None = 0,
        RebootPending = 3,
        Arp = 6
    }
}
