namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The running bootstrapper application: where its files are and how the engine resumed it.
    /// </summary>
    public interface IBootstrapperApplication
    {
        string BootstrapperApplicationDirectory { get; }

        ResumeType ResumeType { get; }
    }
}
