namespace BootstrapperApplication.Core
{
    public interface IBootstrapperShutdown
    {
        /// <summary>
        /// True asks the engine to restart the machine.
        /// </summary>
        bool Shutdown();
    }
}
