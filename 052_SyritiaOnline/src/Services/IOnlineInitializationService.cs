using System.ComponentModel;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Service that provides information for online services.
    /// <see cref="IDataAccessService"/> and <see cref="IDebugService"/> uses this service
    /// to resolve paths needed for retrieving correct online data.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IOnlineInitializationService
    {
        /// <summary>
        /// Path to application image (.img file)
        /// </summary>
        string CompilerOutputPath { get; set; }

        /// <summary>
        /// Path mapper used to resolve path between runtime and IEC
        /// </summary>
        IInstancePathMapper InstancePathMapper { get; set; }
    }
}
