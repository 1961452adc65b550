using Syritia.Remoting;
using Syritia.Remoting.Services;

namespace Syritia.Internal.MPOnline
{
    /// <summary>
    /// Implemented by the MPOnlineClient.  Used by SourceCodeView to retreive the PouInfoList for the
    /// active device.
    /// </summary>
    public interface IPouInfo
    {
        /// <summary>
        /// Returns the POU information list for the device currently active in the online
        /// connection.
        /// </summary>
        Syritia.Solvador.Common.PouInfo.PouInfoList GetPouInfoList();
    }
}
