using System;

namespace Syritia.Online.Services
{
    /// <summary>
    /// One read result; check StatusCode before using Value.
    /// </summary>
    public interface IOnlineValue
    {
        string ItemId { get; }

        object ClientHandle { get; }

        object Value { get; }

        DateTime Timestamp { get; }

        OnlineItemStatusCode StatusCode { get; }
    }

    /// <summary>
    /// Quality is held in the top two bits, so Bad is negative as an int.
    /// </summary>
    public enum OnlineItemStatusCode
    {
        /// <summary>
        /// Value can be used.
        /// </summary>
        Good = 0x0, // 00000000 00000000 00000000 00000000

        /// <summary>
        /// Value is uncertain but can be used.
        /// </summary>
        Uncertain = 0x40000000, // 01000000 00000000 00000000 00000000

        /// <summary>
        /// Value should not be used.
        /// </summary>
        Bad = unchecked((int)0x80000000), // 10000000 00000000 00000000 00000000
    }
}
