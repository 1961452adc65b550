using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// One update record of a managed component; the timestamps and versions come back as formatted
    /// strings, and only BuildNumber is numeric.
    /// </summary>
    public interface IDtmWebUpdateItem
    {
        /// <summary>
        /// Returns the component is system tag.
        /// </summary>
        /// <returns>The system tag.</returns>
        Guid SystemTag { get; }

        /// <summary>
        /// Returns the component module.
        /// </summary>
        /// <returns>The module.</returns>
        string ModuleID { get; }

        /// <summary>
        /// Returns the component module name.
        /// </summary>
        /// <returns>The module name.</returns>
        string ModuleName { get; }

        /// <summary>
        /// Returns the time and date of upload, formatted.
        /// </summary>
        /// <returns>The upload time.</returns>
        string UploadTime { get; }

        /// <summary>
        /// Returns the time and date spec for build, formatted.
        /// </summary>
        /// <returns>The build time.</returns>
        string BuildTime { get; }

        /// <summary>
        /// Returns the component build version.
        /// </summary>
        /// <returns>The build version.</returns>
        string BuildVersion { get; }

        /// <summary>
        /// Returns the component build number.
        /// </summary>
        /// <returns>The build number.</returns>
        int BuildNumber { get; }

        /// <summary>
        /// Returns the version.
        /// </summary>
        /// <returns>The version.</returns>
        string Version { get; }

        /// <summary>
        /// The version the component had before the update, so it can be compared with Version.
        /// </summary>
        string OldVersion { get; }
        /// <summary>
        /// Returns the vendor name.
        /// </summary>
        /// <returns>The vendor.</returns>
        string Vendor { get; }

        /// <summary>
        /// Returns the uri for component download.
        /// </summary>
        /// <returns>The download uri.</returns>
        string DownloadURI { get; }

        /// <summary>
        /// Returns the comment.
        /// </summary>
        /// <returns>The comment.</returns>
        string Comment { get; }

        /// <summary>
        /// Returns the tag associated with the server
        /// But it is the msi update uri if the download uri points the msi
        /// </summary>
        /// <returns>The tag.</returns>
        object Tag { get; }

        /// <summary>
        /// Returns the web service uri associated with the server.
        /// The web service uri is used to communicate with the manage component.
        /// </summary>
        string WebServiceURI { get; }

        /// <summary>
        /// Returns the custom settings for update rate.
        /// <param name="updateRate">Never, Manual, Verbose</param>
        /// </summary>
        string UpdateRate { get; }

        /// <summary>
        /// Returns the proxy address.
        /// </summary>
        string ProxyAddress { get; }

        /// <summary>
        /// Returns the proxy port number.
        /// </summary>
        string ProxyPort { get; }

        /// <summary>
        /// Returns true, if the connection is set to Anonymous or Basic.
        /// If false, default windows identity is assumed.
        /// </summary>
        bool SystemCredential { get; }


        /// <summary>
        /// Returns The level for for connecting to no proxy via IE.
        /// </summary>
        int NoProxyProxyIE { get; }

    }
}
