/*
 * Obsolete event data that wraps an IOnlineNotification and exposes its values. The Obsolete
 * attribute is marked as an error, so any use fails to compile; OnlineNotification2EventArgs is
 * named instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Online.Services
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Obsolete("OnlineNotificationEventArgs is obsolete, use OnlineNotification2EventArgs instead.", true)]
  public class OnlineNotificationEventArgs : EventArgs
  {
    private IOnlineNotification onlineNotification;

    public OnlineNotificationEventArgs(IOnlineNotification onlineNotification)
    {
      this.onlineNotification = onlineNotification;
    }

    public IEnumerable<IOnlineValue> Values
    {
      get
      {
        return this.onlineNotification.Values;
      }
    }
  }
}
