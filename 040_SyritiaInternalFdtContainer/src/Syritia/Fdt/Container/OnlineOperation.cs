namespace Syritia.Fdt.Container
{
    using System.Reflection.Emit;
    using Jigfdt.Fdt100;

    /// <summary>
    /// This enumerator specifies working mode for "CheckOnlineStatus" method.
    /// </summary>
    public enum OnlineOperation : int
    {
        /// <summary>
        /// Indicates parameter download.
        /// </summary>
        OnlineParameterDownload = 0,

        /// <summary>
        /// Indicates parameter upload.
        /// </summary>
        OnlineParameterUpload = 1,

        /// <summary>
        /// Indicates no result.
        /// </summary>
        None = 2,
    }
}
