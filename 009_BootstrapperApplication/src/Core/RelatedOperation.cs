namespace BootstrapperApplication.Core
{
    /// <summary>
    /// What a detected related bundle will do, numbered as the engine's own; Downgrade means a newer
    /// version is installed.
    /// </summary>
    public enum RelatedOperation
    {
        None = 0,
        Downgrade = 1
    }
}
