/*
 * Event data that wraps an IOnlineNotification2. Each property read passes through to the
 * notification's value count, pre-trigger and post-trigger counts, and values.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
  public class OnlineNotification2EventArgs : EventArgs
  {
    private IOnlineNotification2 onlineNotification;

    /// <summary>
    /// A null notification is accepted here, but every property then throws NullReferenceException
    /// when read.
    /// </summary>
    public OnlineNotification2EventArgs(IOnlineNotification2 onlineNotification)
    {
      this.onlineNotification = onlineNotification;
    }

    public int ValueCount
    {
      get
      {
        return this.onlineNotification.ValueCount;
      }
    }

    public int PreTriggerValueCount
    {
      get
      {
        return this.onlineNotification.PreTriggerValueCount;
      }
    }

    public int PostTriggerValueCount
    {
      get
      {
        return this.onlineNotification.PostTriggerValueCount;
      }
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
