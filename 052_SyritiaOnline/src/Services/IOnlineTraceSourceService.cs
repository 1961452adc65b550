/*
 * Accepts an IMessageLog2 announced to the online trace source.
 */
using Syritia.Components;

namespace Syritia.Online.Services
{
    public interface IOnlineTraceSourceService
    {
        void AnnounceMessageLog(IMessageLog2 messageLog);
    }
}
