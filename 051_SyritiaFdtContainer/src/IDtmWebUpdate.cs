using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The web update interface of a DTM, which lists its managed components, sends updates and
    /// applies proxy settings for the downloads.
    /// </summary>
    public interface IDtmWebUpdate
    {
        /// <summary>
        /// Requests the list of all manage components
        /// </summary>
        /// <returns>List of all manage components</returns>
        IList<IDtmWebUpdateItem> ComponentList();

        /// <summary>
        /// dtm's component update list
        /// including self component update info
        /// </summary>
        IList<IDtmWebUpdateItem> DTMUpdateList { get; }

        /// <summary>
        /// Sends an update to the manager
        /// </summary>
        /// <param name="item">New item</param>
        /// <returns>List of all manage components</returns>
        IList<IDtmWebUpdateItem> SendUpdate(IDtmWebUpdateItem item);

        /// <summary>
        /// Returns the vendor name.
        /// </summary>
        /// <returns>The vendor.</returns>
        string Vendor { get; }

        /// <summary>
        /// Special key for update key. Mainly this key saves the web update uri for msi
        /// </summary>
        /// <returns>The key.</returns>
        string MsiUpdateURIPropertyKey { get; }

        /// <summary>
        /// Special key for update key. Mainly this key saves the web update rate for msi
        /// </summary>
        /// <returns>The key.</returns>
        string MsiUpdateRatePropertyKey { get; }

        /// <summary>
        /// Set LAN settings.
        /// </summary>
        void SetLANSettings(string proxyAddress, string proxyPort, bool systemCredential, int noProxyProxyIE);

    }
}
