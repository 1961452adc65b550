namespace Syritia.Online.Services
{
    /// <summary>
    /// One variable registered in a subscription, identified by the client handle given to AddItem.
    /// </summary>
    public interface IOnlineItem
    {
        string ItemId { get; }

        object ClientHandle { get; }

        /// <summary>
        ///     Deletes the OnlineItem.
        ///     After this call, this instance of the subscription must not be used anymore.
        /// </summary>
        void Delete();
    }
}
