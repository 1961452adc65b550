/*
 * Obsolete subscription contract; the true flag makes any use a compile error. It is a named group
 * with an update rate and an active flag. It holds online items found and deleted by client
 * handle, and its changes are committed with ApplyChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Online.Services
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("IOnlineSubscription is obsolete, use IOnlineSubscription2 instead.", true)]
    public interface IOnlineSubscription
    {
        string Name { get; }

        int UpdateRate { get; set; }

        bool Active { get; set; }

        event EventHandler<OnlineNotificationEventArgs> Notification;

        IList<IOnlineItem> OnlineItems { get; }

        IOnlineItem FindItem(object clientHandle);

        void AddItem(string itemId, object clientHandle);

        void DeleteItem(object clientHandle);

        void ApplyChanges();

        void Destroy();
    }
}
