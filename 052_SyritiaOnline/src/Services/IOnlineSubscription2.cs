using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Sampling and trigger settings together with items; changes to items are sent only by
    /// ApplyChanges.
    /// </summary>
    public interface IOnlineSubscription2
    {
        string Name { get; }

        /// <summary>
        /// Gets a value indicating task callid is established for non-cyclic group.
        /// </summary>
        string TaskName { get; set; }

        /// <summary>
        /// Group of expressions on each row to read. Each expression that returns non-zero causes the link group to be triggered.
        /// </summary>
        IList<TriggerRpnItem> TriggerCondition { get; }

        /// <summary>
        /// Interval in milliseconds between each sample.
        /// </summary>
        int TimeInterval { get; set; }

        /// <summary>
        /// Determines how many total samples to calculate.
        /// </summary>
        int TotalCycles { get; set; }

        /// <summary>
        /// Gets or sets the cycles before transmission.
        /// </summary>
        /// <value>
        /// The cycles before transmission.
        /// </value>
        int CyclesBeforeTransmission { get; set; }

        /// <summary>
        /// Determines how many post-trigger cycles are performed after the last matched condition trigger.
        /// </summary>
        int PostCycles { get; set; }

        /// <summary>
        /// Gets or sets the update rate for notifications
        /// </summary>
        int UpdateRate { get; set; }

        /// <summary>
        /// Gets or sets whether subscription is currently active or not
        /// </summary>
        bool Active { get; set; }

        /// <summary>
        /// Raised with the sampled values, whose layout is described by IOnlineNotification2.
        /// </summary>
        event EventHandler<OnlineNotification2EventArgs> Notification;

        IList<IOnlineItem> OnlineItems { get; }

        IOnlineItem FindItem(object clientHandle);

        void AddItem(string itemId, object clientHandle);

        void DeleteItem(object clientHandle);

        /// <summary>
        /// Sends pending item and setting changes to the device.
        /// </summary>
        void ApplyChanges();

        /// <summary>
        /// The subscription must not be used after Destroy.
        /// </summary>
        void Destroy();
    }
}
