namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The restart state after apply, numbered as the engine's own.
    /// </summary>
    public enum ApplyRestart
    {
        None = 0,
        RestartRequired = 1,
        RestartInitiated = 2
    }
}
