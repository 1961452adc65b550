/*
 * Obsolete notification payload carrying a sequence of online values; the true flag makes any use
 * a compile error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Online.Services
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("IOnlineSubscription is obsolete, use IOnlineSubscription2 instead.", true)]
    public interface IOnlineNotification
    {
        IEnumerable<IOnlineValue> Values { get; }
    }
}
